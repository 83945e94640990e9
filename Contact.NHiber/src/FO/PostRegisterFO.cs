/*
 * Describes the PostRegister table and its dispatch-date field for the filter framework. Each
 * instance offers two named filters: one for all registers and one limited to registers not yet
 * dispatched.
 */
using System;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Interface;
using Contact.NHiber;

namespace Contact.NHiber.FO
{
	/// <summary>
	/// Summary description for PostRegisterFO.
	/// </summary>
	public class PostRegisterFO : BaseFO
	{
		public static TableDList T = new TableDList(Home.theDatabaseDescription, null, "PostRegister", "PostRegister", "Почтовые реестры");
		public static UFieldD f_datedispatched = new UFieldD(T, "DateDispatchedNHiber", System.Data.SqlDbType.DateTime, 0);

		/// <summary>
		/// This initializer reads F, which builds _F from T on first use, so T has to stay declared
		/// above this field.
		/// </summary>
		public static BFNullISpec ff_datedispatched = new BFNullISpec(F, f_datedispatched, "Неотправленные?", ":");

		private static FilterItemsSpecs _F;
		public static FilterItemsSpecs F
		{
			get
			{
				if(_F == null)
				{
					_F = new FilterItemsSpecs(T); 
				}
				return _F;
			}
		}

		public PostRegisterFO()
		{
			AllFilter = new NamedCustomDBFilter(F, "Все реестры");
			m_PredefinedFilters.Add(AllFilter);

			NameFilter = new NamedCustomDBFilter(F, "Только неотправленные");
				// The value true passed with the ":" separator selects the "not dispatched" case
				// of the null-check spec.
				NameFilter.FieldFilters.Add(ff_datedispatched.CreateField(true, ":"));
			m_PredefinedFilters.Add(NameFilter);
	}
	private NamedCustomDBFilter NameFilter;
	}
}
