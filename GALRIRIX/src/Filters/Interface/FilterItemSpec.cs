/*
 * Describes the fields that filters can be built on. Every spec adds itself to the
 * FilterItemsSpecs collection passed to its constructor, and it carries a _next link that is
 * serialized with it. FFilterItemSpec binds a spec to a mapped field and derives the table, column
 * and SQL parameter names from that field. NFISpec adds a numeric sub-format and produces
 * NumberFieldFilter conditions and EditNumberValue editors. Each class saves its own state through
 * ISerializable after calling the base, and it restores that state in the matching protected
 * constructor.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;

using GALRIRIX.Filters.Common;
using GALRIRIX.Common.DataMap;
using System.Text;


namespace GALRIRIX.Filters.Interface
{
	/// <summary>
	/// Summary description for FilterItemSpec.
	/// </summary>
	
	#region FilterItemSpec

	[Serializable]
	public abstract class FilterItemSpec : ISerializable
	{
		/// <summary>
		/// Registration happens during construction, so a spec is in the collection before any
		/// subclass constructor body runs; a null collection throws here.
		/// </summary>
		public FilterItemSpec(FilterItemsSpecs specs)
		{
			specs.Add(this);
		}

		/// <summary>
		/// Serialized and restored together with the spec, so whatever spec it links to is written
		/// out as well.
		/// </summary>
		internal FilterItemSpec _next = null;

		public abstract string Title { get ; }
		public abstract IFilterItem CreateField();

		public abstract IFieldValueEditor CreateEditor(object home);

		public abstract void GetMandatoryTables(Hashtable TableNames);

		#region ISerializable Members

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_next", _next);
		}

		protected FilterItemSpec(SerializationInfo info, StreamingContext context)
		{
			_next = (FilterItemSpec)info.GetValue("_next", typeof(FilterItemSpec));
		}

		#endregion
	}

	#endregion

	#region FFilterItemSpec
	
	[Serializable]
	public abstract class FFilterItemSpec : FilterItemSpec
	{
		public UFieldD map;
		string _Title;
		string _Separator;

		public abstract override IFilterItem CreateField();

		public FFilterItemSpec(FilterItemsSpecs specs, UFieldD map, string _Title) : base (specs)
		{
			this.map = map;
			this._Title = _Title;
			// Default separator; with it, ParamName for a field named Sum is "@fSum".
			this._Separator = "@";
		}

		public FFilterItemSpec(FilterItemsSpecs specs, UFieldD map, string _Title, string Separator) : base (specs)
		{
			this.map = map;
			this._Title = _Title;
			this._Separator = Separator;
		}

		public override string Title
		{
			get 
			{
				return this._Title;
			}
		}

		public string TableName
		{
			get
			{
				return this.map.Table.Name;
			}
		}

		/// <summary>
		/// -1 means unnumbered. Any other number is appended to the table name, so Orders with 2
		/// gives Orders2. NumberFieldFilter uses this name to qualify the column.
		/// </summary>
		public string GetTableName(int number)
		{
			if (number != -1)
				return this.map.Table.Name + number.ToString();
			else
				return this.map.Table.Name;
		}

		public string Separator
		{
			set
			{
				_Separator = value;
			}

			get
			{
				return this._Separator;
			}
		}

		public string ParamName
		{
			get
			{
				// NumberFieldFilter appends the condition number and then 1 or 2, so separator @,
				// field Sum and number 3 give "@fSum31" and "@fSum32". The '%' and '.' of a field
				// that joins several columns or follows a path are left out of the name.
				return this._Separator + "f" + this.map.Name.Replace("%", "").Replace(".", "");
			}
		}
		
		public string FieldName
		{
			get
			{
				return this.map.Name;
			}
		}

		/// <summary>
		/// Which tables are required is decided by the mapped field's table.
		/// </summary>
		public override void GetMandatoryTables(Hashtable TableNames)
		{
			map.Table.GetTables(TableNames);
		}

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);

			info.AddValue("map", this.map);
			info.AddValue("_Title", this._Title);
			info.AddValue("_Separator", this._Separator);
		}

		protected FFilterItemSpec(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			map = (UFieldD)info.GetValue("map", typeof(UFieldD));
			_Title = info.GetString("_Title");
			_Separator = info.GetString("_Separator");
		}

		#endregion
	}

	#endregion

	#region NFISpec

	[Serializable]
	public class NFISpec : FFilterItemSpec
	{
		#region Implementation

		public enum NFISubFormat
		{
			Integer,
			Decimal,
			Currency 
		}

		NFISubFormat _SubFormat;

		public NFISubFormat SubFormat
		{
			get
			{
				return _SubFormat;
			}
		}

		#endregion

		#region Constructor

		public NFISpec
		(
			FilterItemsSpecs specs, 
			UFieldD map, 
			string _Title, 
			NFISubFormat subformat
		) : base (specs, map, _Title)
		{
			this._SubFormat = subformat;
		}

		#endregion

		#region Virtual Methods

		public override IFilterItem CreateField()
		{
			return new NumberFieldFilter(this, true);
		}

		public NumberFieldFilter CreateField(CompareNumberVariants compare, decimal val, bool isfilled)
		{
			NumberFieldFilter nfi = new NumberFieldFilter(this, isfilled);
			nfi.CompareNumberVariant = compare;
			nfi.ValueToCompareWith = val;
			return nfi;
		}

		public NumberFieldFilter CreateField(CompareNumberVariants compare, decimal val, bool isfilled, string separator)
		{
			// The separator is stored on this shared spec, so ParamName changes for every filter
			// that uses this spec, including ones created earlier.
			this.Separator = separator;
			NumberFieldFilter nfi = new NumberFieldFilter(this, isfilled);
			nfi.CompareNumberVariant = compare;
			nfi.ValueToCompareWith = val;
			return nfi;
		}

		public override IFieldValueEditor CreateEditor(object home)
		{
			return new GALRIRIX.Filters.Controls.EditNumberValue();
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);

			// The sub-format is stored by member name and parsed back by name, so reordering the
			// enum keeps saved specs readable but renaming a member does not.
			info.AddValue("_SubFormat", this._SubFormat.ToString());
		}

		protected NFISpec(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this._SubFormat = (NFISubFormat)Enum.Parse(typeof(NFISpec.NFISubFormat),
				info.GetString("_SubFormat"));
		}
		#endregion

	}
	
	#endregion
}
