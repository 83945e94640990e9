/*
 * A filter that compares a field with a boolean value. It writes a condition of the form
 * table.field = name, plus a matching parameter whose name is the specification's ParamName
 * followed by the item number, so both must be built with the same number. Subclasses reuse its
 * value, parameter and serialization logic and override only the condition.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Collections;

using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class BooleanFieldFilter : FieldFilter
	{
		protected FilterItemSpec FieldSpec;
		
		public override FilterItemSpec Specification
		{
			get
			{
				return FieldSpec;
			}
		}
		
		public bool ValueToCompareWith = false;

		public BooleanFieldFilter(FilterItemSpec FieldSpec, bool isfilled)
		{
			this.FieldSpec = FieldSpec;
			this.IsFilled = isfilled;
		}
		
		public override void PrepareDescription(StringBuilder text)
		{
			// Appends the affirmative word when the value is true and the negative word otherwise.
			if (ValueToCompareWith == true) { text.Append("да"); } else { text.Append("нет"); }
		}
		
		public override void PrepareWhereCondition(int number, StringBuilder text, ITableD table, int table_number)
		{
			// With a specification that is not an FFilterItemSpec nothing is written. For
			// ParamName X and number 3 the result is table.field = X3.
			if (FieldSpec is FFilterItemSpec)
			{
				FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
				text.Append(spec.GetTableName(table_number)).Append(".").Append(spec.FieldName);
				text.Append(" = ").Append(spec.ParamName).Append(number);
			}
		}

		public override void PrepareParameters(int number, ArrayList parameters)
		{
			if (FieldSpec is FFilterItemSpec)
			{
				FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
				parameters.Add(new SqlParameter(spec.ParamName + number.ToString(), ValueToCompareWith));
			}
		}
		
		public override void PrepareParameters(int number, Hashtable parameters)
		{
			if (FieldSpec is FFilterItemSpec)
			{
				FFilterItemSpec spec = (FFilterItemSpec)FieldSpec;
				// Hashtable.Add throws if the same name is already present, so each filter item
				// needs its own number.
				parameters.Add(spec.ParamName + number.ToString(), ValueToCompareWith);
			}
		}
		
		public override object Clone()
		{
			BooleanFieldFilter result = new BooleanFieldFilter(FieldSpec, IsFilled);
			result.ValueToCompareWith = ValueToCompareWith;
			return result;
		}

		#region Serialization
		protected BooleanFieldFilter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			FieldSpec = (FilterItemSpec)info.GetValue("FieldSpec", typeof(FilterItemSpec));
			ValueToCompareWith = info.GetBoolean("ValueToCompareWith");
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("FieldSpec", FieldSpec);
			info.AddValue("ValueToCompareWith", ValueToCompareWith);
		}
		#endregion

	}
}
