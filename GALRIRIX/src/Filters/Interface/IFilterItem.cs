/*
 * Defines filter conditions and the sources of lookup lists. A condition describes itself in text,
 * writes a WHERE fragment from a template, and adds the parameters that fragment refers to.
 * FieldFilter takes the title, id and required tables from its spec. NumberFieldFilter builds
 * parameter names from the spec's ParamName and a condition number, so PrepareWhereCondition and
 * PrepareParameters must get the same number. EnumLookupSpec builds combo items from enum members
 * that carry CodeAndDescriptionAttribute, and ListLookupSpec reads a list and item values from
 * objects by reflection. All of these types serialize through ISerializable.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using GALRIRIX.Filters.Common;
using GALRIRIX.Common.DataMap;
using System.Runtime.Serialization;


namespace GALRIRIX.Filters.Interface
{
	#region CustomFilterItem

	[Serializable]
	public abstract class CustomFilterItem : IFilterItem, ICloneable, ISerializable
	{
		public CustomFilterItem()
		{
		}
		
		/// <summary>
		/// True unless changed; NumberFieldFilter sets it from its constructor argument, and
		/// IsFilledText shows it as "да" or "нет".
		/// </summary>
		private bool m_IsFilled = true;

		public bool IsFilled
		{
			get
			{
				return this.m_IsFilled;
			}
			set
			{
				this.m_IsFilled = value;
			}
		}

		public string IsFilledText
		{
			get
			{
				return this.m_IsFilled ? "да" : "нет" ;
			}
		}

		public abstract FilterItemSpec Specification
		{
			get;
		}

		public abstract void PrepareDescription (StringBuilder text);

		public abstract void PrepareWhereCondition (int number, StringBuilder text, ITableD table, 
			int table_number);

		public abstract void PrepareParameters (int number, ArrayList parameters);
		public abstract void PrepareParameters (int number, Hashtable parameters);

		public abstract string Title { get ; set ; }

		public abstract void GetMandatoryTables(Hashtable TableNames);

		public abstract string id { get ; }

		#region IFilterItem Members

		public abstract object Clone();
		#endregion

		#region ISerializable Members

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_IsFilled", m_IsFilled);
		}
		protected CustomFilterItem(SerializationInfo info, StreamingContext context)
		{
			m_IsFilled = info.GetBoolean("m_IsFilled");
			
		}

		#endregion
	}
	
	#endregion

	#region FieldFilter

	[Serializable]
	public abstract class FieldFilter : CustomFilterItem
	{
		protected FieldFilter()
		{
		}

		/// <summary>
		/// The title always comes from the spec, and the setter discards its value.
		/// </summary>
		public override string Title
		{
			get 
			{
				return Specification.Title;
			}

			set
			{
			}
		}

		public override void GetMandatoryTables(Hashtable TableNames)
		{
			Specification.GetMandatoryTables(TableNames);
		}

		/// <summary>
		/// Same as the spec title, so filters on specs with equal titles get equal ids.
		/// </summary>
		public override string id
		{
			get 
			{
				return Specification.Title;
			}
		}

		#region ISerializable Members

		/// <summary>
		/// Only m_IsFilled is restored here, through the base class; subclasses read their own
		/// fields.
		/// </summary>
		protected FieldFilter(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	
		#endregion
	}
	
	#endregion

	#region NumberFieldFilter

	[Serializable]
	public class NumberFieldFilter : FieldFilter
	{
		NFISpec FieldSpec;
		public override FilterItemSpec Specification 
		{
			get { return FieldSpec; }
		}

		/// <summary>
		/// The defaults give variant Equal with both values 0; Value2ToCompareWith is only sent as
		/// a parameter for Interval.
		/// </summary>
		public CompareNumberVariants CompareNumberVariant = CompareNumberVariants.Equal;
		public decimal ValueToCompareWith = 0;
		public decimal Value2ToCompareWith = 0;

		public NumberFieldFilter(NFISpec FieldSpec, bool isfilled)
		{
			this.FieldSpec = FieldSpec;
			IsFilled = isfilled;
		}

		public override void PrepareDescription(StringBuilder text)
		{
			// Decimal.ToString follows the current culture, so 12.5m may appear as "12.5" or
			// "12,5". Both values are always passed, and the variant's template decides which of
			// them appear.
			string val_1 = this.ValueToCompareWith.ToString();
			string val_2 = this.Value2ToCompareWith.ToString();

			text.AppendFormat(CompareVariant.GetDescription(this.CompareNumberVariant),
				val_1, val_2);
			return;
		}

		public override void PrepareWhereCondition (int number, StringBuilder text, ITableD table, 
			int table_number)
		{
			// The template receives the qualified column as {0} and the two parameter names as {1}
			// and {2}. Table Orders, table_number 2, field Sum, separator @ and number 3 give
			// Orders2.Sum, @fSum31 and @fSum32. The second name is passed even when the variant
			// uses one value.
			text.AppendFormat(CompareVariant.GetWhereCondition(this.CompareNumberVariant), 
				FieldSpec.GetTableName (table_number) + "." + this.FieldSpec.FieldName,
				this.FieldSpec.ParamName + number.ToString() + "1",
				this.FieldSpec.ParamName + number.ToString() + "2");	
			return;
		}
		
		// Мы должны строго придерживатьться четкого порядка добавления
		public override void PrepareParameters (int number, ArrayList parameters)
		{
			// The first value is always added and the second only for Interval, so each condition
			// contributes one or two parameters under the names PrepareWhereCondition wrote for
			// the same number.
			parameters.Add ( new SqlParameter (this.FieldSpec.ParamName + number.ToString() + "1", this.ValueToCompareWith));
			if (this.CompareNumberVariant == CompareNumberVariants.Interval)
				parameters.Add (new SqlParameter (this.FieldSpec.ParamName + number.ToString() + "2", this.Value2ToCompareWith));
			return;
		}
   
		public override void PrepareParameters (int number, Hashtable parameters)
		{
			// Hashtable.Add throws ArgumentException on a repeated key, so two conditions on the
			// same field need different numbers.
			parameters.Add (this.FieldSpec.ParamName + number.ToString() + "1", this.ValueToCompareWith);
			if (this.CompareNumberVariant == CompareNumberVariants.Interval)
				parameters.Add (this.FieldSpec.ParamName + number.ToString() + "2", this.Value2ToCompareWith);
			return;
		}
   


		#region ISerializable Members

		public override object Clone()
		{
			// The spec is shared, not copied, so the clone sees later changes to it, for example a
			// new Separator.
			NumberFieldFilter clone = new NumberFieldFilter(FieldSpec, IsFilled);
			clone.CompareNumberVariant = this.CompareNumberVariant;
			clone.ValueToCompareWith = this.ValueToCompareWith;
			clone.Value2ToCompareWith = this.Value2ToCompareWith;


			return clone;
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);

			info.AddValue("FieldSpec", this.FieldSpec);
			info.AddValue("CompareNumberVariant", this.CompareNumberVariant);
			info.AddValue("ValueToCompareWith", this.ValueToCompareWith);
			info.AddValue("Value2ToCompareWith", this.Value2ToCompareWith);
		}
		protected NumberFieldFilter(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this.FieldSpec = (NFISpec)info.GetValue("FieldSpec", typeof(NFISpec));
			// The enum value was stored as itself; reading it with GetString yields the member
			// name, which Enum.Parse turns back into the value.
			this.CompareNumberVariant = (CompareNumberVariants)Enum.Parse(typeof(CompareNumberVariants), info.GetString("CompareNumberVariant"));
			this.ValueToCompareWith = info.GetDecimal("ValueToCompareWith");
			this.Value2ToCompareWith = info.GetDecimal("Value2ToCompareWith");
		}
	
		#endregion
	}
	
	#endregion

	#region EnumLookupSpec

	//----------------------------------
	// Приходится брать проверенный временем класс списка без передачи в
	// параметрах имени, здесь название типа передается через спецификацию
	// вместе с остальной информацией о поле, а другие варианты создания
	// списка как-то не очень прошли, надо париться, так что для справочников 
	// с перечислениями этот бот и ставим
	//----------------------------------


	[Serializable]
	public class EnumLookupSpec : ILookupSpec, ISerializable
	{
		[Serializable]
		public class Item
		{
			/// <summary>
			/// Display text and comparison value of one combo entry; both lookup getters read these
			/// fields.
			/// </summary>
			public string text_to_show;
			public object value_to_compare;

			public Item(string title, object val)
			{
				text_to_show = title;
				value_to_compare = val;
			}
			public Item(object val)
			{
				// The text and the code both come from the CodeAndDescriptionAttribute helpers for
				// the given value.
				text_to_show = GALRIRIX.Common.DataMap.CodeAndDescriptionAttribute.GetDescription(val);
				value_to_compare = GALRIRIX.Common.DataMap.CodeAndDescriptionAttribute.GetCode(val);
			}

		}

		private Type enum_type;

		public EnumLookupSpec(Type enum_type)
		{
			this.enum_type = enum_type;
		}

		#region ILookupSpec Members

		public object GetMemberToShowInList(object o)
		{
			// Only Item objects are accepted; any other object throws InvalidCastException.
			return ((Item)o).text_to_show;
		}

		public object GetMemberToSelect(object o)
		{
			return ((Item)o).value_to_compare;
		}

		public System.Collections.IList PrepareListForCombo(object home)
		{
			// Every public member of the enum type is checked by reflection, and only members with
			// CodeAndDescriptionAttribute produce an item, using the first such attribute.
			// GetMembers does not guarantee declaration order, so the list order can differ from
			// it.
			ArrayList result = new ArrayList();

			
			// Формируем кодами и описаниями наше перечисление
			System.Reflection.MemberInfo[] mi = enum_type.GetMembers();

			object[] att;
			CodeAndDescriptionAttribute cd;
			string desc;
			foreach (System.Reflection.MemberInfo member_info in mi)
			{
				att = member_info.GetCustomAttributes(
					typeof(GALRIRIX.Common.DataMap.CodeAndDescriptionAttribute), true);
				if (att.Length > 0)
				{
					cd = (CodeAndDescriptionAttribute)att[0];
					desc = cd.Description;

					// An empty description is shown as "Простой", and the attribute's code becomes
					// the comparison value.
					result.Add(new Item( (desc.Length > 0) ? desc : "Простой", cd.Code));
				}
			}
			

			return result;
		}

		#endregion


		
		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("enum_type", enum_type);
		}
		protected EnumLookupSpec(SerializationInfo info, StreamingContext context)
		{
			enum_type = (Type)info.GetValue("enum_type", typeof(Type));
			
		}

		#endregion
	}

	#endregion

	#region ListLookupSpec

	[Serializable]
	public class ListLookupSpec : ILookupSpec, ISerializable
	{
		protected string ListName;
		protected string FieldToShowInList;
		/// <summary>
		/// Property names applied one after another by GetMemberToSelect; the single-name
		/// constructor wraps its argument in a one-element array.
		/// </summary>
		protected string[] FieldToSelect;

		public ListLookupSpec(string ListName, string FieldToShowInList, string FieldToSelect)
		{
			this.ListName = ListName;
			this.FieldToShowInList = FieldToShowInList;
			this.FieldToSelect = new string[1] {FieldToSelect} ;
		}

		public ListLookupSpec(string ListName, string FieldToShowInList, string[] FieldToSelect)
		{
			this.ListName = ListName;
			this.FieldToShowInList = FieldToShowInList;
			this.FieldToSelect = FieldToSelect;
		}



		#region Implementation of ILookupSpec

		public object GetMemberToShowInList(object o)
		{
			Type type = o.GetType();
			// Reads a public property by name; returns null when the item's type has no such
			// property, and a null item throws.
			System.Reflection.PropertyInfo property_displayed = type.GetProperty(FieldToShowInList);

			if (property_displayed != null)
				return property_displayed.GetValue(o, null);
			else
				return null;
		}

		public object GetMemberToSelect(object o)
		{
			// Последовательно вытаскиваем из o все value, согласно схеме имен
			// FieldToSelect. Очередное o - результат предыдущего шага. Последний
			// шаг - фактически возвращается значение, соответствующее имени
			// в последнем элементе FieldToSelect //
			// Универсальный способ через рефлексию
			object result = o;
			// A name that matches no property is skipped and the current object is kept. A null
			// value partway through makes the next GetType throw. For example, the names Customer
			// and Id applied to an order give order.Customer.Id.
			foreach (string s in FieldToSelect)
			{
				Type type = result.GetType();
				System.Reflection.PropertyInfo property = type.GetProperty(s);
				if (property!=null)
					result = property.GetValue(result, null);
				
			}
			return result;
		}


		public IList PrepareListForCombo(object home)
		{
			Type type = home.GetType();
			
			// The host must expose a public property with this name and type IList; otherwise
			// GetProperty returns null and the next line throws.
			System.Reflection.PropertyInfo property = type.GetProperty(this.ListName, 
				typeof(System.Collections.IList));
			return (IList)property.GetValue(home, null);
		}

		
		#endregion


		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The protected constructor reads these three values back under the same keys.
			info.AddValue("ListName", ListName);
			info.AddValue("FieldToShowInList", FieldToShowInList);
			info.AddValue("FieldToSelect", FieldToSelect);

		}
		protected ListLookupSpec(SerializationInfo info, StreamingContext context)
		{
			ListName = info.GetString("ListName");
			FieldToShowInList = info.GetString("FieldToShowInList");
			FieldToSelect = (string[])info.GetValue("FieldToSelect", typeof(string[]));
		}

		#endregion
	}
	#endregion

}
