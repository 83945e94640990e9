/*
 * Matches a field against any of a chosen set of lookup values. The spec's LookupSpec turns each
 * value into display text for the description and into the database value for the parameters. The
 * WHERE condition ORs one equality test per value. The parameters use the same names, in the same
 * order, so both must be built with the same number. An empty set describes itself as any value
 * and produces a condition that every row meets.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Runtime.Serialization;
using GALRIRIX.Common;
using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[System.Serializable]
	public class LookupFieldFilter : FieldFilter
	{
        private ALookupFISpec FieldSpec;
        public override FilterItemSpec Specification
        {
			get{ return this.FieldSpec; }
        }
		/// <summary>
		/// Public and replaceable; each entry is a lookup item read only through the spec's
		/// LookupSpec.
		/// </summary>
		public ArrayList ValuesToCompareWith = new ArrayList();
        public LookupFieldFilter(ALookupFISpec FieldSpec, bool isfilled)
		{
			this.FieldSpec = FieldSpec;
			this.IsFilled = isfilled;
		}

        public override void PrepareDescription(StringBuilder text)
        {
			// The wording depends on how many values are chosen: none gives a notice that any
			// value passes, one or two are named directly, and three or more are listed in
			// parentheses.
			int count = this.ValuesToCompareWith.Count;
			if (count == 0)
			{
				text.Append(" - любое значение (бессмысленный фильтр)");
				return;
			}	
			if (count == 1)
			{
				object firstShown = FieldSpec.LookupSpec.GetMemberToShowInList(this.ValuesToCompareWith[0]);
				text.Append(" - ").Append(firstShown);				
				return;
			}
			if (count == 2)
			{
				object firstShown = FieldSpec.LookupSpec.GetMemberToShowInList(this.ValuesToCompareWith[0]);
				object secondShown = FieldSpec.LookupSpec.GetMemberToShowInList(this.ValuesToCompareWith[1]);
				text.Append(" - ").Append(firstShown).Append(" либо ").Append(secondShown);				
				return;
			}
			text.Append(" - из списка (");
            Delimitator del = new Delimitator(text, ", ");
            foreach (object value in this.ValuesToCompareWith)
            {
                del.SafeAppendDelimiter();
				object shown = FieldSpec.LookupSpec.GetMemberToShowInList(value);
				text.Append(shown);
            }
			text.Append(")");				
        }

        public override void PrepareWhereCondition(int number, StringBuilder text, ITableD table, int table_number)
        {
			text.Append("(");
            Delimitator del = new Delimitator(text, " or ");
            // With no values the condition becomes '(0=0)', which every row meets, matching the
            // any-value description.
            if( this.ValuesToCompareWith.Count == 0 ) {
                text.Append("0=0");
            } else {
                for (int i = 0; i < this.ValuesToCompareWith.Count; i++) {
                    del.SafeAppendDelimiter();
                    text.Append(this.FieldSpec.GetTableName(table_number)).Append(".").Append(this.FieldSpec.FieldName);
                    // For example, number 2 with two values gives '(t.F = P2_0 or t.F = P2_1)',
                    // where t is the table name, F the field and P the ParamName.
                    text.Append(" = ").Append(this.FieldSpec.ParamName).Append(number).Append("_").Append(i);
                }
            }
			text.Append(")");
        }

        public override void PrepareParameters(int number, ArrayList parameters)
        {
			int i = 0;           
            foreach (object value in this.ValuesToCompareWith)
            {
                // Names follow the same ParamName, number, '_', index scheme as the WHERE
                // condition, in the same list order; with no values nothing is added.
                parameters.Add(new SqlParameter(this.FieldSpec.ParamName + number + "_" + i, this.FieldSpec.LookupSpec.GetMemberToSelect(value)));
                i++;
            }
        }
        public override void PrepareParameters(int number, Hashtable parameters)
        {
            int i = 0;
            foreach (object value in this.ValuesToCompareWith) {
                // Hashtable.Add throws if the key already exists, so numbers must be unique per
                // query.
                parameters.Add(FieldSpec.ParamName + number + "_" + i, FieldSpec.LookupSpec.GetMemberToSelect(value));
                i++;
            }
        }
		                
		#region ICloneable Members

		public override object Clone()
		{
			LookupFieldFilter filter = new LookupFieldFilter(this.FieldSpec, this.IsFilled);
			// ArrayList.Clone is shallow: the copy has its own list but shares the item objects
			// and the spec.
			filter.ValuesToCompareWith = (ArrayList)ValuesToCompareWith.Clone();
			return filter;
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("FieldSpec", FieldSpec);
			info.AddValue("ValuesToCompareWith", ValuesToCompareWith);
		}

		protected LookupFieldFilter(SerializationInfo info, StreamingContext context) : base(info, context)
		{
            FieldSpec = (ALookupFISpec)info.GetValue("FieldSpec", typeof(ALookupFISpec));
			ValuesToCompareWith = (ArrayList)info.GetValue("ValuesToCompareWith", typeof(ArrayList));
		}

		#endregion
	}
}
