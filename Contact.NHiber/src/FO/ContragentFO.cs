/*
 * Builds the static filter metadata for contractors and the named filters offered for them. Table
 * descriptions T (EconomicMember), TL (LegalPerson) and TN (NaturalPerson) are created with T as
 * parent of the other two, and field descriptors and filter item specs built on them are grouped
 * into the spec sets F, FL and FN. Static initializers run in textual order, so specs that need F,
 * FL, FN or the combined name fields get them through properties that create the object on first
 * access. The constructor turns these specs into predefined filters in the inherited
 * m_PredefinedFilters list.
 */
using System;
using System.Data;

using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Interface;

namespace Contact.NHiber.FO
{
	/// <summary>
	/// Summary description for ContragentFO.
	/// </summary>
	public class ContragentFO : BaseFO
	{
        #region public static Filters
		public static TableDList T = new TableDList( Home.theDatabaseDescription, null, "EconomicMember", "EconomicMember", "Экономическое лицо" );

		public static FilterItemsSpecs F
		{
			get
			{
                if ( _F == null )
                    _F = new FilterItemsSpecs(T);
				return _F;
			}
		}

        public static UFieldD f_sender = new UFieldD(T, "Sender", SqlDbType.Bit, 0);

        /// <summary>
        /// The column name joins four paths under the Address alias with '%', and is paired below
        /// with an SOrFISpec rather than the single-column SFISpec.
        /// </summary>
        public static UFieldD f_address = new UFieldD(T, "Address.AddressLine%Address.Province%Address.City%Address.ZipCode", SqlDbType.Text, 0);

        public static UFieldD f_note = new UFieldD(T, "Note", SqlDbType.Text, 0);

        public static BFISpec ff_sender = new BFISpec(F, f_sender, "Может быть отправителем?", ":");
        public static SFISpec ff_note = new SFISpec(F, f_note, "Примечания", ":");

        public static SOrFISpec ff_address = new SOrFISpec(F, f_address, "Полный текст адреса", ":");

        /// <summary>
        /// The HQL join text aliases the address as Address, the prefix f_address uses; the next
        /// sub-filter reaches letters through EconomicMember.Letters the same way.
        /// </summary>
        public static SubFilter ff_Address = new SubFilter(F, AddressFO.F, "Адрес", " LEFT JOIN FETCH EconomicMember.Address AS Address");
        public static SubFilter ff_letterdist = new SubFilter(F, LetterSubFO.F, "Письма к ним", " LEFT JOIN FETCH EconomicMember.Letters AS Letter");

		/// <summary>
		/// Passing T as parent ties LegalPerson to EconomicMember, as the FKGuidFieldD below does
		/// for the key column LegalPersonId.
		/// </summary>
		public static TableDList TL = new TableDList( Home.theDatabaseDescription, T, "LegalPerson", "LegalPerson", "Юр.лицо" );

        public static UFieldD f_legalname = new UFieldD(TL, "Name", SqlDbType.Text, 0);
        public static UFieldD f_shortname = new UFieldD(TL, "ShortName", SqlDbType.Text, 0);
		
		public static UFieldD f_legalpersonid = new FKGuidFieldD( TL, "LegalPersonId", T, "Юр.лицо" );

        public static UFieldD _f_namelp = null;
        public static UFieldD f_namelp
        {
            get
            {
                if (_f_namelp == null)
                    _f_namelp = new UFieldD(TL, "Name%ShortName", SqlDbType.Text, 0);
                return _f_namelp;
            }
        }

        public static FilterItemsSpecs FL
        {
            get
            {
                if (_FL == null)
                    _FL = new FilterItemsSpecs(TL, F, "Юр.лицо");
                return _FL;
            }
        }
        
        public static SFISpec ff_name = new SFISpec(FL, f_legalname, "Полное название", ":");
        public static SFISpec ff_shortname = new SFISpec(FL, f_shortname, "Сокращённое название", ":");

        public static SOrFISpec _ff_namelp = null;
        public static SOrFISpec ff_namelp
        {
            get
            {
                if (_ff_namelp == null)
                    _ff_namelp = new SOrFISpec(FL, f_namelp, "Название или Сокращённое название", ":");
                return _ff_namelp;
            }
        }
		
        #endregion

        #region TN NaturalPerson

