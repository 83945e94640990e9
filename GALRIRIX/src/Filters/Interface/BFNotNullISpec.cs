/*
 * Two filter specifications for boolean conditions on a mapped field. One yields not-null filters;
 * the other yields filters that test whether rows referencing the parent through a foreign key
 * exist. Each offers a parameterless factory, a factory that presets the compared value, and one
 * that also sets the separator, and both edit their value with a boolean editor.
 */
using System;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Controls;

namespace GALRIRIX.Filters.Interface
{
	/// <summary>
	/// Summary description for BFNotNullISpec.
	/// </summary>
	[Serializable]
	public class BFNotNullISpec : FFilterItemSpec
	{
		public BFNotNullISpec(FilterItemsSpecs specs, UFieldD map, string _Title)
			: base(specs, map, _Title)
		{
		}

		public BFNotNullISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string separator)
			: base(specs, map, _Title)
		{
			Separator = separator;
		}

		public override IFilterItem CreateField()
		{
			return new NotNullFieldFilter(this);
		}

		public NotNullFieldFilter CreateField(bool valueToCompareWith)
		{
			NotNullFieldFilter result = new NotNullFieldFilter(this);
			result.ValueToCompareWith = valueToCompareWith;
			return result;
		}

		public NotNullFieldFilter CreateField(bool valueToCompareWith, string separator)
		{
			// The separator is stored on the specification itself, so it applies to every filter
			// later made from it, not only to the one returned here.
			Separator = separator;
			NotNullFieldFilter result = new NotNullFieldFilter(this);
			result.ValueToCompareWith = valueToCompareWith;
			return result;
		}

		public override IFieldValueEditor CreateEditor(object home)
		{
			return new EditBooleanValue();
		}

		#region Serialization
		protected BFNotNullISpec(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

	}
	
	[Serializable]
	public class BLinkIsExistISpec : FFilterItemSpec
	{
		public BLinkIsExistISpec(FilterItemsSpecs specs, UFieldD map, string _Title)
			: base(specs, map, _Title)
		{
		}
		
		public override IFilterItem CreateField()
		{
			return new LinkIsExistFilter(this);
		}

		public LinkIsExistFilter CreateField(bool valueToCompareWith)
		{
			LinkIsExistFilter result = new LinkIsExistFilter(this);
			result.ValueToCompareWith = valueToCompareWith;
			return result;
		}

		public LinkIsExistFilter CreateField(bool valueToCompareWith, string separator)
		{
			Separator = separator;
			LinkIsExistFilter result = new LinkIsExistFilter(this);
			result.ValueToCompareWith = valueToCompareWith;
			return result;
		}

		public override IFieldValueEditor CreateEditor(object home)
		{
			return new EditBooleanValue();
		}

		/// <summary>
		/// The field map must be a foreign-key GUID field, or the cast throws. The linked parent
		/// table adds its tables to the set, so the query can reference the parent that
		/// LinkIsExistFilter names.
		/// </summary>
		public override void GetMandatoryTables(System.Collections.Hashtable TableNames)
		{
			FKGuidFieldD fk = (FKGuidFieldD)map;
			fk.LinkTo.GetTables(TableNames);
		}

		#region Serialization
		protected BLinkIsExistISpec(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

	}
}
