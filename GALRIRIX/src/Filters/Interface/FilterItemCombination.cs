/*
 * Defines a string filter that applies one comparison to the same value across several tables. The
 * spec holds a list of per-table field specs, and the filter item keeps only the compare variant
 * and the value. Each operation builds fresh per-table filters from that list and copies the
 * variant, the value and IsFilled into them. It then either picks the filter for the queried table
 * or runs all of them.
 */
using System;
using System.Collections;
using System.Text;

using GALRIRIX.Common.DataMap;

using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Controls;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class SFISpecCombination : FilterItemSpec
	{
		/// <summary>
		/// GetFilter casts the field each entry creates to both IStringFilter and CustomFilterItem,
		/// so every entry must create a field that is both.
		/// </summary>
		public FFilterItemSpec[] spec_list;

		private string _Title;

		public override string Title
		{
			get { return _Title; }
		}

		public override IFieldValueEditor CreateEditor(object home)
		{
			// Every combination is edited as one plain string, whatever home is.
			return new EditStringValue();
		}

		public override void GetMandatoryTables(Hashtable TableNames)
		{
		}

		public SFISpecCombination(FilterItemsSpecs specs, string _Title, FFilterItemSpec[] spec) : base(specs)
		{
			spec_list = spec;
			this._Title = _Title;
		}

		public SFISpecCombination(FilterItemsSpecs specs, string _Title, FFilterItemSpec s1, FFilterItemSpec s2)
			: base(specs)
		{
			this.spec_list = new FFilterItemSpec[] { s1, s2 };
			this._Title = _Title;
		}

		public override IFilterItem CreateField()
		{
			return new FilterItemCombination(this);
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_Title", _Title);
			info.AddValue("_spec_list", spec_list);
		}

		protected SFISpecCombination(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			_Title = info.GetString("_Title");
			spec_list = (FFilterItemSpec[])info.GetValue("_spec_list", typeof(FFilterItemSpec[]));
		}
	}

	[Serializable]
	public class FilterItemCombination : CustomFilterItem, IStringFilter
	{
		private SFISpecCombination FieldSpec;

		public override FilterItemSpec Specification
		{
			get { return FieldSpec; }
		}

		public CompareStringVariants CompareStringVariant
		{
			get { return _CompareStringVariant; }
			set { _CompareStringVariant = value; }
		}

		/// <summary>
		/// A new item compares with StartWith against an empty string.
		/// </summary>
		CompareStringVariants _CompareStringVariant = CompareStringVariants.StartWith;

		public String ValueToCompareWith
		{
			get { return _ValueToCompareWith; }
			set { _ValueToCompareWith = value; }
		}

		String _ValueToCompareWith = "";

		public override void PrepareDescription(StringBuilder text)
		{
			// The text returned for the variant is used as a format string, with the value as its
			// only argument.
			text.AppendFormat(CompareVariant.GetDescription(CompareStringVariant),	ValueToCompareWith);
		}

		private IFilterItem GetFilter(FFilterItemSpec fs)
		{
			// A new per-table filter is built on every call. Nothing is cached, so changes to this
			// item's variant or value take effect at once.
			IStringFilter filter = (IStringFilter)fs.CreateField();
			filter.CompareStringVariant = CompareStringVariant;
			filter.ValueToCompareWith = ValueToCompareWith;
			((CustomFilterItem)filter).IsFilled = this.IsFilled;
			return (IFilterItem)filter;
		}

		private IFilterItem GetFilter(ITableD table)
		{
			foreach (FFilterItemSpec fs in FieldSpec.spec_list)
			{
				// The first spec whose table LName equals the given table's LName wins. If no spec
				// matches, the result is null.
				if (fs.map.Table.LName == table.LName)
				{
					return GetFilter(fs);
				}
			}
			return null;
		}

		private IFilterItem GetAnyFilter()
		{
			return GetFilter(FieldSpec.spec_list[0]);
		}

		public override void PrepareWhereCondition(int parameter_number, System.Text.StringBuilder text, ITableD table, int table_number)
		{
			IFilterItem filter = GetFilter(table);
			// A table that no spec maps to gives a null filter here, so callers must pass one of
			// the combined tables.
			filter.PrepareWhereCondition(parameter_number, text, table, table_number);
		}

		public override void PrepareParameters(int number, ArrayList parameters)
		{
			// Every per-table filter adds its parameters under the same number, in spec_list
			// order. For example, two specs and number 3 give two additions, both numbered 3.
			foreach (FFilterItemSpec fs in FieldSpec.spec_list)
			{
				IFilterItem filter = GetFilter(fs);
				filter.PrepareParameters(number, parameters);
			}
		}

		public override void PrepareParameters(int number, Hashtable parameters)
		{
			foreach (FFilterItemSpec fs in FieldSpec.spec_list)
			{
				IFilterItem filter = GetFilter(fs);
				filter.PrepareParameters(number, parameters);
			}
		}

		public override string Title
		{
			get 
			{
				// Title and id both come from the spec, so every item made from one spec shares
				// them. Values given to the setter are dropped.
				return FieldSpec.Title;
			}
			set
			{}
		}

		/// <summary>
		/// Reports no tables, so CustomDBFilter.IsOkFor never rejects a table because of this item.
		/// </summary>
		public override void GetMandatoryTables(Hashtable TableNames)
		{
		}

		public override string id
		{
			get 
			{
				return Specification.Title;
			}
		}

		public FilterItemCombination(SFISpecCombination FieldSpec)
		{
			this.FieldSpec = FieldSpec;
		}

		public override object Clone()
		{
			FilterItemCombination Result = new FilterItemCombination(FieldSpec);
			Result.IsFilled = this.IsFilled;
			Result.CompareStringVariant = CompareStringVariant;
			Result.ValueToCompareWith = ValueToCompareWith;
			return Result;
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("FieldSpec", FieldSpec);
			info.AddValue("_CompareStringVariant", _CompareStringVariant);
			info.AddValue("_ValueToCompareWith", _ValueToCompareWith);
		}

		protected FilterItemCombination(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			FieldSpec = (SFISpecCombination)info.GetValue("FieldSpec", typeof(SFISpecCombination));
			// The variant was stored as an enum; it is read back as text and parsed by name.
			_CompareStringVariant = (CompareStringVariants)Enum.Parse(typeof(CompareStringVariants), info.GetString("_CompareStringVariant"));
			_ValueToCompareWith = info.GetString("_ValueToCompareWith");
		}

	}
}