		public static TableDList TN = new TableDList( Home.theDatabaseDescription, T, "NaturalPerson", "NaturalPerson", "Физ.лицо" );

        public static UFieldD f_firstname = new UFieldD(TN, "FirstName", SqlDbType.Text, 0);
        public static UFieldD f_lastname = new UFieldD(TN, "LastName", SqlDbType.Text, 0);
        public static UFieldD f_middlename = new UFieldD(TN, "MiddleName", SqlDbType.Text, 0);
		
		public static UFieldD f_naturalpersonid = new FKGuidFieldD( TN, "NaturalPersonId", T, "Физ.лицо" );

        public static UFieldD _f_namenp = null;
        public static UFieldD f_namenp
        {
            get
            {
                if (_f_namenp == null)
                    _f_namenp = new UFieldD(TN, "FirstName%LastName%MiddleName", SqlDbType.Text, 0);
                return _f_namenp;
            }
        }

        public static FilterItemsSpecs FN
        {
            get
            {
                if (_FN == null)
                    _FN = new FilterItemsSpecs(TN, F, "Физ.лицо");
                return _FN;
            }
        }

        public static SFISpec ff_firstname = new SFISpec(FN, f_firstname, "Имя", ":");
        public static SFISpec ff_lastname = new SFISpec(FN, f_lastname, "Фамилия", ":");
        public static SFISpec ff_middlename = new SFISpec(FN, f_middlename, "Отчёство", ":");

        /// <summary>
        /// This initializer runs before ff_nameforlist reads ff_namenp below; a read earlier in
        /// type initialization would have its cached spec reset to null here.
        /// </summary>
        public static SOrFISpec _ff_namenp = null;
        public static SOrFISpec ff_namenp
        {
            get
            {
                if (_ff_namenp == null)
                    _ff_namenp = new SOrFISpec(FN, f_namenp, "ФИО", ":");
                return _ff_namenp;
            }
        }

        /// <summary>
        /// One spec on F covering both kinds of contractor: the natural-person full-name spec and
        /// the legal short-name spec.
        /// </summary>
        public static SFISpecCombination ff_nameforlist = new SFISpecCombination(F, "Название в списке", ff_namenp, ff_shortname);
        #endregion

        /// <summary>
        /// These fields have no initializer, so the instances already created through F, FL and FN
        /// by the initializers above, ff_sender for example, stay in place; an explicit null
        /// initializer would reset them after they were built.
        /// </summary>
        private static FilterItemsSpecs _F;
        private static FilterItemsSpecs _FL;
        private static FilterItemsSpecs _FN;

        private NamedCustomDBFilter NameFilter;

		public ContragentFO() : base()
		{
			AllFilter = new NamedCustomDBFilter(F, "Все контрагенты");
			m_PredefinedFilters.Add(AllFilter);

            NameFilter = new NamedCustomDBFilter(F, "Искать по названию");
            FilterItemCombination cfi;
            // CreateField returns the general type, and the cast expects a combination spec to
            // yield a FilterItemCombination. The Like comparison starts with an empty value and
            // IsFilled false, so the filter is offered with no search term set.
            cfi = (FilterItemCombination)ff_nameforlist.CreateField();
            cfi.CompareStringVariant = GALRIRIX.Filters.Common.CompareStringVariants.Like;
            cfi.ValueToCompareWith = "";
            cfi.IsFilled = false;
            NameFilter.FieldFilters.Add(cfi);
            m_PredefinedFilters.Add(NameFilter);

			NameFilter = new NamedCustomDBFilter(F, "Искать по адресу…");
			NameFilter.FieldFilters.Add( ff_address.CreateField(GALRIRIX.Filters.Common.CompareStringVariants.Like, "", false, ":") );
			m_PredefinedFilters.Add(NameFilter);

			NameFilter = new NamedCustomDBFilter(F, "Только отправители");
			// The first argument is the Sender value to compare with: true here and false in the
			// next filter, splitting contractors into senders and receivers.
			NameFilter.FieldFilters.Add( ff_sender.CreateField(true, true, ":") );
			m_PredefinedFilters.Add(NameFilter);

			NameFilter = new NamedCustomDBFilter(F, "Только получатели");
			NameFilter.FieldFilters.Add( ff_sender.CreateField(false, true, ":") );
			m_PredefinedFilters.Add(NameFilter);
		}
	}
}
