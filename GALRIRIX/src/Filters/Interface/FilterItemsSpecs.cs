/*
 * Stores filter field specs as a tree of categories, each over one table. Every level keeps three
 * singly linked lists: its own specs, sub-filters into related tables, and named child categories,
 * each walked by the enumerators here. Fill flattens the tree into a picker list. It lists the
 * current level with its children, then each ancestor's own specs, with every sub-filter nested
 * under its level with a wrapper chain and a slash-separated id prefix.
 */
using System;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Common;
using System.Collections;

namespace GALRIRIX.Filters.Interface
{
  /// <summary>
  /// Walks a spec chain through _next. A null current means the walk has not started, so Reset
  /// leaves the enumerator in the same state as a new one.
  /// </summary>
  public class FilterItemSpecEnumerator : IEnumerator
  {
	private FilterItemSpec _first, _current;

	public FilterItemSpecEnumerator(FilterItemSpec _first)
	{
	  this._first = _first;
	  _current = null;
	}
	#region IEnumerator Members

	public object Current
	{
	  get { return _current; }
	}

	public void Reset()
	{
	  _current = null;
	}

	public bool MoveNext()
	{
	  _current = _current == null ? _first : _current._next;
	  return _current != null;
	}

	#endregion
  }

  /// <summary>
  /// Does the same walk over sibling child categories, following _next_child.
  /// </summary>
  public class FilterItemsSpecsChildEnumerator : IEnumerator
  {
	   private FilterItemsSpecs _first, _current;

	public FilterItemsSpecsChildEnumerator(FilterItemsSpecs _first)
	{
	 this._first = _first;
	 _current = null;
	}

	#region IEnumerator Members

	public object Current
	{
	 get { return _current;}
	}

	public void Reset()
	{
	 _current = null;
	}

	public bool MoveNext()
	{
	 _current = _current == null ? _first : _current._next_child;
	 return _current != null;
	}

	#endregion
  }

  public class FilterItemsSpecsChildEnumerable : IEnumerable
  {
	FilterItemsSpecs _first;

	public FilterItemsSpecsChildEnumerable(FilterItemsSpecs _first)
	{
	  this._first = _first;
	}
	#region IEnumerable Members

	public IEnumerator GetEnumerator()
	{
	  return new FilterItemsSpecsChildEnumerator(_first);
	}

	#endregion
  }

  public class SubFilterEnumerator : IEnumerator
  {
    private SubFilter _first, _current;

    public SubFilterEnumerator(SubFilter _first)
    {
      this._first = _first;
      _current = null;
    }
    #region IEnumerator Members

    public object Current
    {
      get { return _current; }
    }

    public void Reset()
    {
      _current = null;
    }

    public bool MoveNext()
    {
      // The _next value is cast to SubFilter, so this chain must hold only sub-filters.
      _current = _current == null ? _first : (SubFilter)_current._next;
      return _current != null;
    }

    #endregion
  }

  public class SubFilterEnumerable : IEnumerable
  {
    SubFilter _first;

    public SubFilterEnumerable(SubFilter _first)
    {
      this._first = _first;
    }
    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      return new SubFilterEnumerator(_first);
    }

