/*
 * Maps the Distribution table, with a publication date and a sender link to the contragent table.
 * Each instance gets three predefined filters in its constructor: all distributions, unapproved
 * ones through the null-check spec, and approved ones through a date comparison. Both filter specs
 * work on the same publication date column.
 */
using System;
using System.Data;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Common.DataMap;

namespace Contact.NHiber.FO
{
	public class DistributionFO : BaseFO
	{
		/// <summary>
		/// One variable is reused for each filter built in the constructor, so after construction
		/// it still holds the last one.
		/// </summary>
		private NamedCustomDBFilter NameFilter;

		public DistributionFO()
		{
			AllFilter = new NamedCustomDBFilter(F, "Все рассылки");
			m_PredefinedFilters.Add(AllFilter);

			NameFilter = new NamedCustomDBFilter(F, "Только неутвержденные");
			NameFilter.FieldFilters.Add(ff_datepublicationnull.CreateField(true, ":"));
			m_PredefinedFilters.Add(NameFilter);

			NameFilter = new NamedCustomDBFilter(F, "Только утвержденные");
			// A distribution counts as approved when its publication date is on or after 1 January
			// 1900, so any date from 1900 onward matches.
			NameFilter.FieldFilters.Add(ff_datepublication.CreateField(GALRIRIX.Filters.Common.CompareDateVariants.MoreEqual, new DateTime(1900, 1, 1), true, ":"));
			m_PredefinedFilters.Add(NameFilter);
		}

		#region Tables and Fields

		public static TableDList T = new TableDList(Home.theDatabaseDescription, null, "Distribution", "Distribution", "Рассылки");
		public static UFieldD f_datepublication = new UFieldD(T, "DatePublicationNHiber", SqlDbType.DateTime, 0);
		public static FKGuidFieldD f_sender = new FKGuidFieldD(T, "Sender", ContragentFO.T, "Рассылка для ");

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

		public static DFISpec ff_datepublication = new DFISpec(F, f_datepublication, "Дата утверждения", ":");
		public static BFNullISpec ff_datepublicationnull = new BFNullISpec(F, f_datepublication, "Неутвержденные?", ":");
		#endregion
	}
}
