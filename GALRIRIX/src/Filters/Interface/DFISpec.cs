/*
 * A specification for date fields that creates DateTimeFieldFilter objects and gives them a date
 * editor. The parameterless factory returns a filled filter with the filter's default variant and
 * dates. The overloads set the comparison variant and one or two dates, and those taking a
 * separator first store it on the specification.
 */
using System;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Controls;

namespace GALRIRIX.Filters.Interface
{
	/// <summary>
	/// Summary description for DFISpec.
	/// </summary>
	[Serializable]
	public class DFISpec : FFilterItemSpec
	{
		public DFISpec(FilterItemsSpecs specs, UFieldD map, string _Title)
			: base(specs, map, _Title)
		{
		}

		public DFISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string separator)
			: base(specs, map, _Title)
		{
			Separator = separator;
		}

		public override IFilterItem CreateField()
		{
			return new DateTimeFieldFilter(this, true);
		}

		public DateTimeFieldFilter CreateField(CompareDateVariants compare, DateTime dateStart, DateTime dateEnd, bool isfilled)
		{
			// The isfilled argument goes straight to the filter's IsFilled flag instead of the
			// true that the parameterless factory uses.
			DateTimeFieldFilter result = new DateTimeFieldFilter(this, isfilled);
			result.CompareDateVariant = compare;
			result.Date1 = dateStart;
			result.Date2 = dateEnd;

			return result;
		}

		public DateTimeFieldFilter CreateField(CompareDateVariants compare, DateTime dateStart, DateTime dateEnd, bool isfilled, string separator)
		{
			// The separator is written to the specification, not the filter, so later filters from
			// this specification share it.
			Separator = separator;
			DateTimeFieldFilter result = new DateTimeFieldFilter(this, isfilled);
			result.CompareDateVariant = compare;
			result.Date1 = dateStart;
			result.Date2 = dateEnd;

			return result;
		}

		public DateTimeFieldFilter CreateField(CompareDateVariants compare, DateTime date, bool isfilled)
		{
			// Date2 keeps its construction-time value here, and it only reaches a parameter when
			// the variant is Interval.
			DateTimeFieldFilter result = new DateTimeFieldFilter(this, isfilled);
			result.CompareDateVariant = compare;
			result.Date1 = date;

			return result;
		}

		public DateTimeFieldFilter CreateField(CompareDateVariants compare, DateTime date, bool isfilled, string separator)
		{
			Separator = separator;
			DateTimeFieldFilter result = new DateTimeFieldFilter(this, isfilled);
			result.CompareDateVariant = compare;
			result.Date1 = date;

			return result;
		}
		

		public override IFieldValueEditor CreateEditor(object home)
		{
			return new EditDateValue();
		}

		#region Serialization
		protected DFISpec(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

	}
}
