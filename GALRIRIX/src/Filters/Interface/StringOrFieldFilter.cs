/*
 * Filters a text value against one or more columns joined together. The description, WHERE
 * template and parameter format for the chosen comparison kind all come from CompareVariant.
 * PrepareWhereCondition and PrepareParameters must be called with the same number so that the
 * placeholder in the condition matches the parameter name. Cloning and serialization carry the
 * spec, the comparison kind and the value.
 */
using System;
using System.Text;
using System.Collections;
using System.Data.SqlClient;
using GALRIRIX.Filters.Common;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Common;

namespace GALRIRIX.Filters.Interface
{
	[System.Serializable]
	public class StringOrFieldFilter : FieldFilter, IStringFilter
	{	
		SOrFISpec FieldSpec;
    	public string ValueToCompareWith {
			get{ return _ValueToCompareWith; }
			set{ _ValueToCompareWith = value; }
		}
		public CompareStringVariants CompareStringVariant { 
			get{ return _CompareStringVariant; }
			set{ _CompareStringVariant = value; }
		}	
        public override FilterItemSpec Specification
        {
		    get{ return FieldSpec; }
        }
        /// <summary>
        /// A new filter compares with Like against an empty value.
        /// </summary>
        CompareStringVariants _CompareStringVariant = CompareStringVariants.Like;
        string _ValueToCompareWith = "";
        public StringOrFieldFilter(SOrFISpec FieldSpec, bool isfilled)
		{
			this.FieldSpec = FieldSpec;
			this.IsFilled = isfilled;
		}
		public override void PrepareDescription(StringBuilder text)
        {
			text.AppendFormat(CompareVariant.GetDescription(CompareStringVariant), this.ValueToCompareWith);
        }

        public override void PrepareWhereCondition(int number, StringBuilder text, ITableD table, int table_number)
        {
            // HQL (parameters marked ':') joins text with concat(), which NHibernate writes for the
            // database's dialect; SQL Server's own SQL joins it with ' + '.
            bool hql = FieldSpec.Separator == ":";
            string joiner = hql ? ", " : " + ";
            StringBuilder sb = new StringBuilder(hql ? "concat(" : "(");
            // FieldName may list several columns separated by '%'; each is qualified with the
            // table name and joined. For example, FieldName 'A%B' with table name 't'
            // gives '(t.A + t.B)', or 'concat(t.A, t.B)' in HQL.
            foreach (string s in FieldSpec.FieldName.Split('%')) {
                sb.Append(FieldSpec.GetTableName(table_number));
                sb.Append(".");
                sb.Append(s);
                sb.Append(joiner);
            }
            // Drops the trailing joiner left by the last loop pass.
            sb.Remove(sb.Length - joiner.Length, joiner.Length);
            sb.Append(")");
            // The template takes the column expression as {0} and the parameter name, ParamName
            // followed by number, as {1}.
            text.AppendFormat(CompareVariant.GetWhereCondition(this.CompareStringVariant), sb.ToString(), this.FieldSpec.ParamName + number);
        }

		public override void PrepareParameters(int number, ArrayList parameters)
        {
			string value;
			// The stored value is wrapped by the comparison kind's format string, so the parameter
			// holds the formatted value, not the raw text.
			value = string.Format(CompareVariant.GetFormatParameterValue(this.CompareStringVariant), this.ValueToCompareWith);
			parameters.Add(new SqlParameter(this.FieldSpec.ParamName + number, value));
        }

        public override void PrepareParameters(int number, Hashtable parameters)
        {
            string value;
            value = string.Format(CompareVariant.GetFormatParameterValue(this.CompareStringVariant), this.ValueToCompareWith);
            // Hashtable.Add throws on a key already present, so each filter in one query needs its
            // own number.
            parameters.Add(FieldSpec.ParamName + number, value);
        }
        
        #region ICloneable Members

		public override object Clone()
		{
			// The copy shares the same spec object.
			StringOrFieldFilter filter = new StringOrFieldFilter(this.FieldSpec, this.IsFilled);
			filter.CompareStringVariant = this.CompareStringVariant;
			filter.ValueToCompareWith = this.ValueToCompareWith;
			return filter;
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("FieldSpec", FieldSpec);
            info.AddValue("_CompareStringVariant", _CompareStringVariant);
            info.AddValue("_ValueToCompareWith", _ValueToCompareWith);
		}

		protected StringOrFieldFilter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
            FieldSpec = (SOrFISpec)info.GetValue("FieldSpec", typeof(SOrFISpec));
            // The comparison kind is read back as a string and parsed by name.
            _CompareStringVariant = (CompareStringVariants)Enum.Parse(typeof(CompareStringVariants), info.GetString("_CompareStringVariant"));
            _ValueToCompareWith = info.GetString("_ValueToCompareWith");		
		}

        #endregion
    }
}