    #endregion
  }

  // собственно, -- предопределенная метка для дерева
  public class NodeTag
  {
	/// <summary>
	/// The spec behind the node. Category and sub-filter header nodes get no tag at all.
	/// </summary>
	public FilterItemSpec ItemSpec;
	public IWrapper wrapper;
	/// <summary>
	/// A path id made of sub-filter names, each followed by a slash, then the spec title, for
	/// example "Orders/Date".
	/// </summary>
	public string id="";

	public NodeTag(FilterItemSpec ItemSpec, IWrapper wrapper, string id)
	{
	  this.ItemSpec     = ItemSpec;
	  this.wrapper      = wrapper;
	  this.id           = id;
	}

  }

  [Serializable]
  public class FilterItemsSpecs : System.Collections.IEnumerable
  {
	private ITableD _Table;
	private FilterItemsSpecs _parent;
	private FilterItemSpec _first;
	private FilterItemSpec _last;
	private SubFilter _first_subfilter;
	private SubFilter _last_subfilter;
	private string _SubClassName;
	private FilterItemsSpecs _first_subclass_filter;
	internal FilterItemsSpecs _next_child;

	public ITableD Table
	{
	  get
	  {
		return _Table;
	  }
	}

	/// <summary>
	/// Looks only at this level's own specs. A level that has only sub-filters or child categories
	/// still counts as empty.
	/// </summary>
	public bool Empty()
	{
	  return _first == null;
	}

	private void add_to_parent(FilterItemsSpecs _parent)
	{
	  this._parent = _parent;
	  // The new child is first pushed to the head of the parent's list, then swapped past each
	  // leading sibling whose SubClassName compares greater. With siblings C, A and a new B, the
	  // list B, C, A becomes C, B, A, so it stays in descending order.
	  _next_child = _parent._first_subclass_filter;
	  _parent._first_subclass_filter = this;
		// упорядочить порядок раода фильтров по алфавиту
	  FilterItemsSpecs current = _next_child;
	  if (current != null && current.SubClassName.CompareTo(this.SubClassName) > 0)
	  {
		_next_child = current._next_child;
		_parent._first_subclass_filter = current;
		current._next_child = this;
		FilterItemsSpecs prev = current;
		current = _next_child;
		while (current != null && current.SubClassName.CompareTo(this.SubClassName) > 0)
		{
				_next_child = current._next_child;
			prev._next_child = current;
			current._next_child = this;
			prev = current;
			current = _next_child;
		}
	  }
	}

	public FilterItemsSpecs(ITableD _Table)
	{
	  this._Table = _Table;
	}

	public FilterItemsSpecs(ITableD _Table, FilterItemsSpecs _parent, string _SubClassName)
	{
	  this._Table = _Table;
	  this._SubClassName = _SubClassName;
	  add_to_parent(_parent);
	}

    public FilterItemsSpecs(ITableD _Table, FilterItemsSpecs _parent)
    {
      this._SubClassName = "";
      this._Table = _Table;
      add_to_parent(_parent);
    }

	public string SubClassName
	{
	 get
	 {
	  return _SubClassName;
	 }
	}

	/// <summary>
	/// Appends at the tail in constant time. _first is set only for the first spec, and the new
	/// spec's link is cleared so that it ends the chain.
	/// </summary>
	public void Add(FilterItemSpec spec)
	{
	  if (_first == null)
	  {
		_first = spec;
	  }
	  spec._next = null;
	  if (_last != null)
	  {
		_last._next = spec;
	  }
	  _last = spec;
	}

	/// <summary>
	/// Does the same tail append for the separate sub-filter chain.
	/// </summary>
	public void AddSubFilter(SubFilter spec)
	{
	  if (_first_subfilter == null)
	  {
		_first_subfilter = spec;
	  }
	  spec._next = null;
	  if (_last_subfilter != null)
	  {
		_last_subfilter._next = spec;
	  }
	  _last_subfilter = spec;
	}

	public FilterItemsSpecs Parent
	{
	  get
	  {
		return _parent;
	  }
	}

	public FilterItemsSpecsChildEnumerable SubClassSpecifiers
	{
	 get
	 {
	  // Each call returns a new enumerable over the current child list, so children added later
	  // are included.
	  return new FilterItemsSpecsChildEnumerable(_first_subclass_filter);
	 }
	}

    public SubFilterEnumerable SubFilters
    {
      get
      {
        return new SubFilterEnumerable(_first_subfilter);
      }
    }

	#region Члены IEnumerable

	public IEnumerator GetEnumerator()
	{
	  return new FilterItemSpecEnumerator(_first);
	}

	#endregion

	public void Fill(IFilterSpecificatorList list	)
	{
		// The current level is listed with its child categories. Ancestors add only their own
		// specs and sub-filters, all at indent 0 with no wrapper.
		FilterItemsSpecs level = this;
		 AddNodes(list, 0, level, null, true, "");
		level = level.Parent;
		while (level != null)
		{
		 AddNodes(list, 0, level, null, false, "");
		 level = level.Parent;
		}
	}

	private void AddNodes(IFilterSpecificatorList list, int tab, FilterItemsSpecs specs, IWrapper wrapper, bool with_childs, string id_prefix)
	{
	  // Each tab unit is four spaces. Nesting adds 2 units, so each level is indented 8 more
	  // spaces.
	  string dtab = new string(' ', tab*4);

	  foreach (FilterItemSpec item in specs)
	  {
		list.AddSpecNode(dtab+item.Title, new NodeTag(item, wrapper, id_prefix.Length == 0 ? item.Title : id_prefix + item.Title));
	  }
	  if (with_childs)
	  {
		foreach (FilterItemsSpecs st in specs.SubClassSpecifiers)
		{
		  // Category headers carry a null tag and are not indented.
		  list.AddSpecNode(st.SubClassName, null);
		  AddNodes(list, tab+2, st, wrapper, with_childs, id_prefix);
		}
	  }


	  // Sub-filters are expanded even when with_childs is false, so ancestors' sub-filters also
	  // appear.
	  foreach (SubFilter sub_filter in specs.SubFilters)
	  {
		int tabR = tab;
		if (sub_filter.SubfilterName.Length != 0)
		{
		  list.AddSpecNode(dtab + sub_filter.SubfilterName, null);
		  tabR += 2;
		}
		// The sub-filter is composed with the wrapper from the level above, so each nesting level
		// extends the chain.
		IWrapper w = WrapperComposition.SafeCreate(sub_filter, wrapper);

		// An unnamed sub-filter still adds a slash: an empty name with no prefix gives "/", so its
		// spec "Date" gets the id "/Date".
		string id_prefixR = id_prefix.Length == 0 ? sub_filter.SubfilterName + "/" : id_prefix + sub_filter.SubfilterName + "/";

		AddNodes(list, tabR, sub_filter.Filters, w, with_childs, id_prefixR);

		// The sub-filter's own level is listed with its children first. Its ancestors' specs then
		// follow with the same wrapper and prefix, in the same way as Fill.
		FilterItemsSpecs filter = sub_filter.Filters.Parent;
		while (filter != null)
		{
		  AddNodes(list, tabR, filter, w, false, id_prefixR);
		  filter = filter.Parent;
		}
	  }
	}

	#region ISerializable Members

	public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
	  info.AddValue("_Table", _Table);
	  info.AddValue("_parent", _parent);
	  info.AddValue("_first", _first);
	  info.AddValue("_last", _last);
	  info.AddValue("_first_subfilter", _first_subfilter);
	  info.AddValue("_last_subfilter", _last_subfilter);
	  info.AddValue("_SubClassName", _SubClassName);
	  info.AddValue("_first_subclass_filter", _first_subclass_filter);
	  info.AddValue("_next_child", _next_child);
	}

	protected FilterItemsSpecs(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
	  _Table = (ITableD)info.GetValue("_Table", typeof(ITableD));
	  _parent = (FilterItemsSpecs)info.GetValue("_parent", typeof(FilterItemsSpecs));
	  _first = (FilterItemSpec)info.GetValue("_first", typeof(FilterItemSpec));
	  _last = (FilterItemSpec)info.GetValue("_last", typeof(FilterItemSpec));
	  _first_subfilter = (SubFilter)info.GetValue("_first_subfilter", typeof(SubFilter));
	  _last_subfilter = (SubFilter)info.GetValue("_last_subfilter", typeof(SubFilter));
	  _SubClassName = info.GetString("_SubClassName");
	  _first_subclass_filter = (FilterItemsSpecs)info.GetValue("_first_subclass_filter", typeof(FilterItemsSpecs));
	  _next_child = (FilterItemsSpecs)info.GetValue("_next_child", typeof(FilterItemsSpecs));
	}

	#endregion
  }
}
