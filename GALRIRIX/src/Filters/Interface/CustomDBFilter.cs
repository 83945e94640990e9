/*
 * Holds the chosen filter items for one spec tree and turns them into a description, a WHERE
 * condition and query parameters. Each item gets a number from its position in the list, in the
 * WHERE part and the parameters alike; the parameters of plain items are added before those of
 * sub-filter items.
 * GetTables and IsOkFor check that a table holds every table the items require.
 */
using System;
using System.Collections;
using System.Text;

using GALRIRIX.Common;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Common;

namespace GALRIRIX.Filters.Interface
{
	/// <summary>
	/// Summary description for CustomDBFilter.
	/// </summary>
	[Serializable]
	public class CustomDBFilter
	{
		private FilterItemsSpecs _FieldSpecificators;

		public FilterItemsSpecs FieldSpecificators
		{
		  get
		  {
			return _FieldSpecificators;
		  }
		}

		public CustomDBFilter(CustomDBFilter baseFilter) : this(baseFilter.FieldSpecificators)
		{
		  // ArrayList.Clone is shallow, so both filters share the same item objects and only the
		  // list itself is separate.
		  this.FieldFilters = (ArrayList)baseFilter.FieldFilters.Clone();
		}

		public ArrayList FieldFilters = new ArrayList();

		public CustomDBFilter(FilterItemsSpecs _FieldSpecificators)
		{
		  this._FieldSpecificators = _FieldSpecificators;
		}

		public void PrepareDescription(StringBuilder text)
		{
			Delimitator del = new Delimitator(text, "; ");
			foreach (IFilterItem filter in FieldFilters)
			{
				del.SafeAppendDelimiter();
				// Each entry reads as the item title, a space, then the item's own description.
				text.Append(filter.Title);
				text.Append(" ");
				filter.PrepareDescription(text);
			} // foreach
		}


		public void PrepareWhereCondition(ITableD table, StringBuilder text)
		{
		  PrepareWhereCondition(table, text, 0);
		}

		public void PrepareWhereCondition(ITableD table, StringBuilder text, int start_pos)
		{
		  Delimitator del = new Delimitator(text, " and ");
		  // Items are numbered start_pos, start_pos+1 and so on in list order, and each gets table
		  // number -1.
		  int i = start_pos;
		  foreach (IFilterItem filter in FieldFilters)
		  {
			del.SafeAppendDelimiter();
			filter.PrepareWhereCondition(i++, text, table, -1);
		  } // foreach
		}


		public void PrepareParameters(ITableD table, ArrayList parameters)
		{
		  // Each item gets its list position, as in PrepareWhereCondition: with items [sub A,
		  // plain B, sub C], B is added first with 1, then A with 0 and C with 2.
		  // присоединить параметры от FieldFilters не с подфильтрами
		  foreach (IFilterItem filter in FieldFilters)
		  {
			if (!typeof(ISubFilterItem).IsAssignableFrom(filter.GetType()))
			{
			  filter.PrepareParameters(FieldFilters.IndexOf(filter), parameters);
			}
		  }

		  // присоединить параметры от FieldFilters с подфильтрами
		  foreach (IFilterItem filter in FieldFilters)
		  {
			if (typeof(ISubFilterItem).IsAssignableFrom(filter.GetType()))
			{
			  filter.PrepareParameters(FieldFilters.IndexOf(filter), parameters);
			}
		  }
		} // PrepareParameters()


		public void PrepareParameters(ITableD table, Hashtable parameters)
		{
		  // Uses the same order and numbers as the ArrayList form.
		  // присоединить параметры от FieldFilters не с подфильтрами
		  foreach (IFilterItem filter in FieldFilters)
		  {
			if (!typeof(ISubFilterItem).IsAssignableFrom(filter.GetType()))
			{
			  filter.PrepareParameters(FieldFilters.IndexOf(filter), parameters);
			}
		  }

		  // присоединить параметры от FieldFilters с подфильтрами
		  foreach (IFilterItem filter in FieldFilters)
		  {
			if (typeof(ISubFilterItem).IsAssignableFrom(filter.GetType()))
			{
			  filter.PrepareParameters(FieldFilters.IndexOf(filter), parameters);
			}
		  }
		}


		/// <summary>
		/// An empty filter requires no tables, so it fits any table.
		/// </summary>
		public bool IsOkFor(ITableD table)
		{
		  Hashtable tn = GetTables();
		  foreach (string tableName in tn.Keys)
		  {
			if (!table.ContainTable(tableName))
			{
			  return false;
			}
		  }
		  return true;
		} // IsOkFor()


		public Hashtable GetTables()
		{
			Hashtable tn = new Hashtable();
			foreach (IFilterItem filter in FieldFilters)
			{
				filter.GetMandatoryTables(tn);
			} // foreach
			return tn;
		} // GetTables

		// ссылочное сравнение фильтров (не по содержимому)
		public static bool CompareFilters(CustomDBFilter filter1, CustomDBFilter filter2)
		{
			// Two null filters also compare as not equal.
			if (filter1 == null || filter2 == null)
			{
				return false;
			}
			// Filters are equal only when both hold the very same item list and spec tree objects.
			// A copy made by the copy constructor therefore never matches its source.
			return filter1.FieldFilters == filter2.FieldFilters && filter1.FieldSpecificators == filter2.FieldSpecificators;
		} // CompareFilters

		public bool IsCustomItemExist
		{
		  get
		  {
			// Every item must derive from CustomFilterItem, or the foreach cast throws. An item
			// counts here while its IsFilled is false.
			foreach (CustomFilterItem f in this.FieldFilters)
			{
			  if (!f.IsFilled)
			  {
				return true;
			  }
			}
			return false;
		  }
		}

		public int CustomItemCount
		{
		  get
		  {
			int count = 0;
			foreach (CustomFilterItem f in this.FieldFilters)
			{
			  if (!f.IsFilled)
			  {
				++count;
			  }
			}
			return count;
		  }
		}


		#region ISerializable Members


		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
		  info.AddValue("FieldFilters", FieldFilters);
		  info.AddValue("_FieldSpecificators", _FieldSpecificators);
		}

		protected CustomDBFilter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
		  FieldFilters = (ArrayList)info.GetValue("FieldFilters", typeof(ArrayList));
		  _FieldSpecificators = (FilterItemsSpecs)info.GetValue("_FieldSpecificators", typeof(FilterItemsSpecs));
		}

		#endregion

	}
}
