/*
 * Maps the Letter table: a recipient name, a link back to Letter, links to a post register, a
 * distribution, and the sender and recipient contragents, plus six lifecycle dates from creation
 * to cancellation. For each date, a not-null spec tells whether the letter reached that stage.
 * Lookups, a name search and an address sub-filter complete the spec list F. The constructor
 * combines these into five predefined filters, and the last three narrow step by step: approved,
 * then approved but not dispatched, then that with no post register.
 */
using System;
using System.Data;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Common.DataMap;

namespace Contact.NHiber.FO
{
	public class LetterFO : BaseFO
	{
		public LetterFO()
		{
			AllFilter = new NamedCustomDBFilter(F, "Все Письма");
			m_PredefinedFilters.Add(AllFilter);

			// FNameTo is reused for every later filter. Each new object is added to the list
			// before the variable is overwritten.
			NamedCustomDBFilter FNameTo = new NamedCustomDBFilter(F, "Искать по имени получателя…");
			FNameTo.FieldFilters.Add(ff_nameto.CreateField(GALRIRIX.Filters.Common.CompareStringVariants.StartWith, "", false));
			m_PredefinedFilters.Add(FNameTo);

			FNameTo = new NamedCustomDBFilter(F, "Все утвержденные");
			FNameTo.FieldFilters.Add(ff_datepublication_not_null.CreateField(true));
			m_PredefinedFilters.Add(FNameTo);

			FNameTo = new NamedCustomDBFilter(F, "Все утверждённые но неотправленные");
			FNameTo.FieldFilters.Add(ff_datepublication_not_null.CreateField(true));
			// This filter differs from the previous one because it passes false rather than true
			// to the dispatched not-null spec, on top of the same approval condition.
			FNameTo.FieldFilters.Add(ff_datedispatched_not_null.CreateField(false));
			m_PredefinedFilters.Add(FNameTo);

			FNameTo = new NamedCustomDBFilter(F, "Все утверждённые но неотправленные, без реестра");
			FNameTo.FieldFilters.Add(ff_datepublication_not_null.CreateField(true));
			FNameTo.FieldFilters.Add(ff_datedispatched_not_null.CreateField(false));
			// This adds a third condition to the previous two: the post-register link is checked
			// with the is-null spec rather than a not-null one.
			FNameTo.FieldFilters.Add(ff_postregister_is_null.CreateField(true));
			m_PredefinedFilters.Add(FNameTo);
		}

		#region Tables and Fields

		public static TableDList T = new TableDList(Home.theDatabaseDescription, null, "Letter", "Letter", "Письма");
		public static UFieldD f_nameto = new UFieldD(T, "NameTo", SqlDbType.Text, 0);
		/// <summary>
		/// This link points back at the Letter table itself; ff_nametolookup uses it with the
		/// Letters and NameTo strings.
		/// </summary>
		public static FKGuidFieldD f_letter = new FKGuidFieldD(T, "LetterId", T, "Письмо");

		public static FKGuidFieldD f_postregister = new FKGuidFieldD(T, "PostRegister", PostRegisterFO.T, "Реестр писем");
		public static FKGuidFieldD f_distribution = new FKGuidFieldD(T, "Distribution", DistributionFO.T, "Рассылка");
		
		public static FKGuidFieldD f_to = new FKGuidFieldD(T, "To", ContragentFO.T, "Письма для корреспондента");
		public static FKGuidFieldD f_from = new FKGuidFieldD(T, "From", ContragentFO.T, "Письма для отправителя");

		/// <summary>
		/// Each lifecycle date below has a matching not-null spec in the filters region.
		/// </summary>
		public static UFieldD f_datecreated = new UFieldD(T, "DateCreatedNHiber", SqlDbType.DateTime, 0);
		public static UFieldD f_datepublication = new UFieldD(T, "DatePublicationNHiber", SqlDbType.DateTime, 0);
		public static UFieldD f_dateprinted = new UFieldD(T, "DatePrintedNHiber", SqlDbType.DateTime, 0);
		public static UFieldD f_datedispatched = new UFieldD(T, "DateDispatchedNHiber", SqlDbType.DateTime, 0);
		public static UFieldD f_dateconfirmation = new UFieldD(T, "DateConfirmationNHiber", SqlDbType.DateTime, 0);
		public static UFieldD f_datecanceled = new UFieldD(T, "DateCanceledNHiber", SqlDbType.DateTime, 0);

		#endregion

		#region Filters

		public static FilterItemsSpecs F
		{
			get
			{
				if (_F == null) { _F = new FilterItemsSpecs(T); }
				return _F;
			}
		}
		static FilterItemsSpecs _F;

		public static BFNotNullISpec ff_datecreated_not_null = new BFNotNullISpec(F, f_datecreated, "Созданные?", ":");
		public static BFNotNullISpec ff_datepublication_not_null = new BFNotNullISpec(F, f_datepublication, "Утвержденные?", ":");
		public static BFNotNullISpec ff_dateprinted_not_null = new BFNotNullISpec(F, f_dateprinted, "Напечатанные?", ":");
		public static BFNotNullISpec ff_datedispatched_not_null = new BFNotNullISpec(F, f_datedispatched, "Отправленные?", ":");
		public static BFNotNullISpec ff_dateconfirmation_not_null = new BFNotNullISpec(F, f_dateconfirmation, "Доставленные?", ":");
		public static BFNotNullISpec ff_datecanceled_not_null = new BFNotNullISpec(F, f_datecanceled, "Возвращенные?", ":");

		public static SFISpec ff_nameto = new SFISpec(F, f_nameto, "Имя получателя…", ":");
		/// <summary>
		/// This pulls in AddressFO's spec list, so its four address fields become filterable on
		/// letters through the join clause given here, which fetches the letter's Address under the
		/// alias Address.
		/// </summary>
		public static SubFilter ff_Address = new SubFilter(F, AddressFO.F, "Адрес получателя", " LEFT JOIN FETCH Letter.Address AS Address");
		
		public static BFNullISpec ff_postregister_is_null = new BFNullISpec(F, f_postregister, "Без реестра?", ":");

		public static LookupFISpec ff_distribution = new LookupFISpec(F, f_distribution, "Для рассылки", "Distributions", "Name", "DistributionId", ":");
		public static LookupFISpec ff_postregisterl = new LookupFISpec(F, f_postregister, "Для реестра", "PostRegisters", "DateDispatched", "PostRegisterId", ":");

		/// <summary>
		/// ff_to and ff_tolpsender pass the same Contragents, GlobalName and EconomicMemberId
		/// strings but bind to the To and From columns respectively.
		/// </summary>
		public static LookupFISpec ff_to = new LookupFISpec(F, f_to, "Для корреспондента", "Contragents", "GlobalName", "EconomicMemberId", ":");
		public static LookupFISpec ff_tolpsender = new LookupFISpec(F, f_from, "Для отправителя", "Contragents", "GlobalName", "EconomicMemberId", ":");

		public static LookupFISpec ff_nametolookup = new LookupFISpec(F, f_letter, "Для получателя", "Letters", "NameTo", "LetterId", ":");
		#endregion
	}
}
