/*
 * A boolean filter on a foreign-key field. It tests whether rows referencing the current parent
 * row exist, or that none exist when the value is false.
 */
using System;
using System.Text;
using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class LinkIsExistFilter : BooleanFieldFilter
	{
		public LinkIsExistFilter(FFilterItemSpec FieldSpec) : base(FieldSpec, true)
		{
		}

		public override void PrepareWhereCondition(int number, StringBuilder text, ITableD table, int table_number)
		{
			FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
			FKGuidFieldD fk = (FKGuidFieldD)spec.map;
			ITableD parent_table = fk.LinkTo;
			KFieldD parent_key = KFieldD.FindFirst(parent_table.Fields);
			
			if (!ValueToCompareWith)
			{
				text.Append("not ");
			}

			// For a key OwnerId in table Item linking to Owner with key Id, this gives exists
			// (select OwnerId from Item where Item.OwnerId=Owner.Id). The parent is named by its
			// plain table name, not a numbered table name.
			text.Append("exists (select ");
			text.Append(fk.Name);
			text.Append(" from ");
			text.Append(fk.Table.Name);
			text.Append(" where ");
			text.Append(fk.Table.Name);
			text.Append(".");
			text.Append(fk.Name);
			text.Append("=");
			text.Append(parent_table.Name).Append(".").Append(parent_key.Name);
			text.Append(")");
		}
		
		public override object Clone()
		{
			FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
			LinkIsExistFilter result = new LinkIsExistFilter(spec);
			result.ValueToCompareWith = this.ValueToCompareWith;
			result.IsFilled = this.IsFilled;
			return result;
		}

		#region Serialization
		protected LinkIsExistFilter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
