/*
 * A boolean filter whose condition pairs the field's not-null test with the numbered parameter
 * from the base class.
 */
using System;
using System.Text;
using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class NotNullFieldFilter : BooleanFieldFilter
	{
		public NotNullFieldFilter(FFilterItemSpec FieldSpec) : base(FieldSpec, true)
		{
		}

		public override void PrepareWhereCondition(int number, StringBuilder text, ITableD table, int table_number)
		{
			FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
			text.Append("(");
			// Uses the specification's TableName instead of the numbered table name, so
			// table_number has no effect here. For ParamName X and number 2 the text is (T.F is
			// not null) = X2.
			text.Append(spec.TableName).Append(".").Append(spec.FieldName);
			text.Append(" is not null");
			text.Append(")");
			text.Append(" = ");
			text.Append(spec.ParamName).Append(number);
		}
		
		public override object Clone()
		{
			FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
			NotNullFieldFilter result = new NotNullFieldFilter(spec);
			result.ValueToCompareWith = this.ValueToCompareWith;
			result.IsFilled = this.IsFilled;
			return result;
		}

		#region Serialization
		protected NotNullFieldFilter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
