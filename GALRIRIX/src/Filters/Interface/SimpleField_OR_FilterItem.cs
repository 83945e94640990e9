/*
 * Provides two specifications for text filters on one mapped field, and the filter class the first
 * of them creates. SFISpec and SOrFISpec differ only in what CreateField returns, a
 * StringFieldFilter or a StringOrFieldFilter, and both edit through EditStringValue. A
 * StringFieldFilter keeps a compare variant and a value. It uses CompareVariant patterns to write
 * its description, its WHERE text on the spec's table and field, and a parameter whose name ends
 * in the item number. PrepareWhereCondition and PrepareParameters must get the same number so that
 * the placeholder and the parameter match.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Text;
using System.Windows.Forms;
using GALRIRIX.Common;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Controls;

namespace GALRIRIX.Filters.Interface
{
	/// <summary>
	/// Спецификация фильтра - объединитель
	/// </summary>
	[Serializable]
    public class SFISpec : FFilterItemSpec {
		public SFISpec(FilterItemsSpecs specs, UFieldD map, string _Title) : base (specs, map, _Title) {
		}

        /// <summary>
        /// Separator is stored on the spec itself, so every filter created from this spec holds a
        /// spec carrying this value.
        /// </summary>
        public SFISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string separator)
            : base(specs, map, _Title)
        {
            this.Separator = separator;
        }

        /// <summary>
        /// Filters created without arguments start filled, with the default StartWith variant and
        /// an empty value.
        /// </summary>
        public override IFilterItem CreateField() {
					return new StringFieldFilter(this, true);
		}
		/// <summary>
		/// Создание Контрола-Редактора фильтров данного типа
		/// </summary>
		/// <param name="home">объект, являющийся родителем</param>
		public override IFieldValueEditor CreateEditor(object home) {
			// The home argument is not used; every call returns a new editor.
			return new EditStringValue();
		}

        public StringFieldFilter CreateField(CompareStringVariants compareMode, string valueToCompareWith, bool isfilled) {
            StringFieldFilter filter = new StringFieldFilter(this, isfilled);
            filter.CompareStringVariant = compareMode;
            filter.ValueToCompareWith = valueToCompareWith;
            return filter;
        }

        /// <summary>
        /// This overload overwrites the shared spec's Separator before creating the filter, and
        /// filters created earlier hold the same spec object.
        /// </summary>
        public StringFieldFilter CreateField(CompareStringVariants compareMode, string valueToCompareWith, 
            bool isfilled, string separator)
        {
            this.Separator = separator;
            StringFieldFilter filter = new StringFieldFilter(this, isfilled);
            filter.CompareStringVariant = compareMode;
            filter.ValueToCompareWith = valueToCompareWith;
            return filter;
        }

        /// <summary>
        /// Only the base state is restored, because this spec adds no fields of its own.
        /// </summary>
        protected SFISpec(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
	}

	[Serializable]
	public class SOrFISpec : FFilterItemSpec {
		public SOrFISpec(FilterItemsSpecs specs, UFieldD map, string _Title) : base (specs, map, _Title) {
		}
        public SOrFISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string separator)
            : base(specs, map, _Title)
        {
            this.Separator = separator;
        }

        public override IFilterItem CreateField() {
					return new StringOrFieldFilter(this, true);
		}
		/// <summary>
		/// Создание Контрола-Редактора фильтров данного типа
		/// </summary>
		/// <param name="home">объект, являющийся родителем</param>
		public override IFieldValueEditor CreateEditor(object home) {
			return new EditStringValue();
		}

        public StringOrFieldFilter CreateField(CompareStringVariants compareMode, string valueToCompareWith, bool isfilled) {
            StringOrFieldFilter filter = new StringOrFieldFilter(this, isfilled);
            filter.CompareStringVariant = compareMode;
            filter.ValueToCompareWith = valueToCompareWith;
            return filter;
        }

        /// <summary>
        /// Like the SFISpec overload, this overwrites the shared spec's Separator before creating
        /// the filter.
        /// </summary>
        public StringOrFieldFilter CreateField(CompareStringVariants compareMode, string valueToCompareWith,
            bool isfilled, string separator)
        {
            this.Separator = separator;
            StringOrFieldFilter filter = new StringOrFieldFilter(this, isfilled);
            filter.CompareStringVariant = compareMode;
            filter.ValueToCompareWith = valueToCompareWith;
            return filter;
        }

        protected SOrFISpec(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
	}
	[Serializable]
	public class StringFieldFilter : FieldFilter, IStringFilter {
		/// <summary>
		/// The spec is shared by reference with clones; it supplies the table name, the field name
		/// and the parameter name.
		/// </summary>
		SFISpec FieldSpec;
		//HAS A - Fields and properties
		private CompareStringVariants _CompareStringVariant = CompareStringVariants.StartWith;
		public CompareStringVariants CompareStringVariant {
			get {
				return this._CompareStringVariant;
			}
			set {
				this._CompareStringVariant = value;
			}
		}
		private String _ValueToCompareWith = "";
		public String ValueToCompareWith {
			get {
				return this._ValueToCompareWith; 
			}
			set {
				this._ValueToCompareWith = value;
			}
		}
		//END HAS A - Fields and properties
		/// <summary>
		/// Конструктор
		/// </summary>
		public StringFieldFilter(SFISpec FieldSpec, bool isfilled) {
			this.FieldSpec = FieldSpec;
			this.IsFilled = isfilled;
		}
		public override FilterItemSpec Specification {
			get {
				return this.FieldSpec;
			}
		}
		public override void PrepareDescription (StringBuilder text)
		{
			text.AppendFormat(CompareVariant.GetDescription(this.CompareStringVariant), 
				this.ValueToCompareWith);
		}

		/// <summary>
		/// Example with number 3 and table_number 1: the variant's pattern gets {0} as the spec's
		/// table name for 1, a dot and the field name, and {1} as ParamName followed by "3". The
		/// table argument is not used.
		/// </summary>
		public override void PrepareWhereCondition (
			int number, StringBuilder text, ITableD table, int table_number)
		{
			text.AppendFormat(CompareVariant.GetWhereCondition(this.CompareStringVariant),
				this.FieldSpec.GetTableName(table_number) + "." + this.FieldSpec.FieldName, this.FieldSpec.ParamName + number.ToString());
		}
		/// <summary>
		/// The value passes through the variant's format pattern, and the name must match the one
		/// PrepareWhereCondition writes for the same number.
		/// </summary>
		public override void PrepareParameters (int number, ArrayList parameters) {
			parameters.Add(new SqlParameter(this.FieldSpec.ParamName + number.ToString(),
				string.Format(CompareVariant.GetFormatParameterValue(this.CompareStringVariant), this.ValueToCompareWith)));
		}
		/// <summary>
		/// Hashtable version of the overload above; Add throws if two items produce the same name.
		/// </summary>
		public override void PrepareParameters (int number, Hashtable parameters) {
			parameters.Add(this.FieldSpec.ParamName + number.ToString(),
				string.Format(CompareVariant.GetFormatParameterValue(this.CompareStringVariant), this.ValueToCompareWith));
		}
		/// <summary>
		/// The clone shares FieldSpec and copies the filled flag, the variant and the value;
		/// strings are immutable, so sharing the value reference is enough.
		/// </summary>
		public override object Clone()
		{
			StringFieldFilter p = new StringFieldFilter(this.FieldSpec, this.IsFilled);
			p.CompareStringVariant = this.CompareStringVariant;
			p.ValueToCompareWith = this.ValueToCompareWith;
			return p;
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData (info, context);
			info.AddValue("FieldSpec", FieldSpec);
			// The variant is stored as the enum value itself and read back by name through
			// GetString and Enum.Parse, so renaming an enum member stops saved filters from being
			// restored.
			info.AddValue("_CompareStringVariant", _CompareStringVariant);
			info.AddValue("_ValueToCompareWith", _ValueToCompareWith);
		}
		protected StringFieldFilter(SerializationInfo info, StreamingContext context) : base (info, context) {
			this.FieldSpec = (SFISpec) info.GetValue("FieldSpec", typeof (SFISpec));
			this._CompareStringVariant = (CompareStringVariants) 
				Enum.Parse(typeof(CompareStringVariants), info.GetString("_CompareStringVariant"));
			this._ValueToCompareWith = info.GetString("_ValueToCompareWith");
		}
	}
}
