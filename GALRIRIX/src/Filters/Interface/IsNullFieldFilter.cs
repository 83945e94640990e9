/*
 * A boolean filter whose condition is true for rows where the field is null, compared with the
 * parameter that the base class supplies.
 */
using System;
using System.Text;
using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class IsNullFieldFilter : BooleanFieldFilter
	{
		public IsNullFieldFilter(FFilterItemSpec FieldSpec) : base(FieldSpec, true)
		{
		}

		public override void PrepareWhereCondition(int number, StringBuilder text, ITableD table, int table_number)
		{
			FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
			// isnull swaps a null for a fixed literal, and the case maps that literal to 1 and
			// everything else to 0. The resulting bit is compared with the boolean parameter, so
			// false selects the non-null rows.
			text.Append("cast(case isnull(");
			text.Append(spec.GetTableName(table_number)).Append(".").Append(spec.FieldName);
			text.Append(",'8167D740-6DAF-43C7-92AD-EA37FD4C36EC') when '8167D740-6DAF-43C7-92AD-EA37FD4C36EC' then 1 else 0 end as bit)");
			text.Append(" = ").Append(spec.ParamName).Append(number);
		}

		public override object Clone()
		{
			FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
			IsNullFieldFilter result = new IsNullFieldFilter(spec);
			result.ValueToCompareWith = this.ValueToCompareWith;
			result.IsFilled = this.IsFilled;
			return result;
		}

		#region Serialization
		protected IsNullFieldFilter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
