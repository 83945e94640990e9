/*
 * Sets up NHibernate for one of five database kinds, optionally creates the schema, and then
 * serves as the gateway for all entity reads, creates, edits and deletes. The session factory is
 * static, so every Home instance shares the one built by the most recent Initialization call, and
 * Dispose closes it for all of them. Read properties and Get* queries open a short session of
 * their own and close it before returning. Add*, Edit and Delete instead write through the session
 * inside an ITransaction, which must be a Transaction obtained from StartTransaction, because
 * these methods cast to it.
 */
using System;
using System.Collections;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;
using Contact.Interface;
using ITransaction = Contact.Interface.ITransaction;
using GALRIRIX.Common.DataMap;

namespace Contact.NHiber
{
	public class Home : IHome, IPackerHome, ISenderHome, IMasterHome, IContragentHome, IFilterHome,ISettingHome
	{
		/// <summary>
		/// Shared by all instances and assigned only in Initialization, so queries fail until a
		/// constructor or CreateDatabase has run.
		/// </summary>
		protected static ISessionFactory _sessionFactory = null;

		/// <summary>
		/// This can be swapped so that AddLetter stamps creation dates from a clock other than the
		/// system one.
		/// </summary>
		private ITimeProvider _TimeProvider = new SimpleTimeProvider();

		private static DatabaseDescription _DatabaseDescription;
		public ITimeProvider TimeProvider
		{
			get{return _TimeProvider;}
			set{_TimeProvider = value;}
		}
		public ITransaction StartTransaction()
		{
			// The Transaction takes ownership of a new session; entities saved through it belong
			// to that session until it ends.
			return new Transaction(_sessionFactory.OpenSession());
		}

		public static DatabaseDescription theDatabaseDescription
		{
			get
			{
				if (_DatabaseDescription==null)
				{
					_DatabaseDescription = new DatabaseDescription();
				}
				return _DatabaseDescription;
			}
		}

		public Home(string database, string connectionString)
		{
			Initialization(database, connectionString, false);
		}

		/// <summary>
		/// Used only by CreateDatabase, which runs Initialization with schema creation turned on.
		/// </summary>
		private Home()
		{
		}

		public static Home CreateDatabase(string database, string connectionString)
		{
			Home home = new Home();
			home.Initialization(database, connectionString, true);
			return home;
		}

