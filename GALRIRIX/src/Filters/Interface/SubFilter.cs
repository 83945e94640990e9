/*
 * Describes a subfilter: a name, the FROM parts it needs and its own set of filter specifications.
 * A SubFilter registers itself with the parent specification set as soon as it is built. Through
 * Wrap it turns each of its filter items into a SubFilterItem tied to the parent's table, its FROM
 * parts, its name and its table number.
 */
using System;
using System.Windows.Forms;

using GALRIRIX.Common;
using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class SubFilterItemsSpecs
	{
		internal string[] _FromPart;
		internal string _SubfilterName;
		internal SubFilterItemsSpecs _next;
		internal FilterItemsSpecs _Filters;

		public string[] FromPart
		{
			get
			{
				return _FromPart;
			}
		}

		public string SubfilterName
		{
			get
			{
				return _SubfilterName;
			}
		}

		public FilterItemsSpecs Filters
		{
			get
			{
				return _Filters;
			}
		}

		internal SubFilterItemsSpecs(string _SubfilterName, string[] _FromPart, FilterItemsSpecs _filters)
		{
			this._SubfilterName = _SubfilterName;
			this._FromPart = _FromPart;
			this._Filters = _filters;
		}
	}
	
	[Serializable]
	public class SubFilter : SubFilterItemsSpecs, IWrapper
	{
		private FilterItemsSpecs _Parent;
		/// <summary>
		/// Stays -1 unless the seven-argument constructor supplies a value.
		/// </summary>
		private int real_table_number = -1;

		public SubFilter(GALRIRIX.Filters.Interface.FilterItemsSpecs parent, GALRIRIX.Filters.Interface.FilterItemsSpecs filters, string SubfilterName, string FromPart)
			: base(SubfilterName, new string[]{FromPart}, filters) 
		{
			_Parent = parent;
			// Each constructor registers the new object with the parent, so construction alone has
			// that side effect.
			parent.AddSubFilter(this); 
			real_table_number = -1;
		}

		public SubFilter(GALRIRIX.Filters.Interface.FilterItemsSpecs parent, GALRIRIX.Filters.Interface.FilterItemsSpecs filters, string SubfilterName, string FromPart1, string FromPart2)
			: base(SubfilterName, new string[]{FromPart1, FromPart2}, filters) 
		{
			_Parent = parent;
			parent.AddSubFilter(this); 
			real_table_number = -1;
		}

		public SubFilter(GALRIRIX.Filters.Interface.FilterItemsSpecs parent, GALRIRIX.Filters.Interface.FilterItemsSpecs filters, string SubfilterName, string FromPart1, string FromPart2, string FromPart3)
			: base(SubfilterName, new string[]{FromPart1, FromPart2, FromPart3}, filters) 
		{
			_Parent = parent;
			parent.AddSubFilter(this);
			real_table_number = -1;
		}

		public SubFilter(GALRIRIX.Filters.Interface.FilterItemsSpecs parent, GALRIRIX.Filters.Interface.FilterItemsSpecs filters, string SubfilterName, string FromPart1, string FromPart2, string FromPart3, int real_table_number)
			: base(SubfilterName, new string[]{FromPart1, FromPart2, FromPart3}, filters) 
		{
			_Parent = parent;
			// Registration happens before the field is assigned, so AddSubFilter still sees
			// real_table_number as -1 here.
			parent.AddSubFilter(this);
			this.real_table_number = real_table_number;
		}

		public SubFilter(GALRIRIX.Filters.Interface.FilterItemsSpecs parent, GALRIRIX.Filters.Interface.FilterItemsSpecs filters, string SubfilterName, string[] FromParts)
			: base(SubfilterName, FromParts, filters)
		{
			_Parent = parent;
			parent.AddSubFilter(this);
			real_table_number = -1;
		}

		public object Wrap(object o)
		{
			// The argument must be an IFilterItem or the cast throws. The parent's table is read
			// each time Wrap is called.
			return new SubFilterItem(_Parent.Table, (IFilterItem)o, FromPart, SubfilterName, real_table_number);
		}
	}
}
