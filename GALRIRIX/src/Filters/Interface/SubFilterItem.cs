/*
 * Wraps a filter item that lives in a related table so it can be used from a parent table's
 * filter. Description and parameter calls pass straight to the wrapped item, while id and Title
 * gain the sub-filter title as a prefix. The FROM parts, the mandatory table and the table number
 * come from the wrapper. Wrappers can nest, and each level adds its own FROM parts.
 */
using System;
using System.Collections;
using System.Text;

using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class SubFilterItem : CustomFilterItem, ISubFilterItem
	{
		private ITableD _OriginalTable;
		private IFilterItem _Original;
		private string _SubFilterTitle;
		private string[] _FromPart;
		private int real_table_number = -1;

		public SubFilterItem(ITableD _OriginalTable, IFilterItem _Original, string[] _FromPart, string _SubFilterTitle, int real_table_number)
		{
			this._Original = _Original;
			this._FromPart = _FromPart;
			this._SubFilterTitle = _SubFilterTitle;

			this._OriginalTable = _OriginalTable;

			this.real_table_number = real_table_number;
		}

		public override string id
		{
			// The slash is always added: title "Orders" over inner id "Date" gives "Orders/Date",
			// and an empty title gives "/Date".
			get { return _SubFilterTitle + "/" + _Original.id; }
		}

		public override void PrepareDescription(StringBuilder text)
		{
			_Original.PrepareDescription(text);
		}

		public override void PrepareWhereCondition(int number, System.Text.StringBuilder text, ITableD table, int table_number)
		{
			// The caller's table and table_number are ignored. The wrapped item gets a null table
			// and the table number fixed at construction.
			_Original.PrepareWhereCondition(number, text, null, real_table_number);
		}

		public override void PrepareParameters(int number, ArrayList parameters)
		{
			_Original.PrepareParameters(number, parameters);
		}

		public override void PrepareParameters(int number, Hashtable parameters)
		{
			_Original.PrepareParameters(number, parameters);
		}

		public override object Clone()
		{
			// The wrapped item must implement ICloneable or the cast throws. The FROM array, the
			// title and the table are passed by reference, so the copy shares them.
			SubFilterItem Result = new SubFilterItem(_OriginalTable, (IFilterItem)((ICloneable)_Original).Clone(), _FromPart, _SubFilterTitle, real_table_number);
			Result.IsFilled = IsFilled;
			return Result;
		}

		/// <summary>
		/// Parts are appended outermost first: outer {"A","B"} over inner {"C"} yields A, B, C. The
		/// value of i is passed down unchanged.
		/// </summary>
		public void GetFromParts(ArrayList parts, int i)
		{
			foreach (string part in _FromPart)
			{
				parts.Add(part);
			}
			if (_Original is ISubFilterItem)
			{
				((ISubFilterItem)_Original).GetFromParts(parts, i);
			}
		}

		public IFilterItem Original
		{
			get 
			{
				// Unwraps a chain of nested SubFilterItem objects down to the innermost item.
				if (_Original is SubFilterItem)
				{
					return ((SubFilterItem)_Original).Original;
				}
				else
				{
					return _Original;
				}
			}
		}

		public override FilterItemSpec Specification
		{
			get 
			{
				return _Original.Specification;
			}
		}

		public override string Title
		{
			get 
			{
				// The prefix is added only when the sub-filter title is not empty. Assigned titles
				// go to an empty setter, so the title always follows the wrapped item.
				if (_SubFilterTitle.Length != 0)
				{
					return _SubFilterTitle + "/" + _Original.Title;
				}
				else
				{
					return _Original.Title;
				}
			}
			set
			{
			}
		}

		public override void GetMandatoryTables(Hashtable TableNames)
		{
			string TableName = _OriginalTable.Name;
			// Hashtable.Add throws on a duplicate key, so this check lets several filters report
			// the same table.
			if (!TableNames.ContainsKey(TableName))
			{
				TableNames.Add(TableName, TableName);
			}
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_OriginalTable", _OriginalTable);
			info.AddValue("_Original", _Original);
			info.AddValue("_SubFilterTitle", _SubFilterTitle);
			info.AddValue("_FromPart", _FromPart);
			info.AddValue("real_table_number", real_table_number);
		}

		protected SubFilterItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) 
		{
			_OriginalTable = (ITableD)info.GetValue("_OriginalTable", typeof(ITableD));
			_Original = (IFilterItem)info.GetValue("_Original", typeof(IFilterItem));
			_SubFilterTitle = info.GetString("_SubFilterTitle");
			_FromPart = (string[])info.GetValue("_FromPart", typeof(string[]));
			real_table_number = (int)info.GetValue("real_table_number", typeof(int));
		}

	}
}