		/// <summary>
		/// Builds the configuration and then registers the mapped classes. It exports the schema
		/// only when create_db is set, and finally builds the shared factory. Any name other than
		/// the five supported ones throws InvalidOperationException before a factory is built.
		/// </summary>
		protected void Initialization(string database, string connectionString, bool create_db)
		{
			try
			{
				Configuration cfg = new Configuration();
				cfg.SetProperty("connection.provider",
					"NHibernate.Connection.DriverConnectionProvider");
				cfg.SetProperty("query.factory_class", "NHibernate.Hql.Classic.ClassicQueryTranslatorFactory");

				#region DataBase string connection
				switch (database)
				{
					case  "MSSQL":
						cfg.SetProperty("dialect", "NHibernate.Dialect.MsSql2000Dialect");
						cfg.SetProperty("connection.driver_class", "NHibernate.Driver.SqlClientDriver");
						cfg.SetProperty("connection.connection_string", connectionString);
						break;
					case  "MSSQL2005":
						cfg.SetProperty("dialect", "NHibernate.Dialect.MsSql2005Dialect");
						cfg.SetProperty("connection.driver_class", "NHibernate.Driver.SqlClientDriver");
						cfg.SetProperty("connection.connection_string", connectionString);
						break;
					case "MSSQLCE":
						cfg.SetProperty("dialect", "NHibernate.Dialect.MsSqlCeDialect");
						cfg.SetProperty("connection.driver_class", "NHibernate.Driver.SqlServerCeDriver");
						cfg.SetProperty("connection.connection_string", connectionString);
						break;
					case "MySQL":
						cfg.SetProperty("connection.provider","NHibernate.Connection.DriverConnectionProvider");
						cfg.SetProperty("dialect", "NHibernate.Dialect.MySQLDialect");
						cfg.SetProperty("connection.driver_class", "NHibernate.Driver.MySqlDataDriver");
						cfg.SetProperty("connection.connection_string", connectionString);
						break;
					case "JetDB":
						cfg.SetProperty("connection.provider","NHibernate.Connection.DriverConnectionProvider");
						cfg.SetProperty("dialect", "NHibernate.JetDriver.JetDialect, NHibernate.JetDriver");
						cfg.SetProperty("connection.driver_class", "NHibernate.JetDriver.JetDriver, NHibernate.JetDriver");
						cfg.SetProperty("connection.connection_string", connectionString);
						break;
						default:
						// An unknown database kind, such as "Oracle", reaches this line and stops
						// initialization.
						throw new InvalidOperationException("The database '" + database + "' is not valid.");
				}
				#endregion
				cfg.AddClass(typeof(EconomicMember));
				cfg.AddClass(typeof(Address));
				cfg.AddClass(typeof(Font));
				cfg.AddClass(typeof(Envelope));
				cfg.AddClass(typeof(Distribution));
				cfg.AddClass(typeof(Letter));
				cfg.AddClass(typeof(PostRegister));
				cfg.AddClass(typeof(Settings));

				if (create_db)
				{
					// The arguments (false, true) do not print the DDL script, but run it against
					// the database.
					new NHibernate.Tool.hbm2ddl.SchemaExport(cfg)
						.Create(false, true);   

				}

				_sessionFactory = cfg.BuildSessionFactory(); 
			}
			catch (System.Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Returns legal persons sorted by Name, followed by natural persons sorted by FirstName.
		/// Both lists are loaded before the session closes, so the combined list reads only objects
		/// already in memory.
		/// </summary>
		public IList Contragents
		{
			get
			{
				using (ISession s=_sessionFactory.OpenSession())
				{
					IList ret =
						new ListOverEnumerable(
							new EnumerableComposition(
								s.CreateCriteria(typeof(LegalPerson)).AddOrder(Order.Asc("Name")).List(),
								s.CreateCriteria(typeof(NaturalPerson)).AddOrder(Order.Asc("FirstName")).List()
							)
						);
					s.Close();
					return ret;
				}
			}
		}

		/// <summary>
		/// Same layout as Contragents, but only persons whose Sender flag is false.
		/// </summary>
		public IList ContragentsNotSender
		{
			get
			{
				using (ISession s=_sessionFactory.OpenSession())
				{
					IList ret =
						new ListOverEnumerable(
							new EnumerableComposition(
								s.CreateCriteria(typeof(LegalPerson)).Add(Expression.Eq("Sender",false)).AddOrder(Order.Asc("Name")).List(),
								s.CreateCriteria(typeof(NaturalPerson)).Add(Expression.Eq("Sender",false)).AddOrder(Order.Asc("FirstName")).List()
							)
						);
					s.Close();
					return ret;
				}
			}
		}

		/// <summary>
		/// Same layout as Contragents, but only persons whose Sender flag is true.
		/// </summary>
		public IList ContragentsSender
		{
			get
			{
				using (ISession s=_sessionFactory.OpenSession())
				{
					IList ret =
						new ListOverEnumerable(
							new EnumerableComposition(
								s.CreateCriteria(typeof(LegalPerson)).Add(Expression.Eq("Sender",true)).AddOrder(Order.Asc("Name")).List(),
								s.CreateCriteria(typeof(NaturalPerson)).Add(Expression.Eq("Sender",true)).AddOrder(Order.Asc("FirstName")).List()
							)
						);
					s.Close();
					return ret;
				}
			}
		}

		/// <summary>
		/// Saving inside the transaction's session assigns the entity its identity; it is written
		/// when that transaction commits.
		/// </summary>
		public INaturalPerson AddNaturalPerson(ITransaction t)
		{
			NaturalPerson np=new NaturalPerson();
			((Transaction)t)._session.Save(np);
			return np;
		}

		public ILegalPerson AddLegalPerson(ITransaction t)
		{
			LegalPerson lp=new LegalPerson();
			((Transaction)t)._session.Save(lp);
			return lp;
		}


		/// <summary>
		/// Errors from the delete are passed to DeleteException.SafeProcess instead of propagating
		/// directly.
		/// </summary>
		public void Delete(IDeleteable d, ITransaction t)
		{
			try
			{
				((Transaction)t)._session.Delete(d);
			}
			catch(System.Exception ex)
			{
				DeleteException.SafeProcess(ex);
			}
		}

		/// <summary>
		/// The update runs on the transaction's session; the locally opened session s takes no part
		/// in it. Failures go through DeleteException.SafeProcess.
		/// </summary>
		public void Edit(IEditeable e, ITransaction t)
		{
			try
			{
				using (ISession s = _sessionFactory.OpenSession())
				{
					((Transaction)t)._session.Update(e);
					s.Close();
				}
			}
			catch(System.Exception ex)
			{
				DeleteException.SafeProcess(ex);
			}
		}

		public IList Envelopes
		{
			get
			{
				using (ISession s=_sessionFactory.OpenSession())
				{
					IList ret =
						new ListOverEnumerable(s.CreateCriteria(typeof(Envelope)).List());
					s.Close();
					return ret;
				}
			}
		}

		public IEnvelope AddEnvelope(ITransaction t)
		{
			Envelope env =new Envelope();
			((Transaction)t)._session.Save(env);
			return env;
		}

		public IList Distributions
		{
			get
			{
				using (ISession s=_sessionFactory.OpenSession())
				{
					IList ret =
						new ListOverEnumerable(s.CreateCriteria(typeof(Distribution)).AddOrder(Order.Asc("Name")).List());
					s.Close();
					return ret;
				}
			}
		}

		public IDistribution AddDistribution(ITransaction t)
		{
			Distribution distr =new Distribution();
			((Transaction)t)._session.Save(distr);
			return distr;
		}

		public IList PostRegisters
		{
			get
			{
				using (ISession s=_sessionFactory.OpenSession())
				{
					IList ret =
						new ListOverEnumerable(s.CreateCriteria(typeof(PostRegister)).List());
					s.Close();
					return ret;
				}
			}
		}

		public IPostRegister AddPostRegister(ITransaction t)
		{
			PostRegister reg =new PostRegister();
			((Transaction)t)._session.Save(reg);
			return reg;
		}

		/// <summary>
		/// Letters that are not yet on a post register and whose delivery is not cancelled.
		/// Letter.Canceled sets the DeliveryIsCanceled flag this query tests.
		/// </summary>
		public IList LettersToPack
		{
			get
			{
				using (ISession s=_sessionFactory.OpenSession())
				{
					IList ret =
						new ListOverEnumerable(s.CreateCriteria(typeof(Letter)).Add(Expression.IsNull("PostRegister")).Add(Expression.Eq("DeliveryIsCanceled",false)).List());
					s.Close();
					return ret;
				}
			}
		}

		public IList Letters
		{
			get
			{
				using (ISession s=_sessionFactory.OpenSession())
				{
					IList ret =
						new ListOverEnumerable(s.CreateCriteria(typeof(Letter)).List());
					s.Close();
					return ret;
				}
			}
		}

		public ILetter AddLetter(ITransaction t)
		{
			Letter letter =new Letter();
			// Overrides the constructor's system-clock date with the injectable TimeProvider's
			// date before the letter is saved.
			letter._DateCreated = TimeProvider.Now.Date;
			((Transaction)t)._session.Save(letter);
			return letter;
		}

		public void	Serialize(string FileName)
		{
			throw new NotImplementedException();
		}

		public IList	DeSerialize(string FileName)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Closes the static factory, which ends use of it for every Home instance, not just this
		/// one.
		/// </summary>
		public void Dispose()
		{
			_sessionFactory.Close();
		}

		/// <summary>
		/// Binds each entry of param to the query, stripping colons from the key: for example
		/// ":name" binds parameter "name". A key is bound only when its stripped name appears
		/// somewhere in the query text. Strings, booleans, dates and decimals use typed setters,
		/// and any other value falls back to SetParameter.
		/// </summary>
		private void FiltersFillerParam(IQuery q, 
			Hashtable param) 
			{
				foreach (object key in param.Keys) 
				{
					string pars = key.ToString().Replace(":","");
					if (q.QueryString.IndexOf(pars)!=-1) 
					{
						 if (param[key] is string) 
						 {
							 q.SetString(pars, (string)param[key]);
							 continue;
						 }
						 if (param[key] is bool) 
						 {
							 q.SetBoolean(pars, (bool)param[key]);
							 continue;
						 }
						 if (param[key] is System.DateTime) 
						 {
							 q.SetDateTime(pars, (System.DateTime)param[key]);
							 continue;
						 }
						 if (param[key] is Decimal) 
						 {
							 q.SetDecimal(pars, (Decimal)param[key]);
							 continue;
						 }
						 q.SetParameter(pars, param[key]);
					}
				}
			}
		/// <summary>
		/// The where fragments use the alias EconomicMember, which is rewritten to the concrete
		/// entity alias, so one filter text serves both tables. Given one fragment, that entity's
		/// raw result list is returned. Given both, the two results are combined, legal persons
		/// first. Given neither, the result is null.
		/// </summary>
		public IList GetContragents(ContragentQuerySpecificator spec)
		{
				     
			using (ISession s=_sessionFactory.OpenSession())
			{
				if ((spec.wherequerylp!=null)&&(spec.wherequerynp==null))
				{
					string wherelp = spec.wherequerylp.Replace("EconomicMember", "LegalPerson");
					IQuery q=s.CreateQuery("FROM LegalPerson as LegalPerson"+
						wherelp);
					FiltersFillerParam(q, spec.param);
					IList ret=q.List();
					s.Close();
					return ret;
				}
				if ((spec.wherequerylp==null)&&(spec.wherequerynp!=null))
				{
					string wherenp = spec.wherequerynp.Replace("EconomicMember", "NaturalPerson");
					IQuery q= s.CreateQuery("FROM NaturalPerson as NaturalPerson"+
						wherenp);
					FiltersFillerParam(q, spec.param);
					IList ret=q.List();
					s.Close();
					return ret;
				}
				if ((spec.wherequerylp!=null)&&(spec.wherequerynp!=null))
				{
					
					IQuery qlp= s.CreateQuery("FROM LegalPerson as LegalPerson"+
						spec.wherequerylp.Replace("EconomicMember", "LegalPerson"));
					FiltersFillerParam(qlp, spec.param);

					IQuery qnp= s.CreateQuery("FROM NaturalPerson as NaturalPerson"+
						spec.wherequerynp.Replace("EconomicMember", "NaturalPerson"));
					FiltersFillerParam(qnp, spec.param);
					IList l1 = qlp.List();
					IList l2 = qnp.List();
					IList ret =
						new ListOverEnumerable(
							new EnumerableComposition(
								l1,
								l2
							)
						);
					s.Close();
					return ret;
				}
					s.Close();
				return null;
			}
		}

		public IList GetLetters(QuerySpecificator spec)
		{
			using (ISession s=_sessionFactory.OpenSession())
			{
				// spec.wherequery is appended directly after the alias, so it must begin with a
				// space, for example " where Letter.Number = :num".
				IQuery q=s.CreateQuery("FROM Letter as Letter"+spec.wherequery);
				FiltersFillerParam(q, spec.param);
				IList ret =new ListOverEnumerable(q.List());
				s.Close();
				return ret;
			}
		}
		public IList GetEnvelopes(QuerySpecificator spec)
		{
			using (ISession s=_sessionFactory.OpenSession())
			{
				IQuery q=s.CreateQuery("FROM Envelope as Envelope"+spec.wherequery);
				FiltersFillerParam(q, spec.param);
				IList ret =new ListOverEnumerable(q.List());
				s.Close();
				return ret;
			}
		}
		public IList GetDistributions(QuerySpecificator spec)
		{
			using (ISession s=_sessionFactory.OpenSession())
			{
				IQuery q=s.CreateQuery("FROM Distribution as Distribution"+spec.wherequery);
				FiltersFillerParam(q, spec.param);
				IList ret =new ListOverEnumerable(q.List());
				s.Close();
				return ret;
			}
		}
		public IList GetPostRegisters(QuerySpecificator spec)
		{
			using (ISession s=_sessionFactory.OpenSession())
			{
				IQuery q=s.CreateQuery("FROM PostRegister as PostRegister"+spec.wherequery);
				FiltersFillerParam(q, spec.param);
				IList ret =new ListOverEnumerable(q.List());
				s.Close();
				return ret;
			}
		}


		/// <summary>
		/// Unlike the other read properties, this returns the criteria result list itself without a
		/// ListOverEnumerable wrapper.
		/// </summary>
		public IList Settings
		{
			get
			{
				IList ret;
				using (ISession s=_sessionFactory.OpenSession())
				{
					 ret =s.CreateCriteria(typeof(Settings)).List();
					s.Close();
					return ret;
				}
			}
		}

		public ISettings AddSettings(ITransaction t)
		{
			Settings sett =new Settings();
			((Transaction)t)._session.Save(sett);
			return sett;
		}
	}
}
