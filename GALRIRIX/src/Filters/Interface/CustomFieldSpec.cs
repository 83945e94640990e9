/*
 * Describes a filter over a custom field that is kept as rows of a values table, and wraps a Guid
 * so it can be used as a SQL parameter value. A CustomFieldSpec holds the values table, the field
 * that says which custom field a row belongs to, the field holding the row's value, a from-clause
 * pattern and a list lookup for choosing the field. CreateField hands the spec to each new
 * CustomFieldFilter, which reads these members to build its SQL, and CreateEditor supplies the
 * matching editor. Both types save and restore their state through the SerializationInfo pattern,
 * so the key names in GetObjectData and in the protected constructors must stay in step.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Data.SqlClient;
using System.Collections;
using GALRIRIX.Common;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Controls;

namespace GALRIRIX.Filters.Interface
{
	
	[Serializable]
	public class CustomFieldSpec : FilterItemSpec
	{
		private ITableD _table;
		private string _Title;
		/// <summary>
		/// Format pattern for the from-clause. CustomFieldFilter.GetFromParts fills its {0} with an
		/// alias suffix such as "_3", and any placeholder above {0} would make string.Format throw.
		/// </summary>
		private string _FromPart;
		/// <summary>
		/// _Field_Name is compared with the chosen custom field id and _Field_Value with the
		/// entered text; CustomFieldFilter builds its SQL alias and parameter names from their
		/// Table.Name and ParameterName.
		/// </summary>
		private UFieldD _Field_Name, _Field_Value;
		public string FromPart {
			get {
				return this._FromPart;
			}
		}
		public UFieldD Field_Name {
			get {
				return this._Field_Name;
			}
		}
		public UFieldD Field_Value {
			get {
				return this._Field_Value;
			}
		}
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="specs">Родительский объект</param>
		/// <param name="_Title">Наименование фильтра тбоаличного поля</param>
		/// <param name="_table">Таблица из которой получается список значний</param>
		/// <param name="_Field_Name">Поле таблице из которого необходимо получить список значений</param>
		/// <param name="_Field_Value">Ссылка на значния доп-го поля в таблице значений доп-го поля</param>
		/// <param name="ListName">Имя списка</param>
		/// <param name="FieldToShowInList">Имя поля таблице в котором храниться выводимое в списке значение</param>
		/// <param name="FieldToSelect">Массив имен полей доп-го поля, в которые будет записываться необходимые значения при его выборе</param>
		/// <param name="_FromPart">Для from-части запроса</param>
		public CustomFieldSpec(FilterItemsSpecs specs, string _Title, 
			ITableD _table, UFieldD _Field_Name, UFieldD _Field_Value, 
			string ListName, string FieldToShowInList, string FieldToSelect, string _FromPart) : base(specs){
			this._Title = _Title;
			this._table = _table;
			this._FromPart = _FromPart;
			this._Field_Name = _Field_Name;
			this._Field_Value = _Field_Value;
			// The lookup spec is built once here and every caller of LookupSpec gets this same
			// instance; the second constructor differs only in taking several target field names.
			this.spec = new ListLookupSpec(ListName, FieldToShowInList, FieldToSelect);
		}
		/// <summary>
		/// Конструктор
		/// </summary>
		public CustomFieldSpec(FilterItemsSpecs specs, string _Title,
			ITableD _table, UFieldD _Field_Name, UFieldD _Field_Value,
			string ListName, string FieldToShowInList, string[] FieldToSelect, string _FromPart) : base(specs) {
			this._Title = _Title;
			this._table = _table;
			this._FromPart = _FromPart;
			this._Field_Name = _Field_Name;
			this._Field_Value = _Field_Value;
			this.spec = new ListLookupSpec(ListName, FieldToShowInList, FieldToSelect);
		}
		/// <summary>
		/// Возвращает имя объекта, включаемого в состав фильтра
		/// </summary>
		public override string Title {
			get {
				return this._Title;
			}
		}
		/// <summary>
		/// Возвращает объект, включаемый в состав фильтра
		/// </summary>
		public override IFilterItem CreateField() {
			return new CustomFieldFilter(this);
		}
		/// <summary>
		/// Создает редактор фильтра специального типа
		/// </summary>
		public override IFieldValueEditor CreateEditor(object home) {
			return new EditCustomField(home);
		}
		public ILookupSpec LookupSpec {
			get {
				return this.spec;
			}
		}
		/// <summary>
		/// Gathers the tables the filter needs by letting the values table descriptor add its own
		/// names to TableNames.
		/// </summary>
		public override void GetMandatoryTables(System.Collections.Hashtable TableNames) {
			this._table.GetTables(TableNames);
		}
		private ListLookupSpec spec;
		/// <summary>
		/// The keys written here are read back by the protected constructor below, so renaming one
		/// stops previously saved filters from being restored.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData (info, context);
			info.AddValue("_Title", _Title);
			info.AddValue("_FromPart", _FromPart);
			info.AddValue("_table", _table);
			info.AddValue("_Field_Name", _Field_Name);
			info.AddValue("_Field_Value", _Field_Value);
			info.AddValue("spec", spec);
		}
		protected CustomFieldSpec(SerializationInfo info, StreamingContext context) : base(info, context) {
			this._Title = info.GetString("_Title");
			this._FromPart = info.GetString("_FromPart");
			this._table = (ITableD) info.GetValue("_table", typeof(ITableD));
			this._Field_Name = (UFieldD) info.GetValue("_Field_Name", typeof(UFieldD));
			this._Field_Value = (UFieldD) info.GetValue("_Field_Value", typeof(UFieldD));
			this.spec = (ListLookupSpec) info.GetValue("spec", typeof(ListLookupSpec));
		}
	}

	/// <summary>
	/// Guid is a value type, so Clone gives an independent copy, and PrepareSQLData passes the Guid
	/// itself as the parameter value rather than its string form.
	/// </summary>
	[Serializable]
	public class CloneableGuid : CloneableSQLType, ICloneable
	{
		public override string ToString() {
			return this.guid.ToString();
		}
		#region ICloneable Members

		public object Clone() {
			return new CloneableGuid(this.guid);
		}

		#endregion
		
		#region CloneableSqlType Members
		private Guid guid;
		public CloneableGuid (Guid guid) {
			this.guid = guid;
		}
		public object PrepareSQLData () {
			return this.guid;
		}
		#endregion
	}
}
