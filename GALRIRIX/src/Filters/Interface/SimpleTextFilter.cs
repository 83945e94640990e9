/*
 * A boolean filter that inserts its specification's raw WHERE fragment when its value is true.
 */
using System;
using System.Text;
using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class SimpleTextFilter : BooleanFieldFilter
	{
		public SimpleTextFilter(SimpleTextFSpec FieldSpec) : base(FieldSpec, true)
		{
		}

		public override void PrepareWhereCondition(int number, StringBuilder text, ITableD table, int table_number)
		{
			SimpleTextFSpec spec = (SimpleTextFSpec)FieldSpec;
			// When the value is false it writes (1=1), which is always true, so the query stays
			// valid SQL but this filter restricts nothing.
			text.Append(ValueToCompareWith ? spec._where_condition : "(1=1)");
		}

		public override object Clone()
		{
			SimpleTextFSpec spec = (SimpleTextFSpec)FieldSpec;
			SimpleTextFilter result = new SimpleTextFilter(spec);
			result.ValueToCompareWith = this.ValueToCompareWith;
			result.IsFilled = this.IsFilled;
			return result;
		}

		#region Serialization
		protected SimpleTextFilter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
