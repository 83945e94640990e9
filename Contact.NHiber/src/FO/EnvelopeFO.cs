/*
 * Maps the Envelope table with its name and note text columns. Each instance gets two predefined
 * filters: all envelopes, and a starts-with search on the name. The note column has no filter
 * spec.
 */
using System.Data;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Common.DataMap;

namespace Contact.NHiber.FO
{
	public class EnvelopeFO : BaseFO
	{
		private NamedCustomDBFilter NameFilter;
		
		public EnvelopeFO()
		{
			AllFilter = new NamedCustomDBFilter(F, "Все конверты");
			m_PredefinedFilters.Add(AllFilter);

			NameFilter = new NamedCustomDBFilter(F, "Искать по названию…");
			NameFilter.FieldFilters.Add(ff_name.CreateField(GALRIRIX.Filters.Common.CompareStringVariants.StartWith, "", false, ":"));
			m_PredefinedFilters.Add(NameFilter);

		}

		#region Tables and Fields

		public static TableDList T = new TableDList(Home.theDatabaseDescription, null, "Envelope", "Envelope", "Конверты");
		public static UFieldD f_name = new UFieldD(T, "Name", SqlDbType.Text, 0);
		public static UFieldD f_note = new UFieldD(T, "Note", SqlDbType.Text, 0);

		#endregion

		#region Filters

		public static FilterItemsSpecs F
		{
			get
			{
				// F is lazy, so the ff_name initializer, which runs after T is assigned, gets a
				// spec list bound to the already created table descriptor.
				if (_F == null) { _F = new FilterItemsSpecs(T); }
				return _F;
			}
		}
		static FilterItemsSpecs _F;

		public static SFISpec ff_name = new SFISpec(F, f_name, "Название…", ":");

		#endregion
	}
}
