/*
 * Declares the contracts filters are built from. A filter item describes itself as text, writes an
 * SQL WHERE fragment and its parameters, and lists the tables it needs. A lookup spec supplies
 * candidate objects and picks, from each one, the member to match and the member to display.
 */
using System;
using System.Collections;
using System.Text;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Common;

namespace GALRIRIX.Filters.Interface
{

    public interface CloneableSQLType : ICloneable
    {
        object PrepareSQLData();
    }

    public interface ICustomFieldFilter
    {
        CompareStringVariants CompareStringVariant { get; set; }
        string ValueToCompareWith { get; set; }

        CloneableSQLType CustomFieldId { get; set; }
        string Title { get; set; }
    }

    public interface IStringFilter
    {
        CompareStringVariants CompareStringVariant { get; set; }
        string ValueToCompareWith { get; set; }
    }

    public interface IFilterItem : ICloneable, System.Runtime.Serialization.ISerializable
    {
        FilterItemSpec Specification
        {
            get;
        }
        void PrepareDescription(StringBuilder text);
        void PrepareWhereCondition(int parameter_number, StringBuilder text, ITableD table, int table_number);
        void PrepareParameters(int number, ArrayList parameters);
        void PrepareParameters(int number, Hashtable parameters);
        string Title { get; set; }
        void GetMandatoryTables(Hashtable TableNames);
        string id { get; }
    }

    public interface ILookupSpec : System.Runtime.Serialization.ISerializable
    {
        object GetMemberToShowInList(object o);
        object GetMemberToSelect(object o);
        /// <summary>
        /// Takes the host object and returns the candidates. EditLookupValue passes each candidate
        /// through GetMemberToSelect and GetMemberToShowInList.
        /// </summary>
        IList PrepareListForCombo(object home);
    }
}
