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
			FFilterItemSpec specs = (FFilterItemSpec)FieldSpec;
			text.Append("cast(case isnull(");
			text.Append(specs.GetTableName(table_number)).Append(".").Append(specs.FieldName);
			text.Append(",'8167D740-6DAF-43C7-92AD-EA37FD4C36EC') when '8167D740-6DAF-43C7-92AD-EA37FD4C36EC' then 1 else 0 end as bit)");
			text.Append(" = ").Append(specs.ParamName).Append(number);
		}

		public override object Clone()
		{
			FFilterItemSpec parentcloned = (FFilterItemSpec)FieldSpec;
			IsNullFieldFilter result = new IsNullFieldFilter(parentcloned);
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
