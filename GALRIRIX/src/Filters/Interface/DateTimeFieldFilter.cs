/*
 * A date filter that turns a comparison variant and up to two dates into a description, a WHERE
 * fragment and SQL parameters. The condition text comes from a format string chosen by the
 * variant, with {0} the column and {1} and {2} the two parameter names. Parameters are created
 * under the same names, the second one only for Interval. Either date can be flagged as current,
 * which is resolved to the clock when the parameters are built.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using System.Collections;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Common;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class DateTimeFieldFilter : FieldFilter
	{
		protected DFISpec FieldSpec;

		public override FilterItemSpec Specification
		{
			get
			{
				return FieldSpec;
			}
		}

		public CompareDateVariants CompareDateVariant = CompareDateVariants.LessEqual;
		/// <summary>
		/// Both dates default to the moment the filter is created.
		/// </summary>
		public DateTime Date1 = DateTime.Now;
		public DateTime Date2 = DateTime.Now;
		/// <summary>
		/// When set, the matching date is replaced by DateTime.Now at parameter time and shown as
		/// placeholder text in the description.
		/// </summary>
		public bool Date1IsCurrent = false;
		public bool Date2IsCurrent = false;

		public DateTimeFieldFilter(DFISpec FieldSpec, bool isfilled)
		{
			this.FieldSpec = FieldSpec;
			this.IsFilled = isfilled;
		}
		
		public override void PrepareDescription(StringBuilder text)
		{
			string date1 = Date1IsCurrent ? "[текущая дата]" : Date1.ToShortDateString();
			string date2 = Date2IsCurrent ? "[текущая дата]" : Date2.ToShortDateString();
			text.AppendFormat(GALRIRIX.Common.DataMap.CompareVariant.GetDescription(CompareDateVariant), date1, date2);
		}
		
		public override void PrepareWhereCondition(int number, StringBuilder text, ITableD table, int table_number)
		{
			// Parameter names append the item number and then 1 or 2, so ParamName d and number 4
			// give d41 and d42.
			text.AppendFormat(GALRIRIX.Common.DataMap.CompareVariant.GetWhereCondition(CompareDateVariant),
				FieldSpec.GetTableName(table_number) + "." + FieldSpec.FieldName,
				FieldSpec.ParamName + number.ToString() + "1",
				FieldSpec.ParamName + number.ToString() + "2");
		}
		
		public override void PrepareParameters(int number, ArrayList parameters)
		{
			DateTime date1 = Date1IsCurrent ? DateTime.Now : Date1;
			DateTime date2 = Date2IsCurrent ? DateTime.Now : Date2;
			parameters.Add(new SqlParameter(FieldSpec.ParamName + number.ToString() + "1", date1));
			// Only Interval gets the second parameter, so the format string for any other variant
			// must not use {2}.
			if (CompareDateVariant == CompareDateVariants.Interval)
			{
				parameters.Add(new SqlParameter(FieldSpec.ParamName + number.ToString() + "2", date2));
			}
		}

		public override void PrepareParameters(int number, Hashtable parameters)
		{
			DateTime date1 = Date1IsCurrent ? DateTime.Now : Date1;
			DateTime date2 = Date2IsCurrent ? DateTime.Now : Date2;
			parameters.Add(FieldSpec.ParamName + number.ToString() + "1", date1);
			if (CompareDateVariant == CompareDateVariants.Interval)
			{
				parameters.Add(FieldSpec.ParamName + number.ToString() + "2", date2);
			}
		}

		public override object Clone()
		{
			DateTimeFieldFilter result = new DateTimeFieldFilter(FieldSpec, IsFilled);
			result.CompareDateVariant = CompareDateVariant;
			result.Date1 = Date1;
			result.Date2 = Date2;
			result.Date1IsCurrent = Date1IsCurrent;
			result.Date2IsCurrent = Date2IsCurrent;

			return result;
		}

		#region Serialization
		protected DateTimeFieldFilter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			FieldSpec = (DFISpec)info.GetValue("FieldSpec", typeof(DFISpec));
			// The variant is read back as text and parsed into the enum value.
			CompareDateVariant = (CompareDateVariants)System.Enum.Parse(typeof(CompareDateVariants), info.GetString("CompareDateVariant"));
			Date1 = info.GetDateTime("Date1");
			Date2 = info.GetDateTime("Date2");
			Date1IsCurrent = info.GetBoolean("Date1IsCurrent");
			Date2IsCurrent = info.GetBoolean("Date2IsCurrent");
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("FieldSpec", FieldSpec);
			info.AddValue("CompareDateVariant", CompareDateVariant);
			info.AddValue("Date1", Date1);
			info.AddValue("Date2", Date2);
			info.AddValue("Date1IsCurrent", Date1IsCurrent);
			info.AddValue("Date2IsCurrent", Date2IsCurrent);
		}
		#endregion

	}
}
