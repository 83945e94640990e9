/*
 * A boolean filter whose condition pairs the field's null test with the numbered parameter
 * supplied by the base class.
 */
using System;
using System.Text;
using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class NullFieldFilter : BooleanFieldFilter
	{
		public NullFieldFilter(FFilterItemSpec FieldSpec) : base(FieldSpec, true)
		{
		}

		public override void PrepareWhereCondition(int number, StringBuilder text, ITableD table, int table_number)
		{
			FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
			// The column is qualified through TableName, so table_number has no effect. For
			// ParamName X and number 5 this writes (T.F is null) = X5.
			text.Append("(").Append(spec.TableName).Append(".").Append(spec.FieldName).Append(" is ");
			text.Append("null)");
			text.Append(" = ");
			text.Append(spec.ParamName).Append(number);
		}

		public override object Clone()
		{
			FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
			NullFieldFilter result = new NullFieldFilter(spec);
			// The clone shares the specification object and copies the value and the filled flag.
			result.ValueToCompareWith = this.ValueToCompareWith;
			result.IsFilled = this.IsFilled;
			return result;
		}

		#region Serialization
		protected NullFieldFilter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		#endregion

	}
}
