/*
 * Turns one custom-field filter choice into SQL: an optional match on the custom field's id, plus
 * a text comparison on its value, both against a per-item alias of the values table. The caller
 * numbers each item and must pass the same number to GetFromParts, PrepareWhereCondition and
 * PrepareParameters, because the alias suffix and the parameter names are all built from it. The
 * comparison text, the description and the parameter value all come from CompareVariant patterns
 * for the chosen CompareStringVariant. Clones share the specification object rather than copying
 * it.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using GALRIRIX.Common;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Controls;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class CustomFieldFilter : CustomFilterItem, ICustomFieldFilter, ISubFilterItem
	{
		/// <summary>
		/// Identifies the item type by the specification's title, so any per-instance Title set
		/// below has no effect on it.
		/// </summary>
		public override string id {		//idintifier of item type
			get {
				return Specification.Title;
			}
		}
		private CustomFieldSpec spec;	//Спецификация поля

		//Поля и св-ва собственно фильтра
		private CompareStringVariants _CompareStringVariant = CompareStringVariants.StartWith;	//Вариант сравнения
		/// <summary>
		/// Вариант сравнения
		/// </summary>
		public CompareStringVariants CompareStringVariant {
			get {
				return this._CompareStringVariant;
			}
			set {
				this._CompareStringVariant = value;
			}
		}
		private String _ValueToCompareWith = "";	//Значение с которым сравниваем
		/// <summary>
		/// Значение с которым сравниваем
		/// </summary>
		public String ValueToCompareWith {
			get {
				return this._ValueToCompareWith;
			}
			set {
				this._ValueToCompareWith = value;
			}
		}

		/// <summary>
		/// When null, no id condition and no id parameter are produced, and only the value column
		/// is tested.
		/// </summary>
		private CloneableSQLType _CustomFieldId = null;	//идентификатор доп-го поля
		/// <summary>
		/// Идентификатор доп-го поля
		/// </summary>
		public CloneableSQLType CustomFieldId {
			get {
				return this._CustomFieldId;
			}
			set {
				this._CustomFieldId = value;
			}
		}
		/// <summary>
		/// Конструктор
		/// </summary>
		public CustomFieldFilter(CustomFieldSpec spec) {
			this.spec = spec;
		}
		public override FilterItemSpec Specification {
			get {
				return spec;
			}
		}

		private string _Title = null;
		/// <summary>
		/// Наименование фильтра
		/// </summary>
		public override string Title {
			get {
				if (this._Title != null) {
					return this._Title;
				}
				return spec.Title;
			}
			set {
				this._Title = value;
			}
		}
		public override void GetMandatoryTables(System.Collections.Hashtable TableNames) {
			this.spec.GetMandatoryTables(TableNames);
		}
		public override void PrepareDescription (StringBuilder text) {
			text.AppendFormat(CompareVariant.GetDescription(this.CompareStringVariant), 
				this.ValueToCompareWith);
		}
		/// <summary>
		/// Example with number 2 and made-up names: values table T, id column Id with parameter
		/// name p, value column V with parameter name q. The id part is "T_2.Id=p2 and ", followed
		/// by the variant's pattern with {0} as "T_2.V" and {1} as "q2". The table and table_number
		/// arguments are not used; the alias depends only on number.
		/// </summary>
		public override void PrepareWhereCondition (
			int number, StringBuilder text, ITableD table, int table_number)
		{
			//Добавляем внутреннюю чать для доп поля, которая есть всегда
			if (this._CustomFieldId != null) {
				text.Append(this.spec.Field_Name.Table.Name).Append("_").Append(number).Append(".").Append(this.spec.Field_Name.Name);
				text.Append("=").Append(this.spec.Field_Name.ParameterName + number.ToString());
				text.Append(" and ");
			}
			text.AppendFormat(CompareVariant.GetWhereCondition(this.CompareStringVariant),
				new string[]{
					spec.Field_Value.Table.Name + "_" + number.ToString() + "." + spec.Field_Value.Name, 
					spec.Field_Value.ParameterName + number.ToString()});
		}
		/// <summary>
		/// Parameter names must equal those written by PrepareWhereCondition for the same number.
		/// The id goes first and only when it is set, and the text passes through the variant's
		/// format pattern before it is sent.
		/// </summary>
		public override void PrepareParameters (int number, ArrayList parameters) {
			if (_CustomFieldId != null) {
				parameters.Add(
					new SqlParameter(spec.Field_Name.ParameterName + number.ToString(), _CustomFieldId.PrepareSQLData()));
			}
			string val = string.Format(CompareVariant.GetFormatParameterValue(this.CompareStringVariant), this.ValueToCompareWith);
			parameters.Add(
				new SqlParameter(spec.Field_Value.ParameterName + number.ToString(), val));
		}
		/// <summary>
		/// Produces the same names and values as the list overload, keyed by name; Hashtable.Add
		/// throws if two items used the same number and so produced the same key.
		/// </summary>
		public override void PrepareParameters (int number, Hashtable parameters) {
			if (_CustomFieldId != null) {
				parameters.Add(spec.Field_Name.ParameterName + number.ToString(), _CustomFieldId.PrepareSQLData());
			}
			string val = string.Format(CompareVariant.GetFormatParameterValue(this.CompareStringVariant), this.ValueToCompareWith);
			parameters.Add(spec.Field_Value.ParameterName + number.ToString(), val);
		}
		/// <summary>
		/// Title is copied through its getter, so a clone of a filter without its own title gets
		/// the spec's title stored explicitly. If the id's Clone returns something that is not a
		/// CloneableSQLType, the clone is left without an id.
		/// </summary>
		public override object Clone()
		{
			CustomFieldFilter p = new CustomFieldFilter(this.spec);
			p.CompareStringVariant = this.CompareStringVariant;
			p.ValueToCompareWith = (string)this.ValueToCompareWith.Clone();
			if (this.CustomFieldId == null)
				p.CustomFieldId = null;
			else {
				object clone = this.CustomFieldId.Clone();
				if (clone is CloneableSQLType)
					p.CustomFieldId = (CloneableSQLType) clone;
			}
			p.Title = this.Title;
			p.IsFilled = this.IsFilled;
			return p;
		}
		/// <summary>
		/// Item i contributes the spec's from pattern with "_i" filled in, for example "_4" when i
		/// is 4, and this must match the alias PrepareWhereCondition builds from the same number.
		/// </summary>
		public void GetFromParts(System.Collections.ArrayList parts, int i) {
			parts.Add(string.Format(this.spec.FromPart, "_" + i.ToString ()));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData (info, context);
			info.AddValue("spec", spec);
			// The variant is stored by its name and parsed back with Enum.Parse, so renaming an
			// enum member stops older saved filters from loading.
			info.AddValue("_CompareStringVariant", _CompareStringVariant.ToString());
			info.AddValue("_ValueToCompareWith", _ValueToCompareWith);
			info.AddValue("_Title", _Title);
			info.AddValue("_CustomFieldId", _CustomFieldId);
		}
		protected CustomFieldFilter(SerializationInfo info, StreamingContext context) : base (info, context) {
			this.spec = (CustomFieldSpec) info.GetValue("spec", typeof (CustomFieldSpec));
			this._CompareStringVariant = (CompareStringVariants) 
				Enum.Parse(typeof(CompareStringVariants), info.GetString("_CompareStringVariant"));
			this.ValueToCompareWith = info.GetString("_ValueToCompareWith");
			this._Title = info.GetString("_Title");
			this._CustomFieldId = (CloneableSQLType) info.GetValue("_CustomFieldId", typeof (CloneableSQLType));
		}
	}
}
