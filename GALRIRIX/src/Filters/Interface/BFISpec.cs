/*
 * Three specs for yes/no conditions on one field: BFISpec creates BooleanFieldFilter,
 * BFIsNullISpec creates IsNullFieldFilter and BFNullISpec creates NullFieldFilter. All three use
 * the same boolean editor. Each offers a plain factory, one that presets the compared value and
 * one that also sets Separator. None holds state of its own, so their serialization constructors
 * only defer to the base.
 */
using System;
using System.Data.SqlClient;
using GALRIRIX.Filters.Common;
using GALRIRIX.Common.DataMap.SqlServer;
using GALRIRIX.Common.DataMap;
using System.Runtime.Serialization;
namespace GALRIRIX.Filters.Interface
{
	[System.Serializable]
	public class BFISpec : FFilterItemSpec
	{
		public BFISpec(FilterItemsSpecs specs, UFieldD map, string _Title) : base(specs, map, _Title)
		{
		}
        public BFISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string separator)
            : base(specs, map, _Title) {
            this.Separator = separator;
        }

		public override IFilterItem CreateField()
		{
			// The default boolean filter is created already marked as filled.
			return new BooleanFieldFilter(this, true);
		}

        public BooleanFieldFilter CreateField(bool valueToCompareWith, bool isfilled)
        {
			BooleanFieldFilter filter = new BooleanFieldFilter(this, isfilled) ;
			filter.ValueToCompareWith = valueToCompareWith;
			return filter;
        }
        public BooleanFieldFilter CreateField(bool valueToCompareWith, bool isfilled, string separator) {
            // Writes Separator onto the spec, where it stays for filters created from it later.
            this.Separator = separator;
            BooleanFieldFilter filter = new BooleanFieldFilter(this, isfilled);
            filter.ValueToCompareWith = valueToCompareWith;
            return filter;
        }
		public override IFieldValueEditor CreateEditor(object home)
		{
			return new Controls.EditBooleanValue();
        }

		#region ISerializable Members

		protected BFISpec(SerializationInfo info, StreamingContext context) : base(info, context)
		{		
		}

		#endregion
	}
	[System.Serializable]
	public class BFIsNullISpec : FFilterItemSpec
	{
		public BFIsNullISpec(FilterItemsSpecs specs, UFieldD map, string _Title) : base(specs, map, _Title)
		{
		}
        public BFIsNullISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string separator)
            : base(specs, map, _Title) {
            this.Separator = separator;
        }

		public override IFilterItem CreateField()
		{
			return new IsNullFieldFilter(this);
		}

        public IsNullFieldFilter CreateField(bool valueToCompareWith)
        {
			// Presets ValueToCompareWith on a new IsNullFieldFilter.
			IsNullFieldFilter filter = new IsNullFieldFilter(this);
			filter.ValueToCompareWith = valueToCompareWith;
			return filter;
        }
        public IsNullFieldFilter CreateField(bool valueToCompareWith, string separator) {
            // As in BFISpec, this changes the spec's Separator for all later filters.
            this.Separator = separator;
            IsNullFieldFilter filter = new IsNullFieldFilter(this);
            filter.ValueToCompareWith = valueToCompareWith;
            return filter;
        }
		public override IFieldValueEditor CreateEditor(object home)
		{
			return new Controls.EditBooleanValue();
        }

		#region ISerializable Members

		protected BFIsNullISpec(SerializationInfo info, StreamingContext context) : base(info, context)
		{		
		}

		#endregion
	}
	[System.Serializable]
	public class BFNullISpec : FFilterItemSpec
	{
		public BFNullISpec(FilterItemsSpecs specs, UFieldD map, string _Title) : base(specs, map, _Title)
		{
		}
        public BFNullISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string separator)
            : base(specs, map, _Title) {
            this.Separator = separator;
        }
		public override IFilterItem CreateField()
		{
			// Follows the same pattern as BFIsNullISpec but produces NullFieldFilter.
			return new NullFieldFilter(this);
		}

        public NullFieldFilter CreateField(bool valueToCompareWith)
        {
			NullFieldFilter filter = new NullFieldFilter(this);
			filter.ValueToCompareWith = valueToCompareWith;
			return filter;
        }
        public NullFieldFilter CreateField(bool valueToCompareWith, string separator) {
            // Also writes Separator onto the spec for all later filters.
            this.Separator = separator;
            NullFieldFilter filter = new NullFieldFilter(this);
            filter.ValueToCompareWith = valueToCompareWith;
            return filter;
        }
		public override IFieldValueEditor CreateEditor(object home)
		{
			return new Controls.EditBooleanValue();
        }

		#region ISerializable Members

		protected BFNullISpec(SerializationInfo info, StreamingContext context) : base(info, context)
		{		
		}

		#endregion
	}
}
