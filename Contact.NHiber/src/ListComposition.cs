/*
 * Presents two lists as one read-only list, with the elements of the first list ahead of those of
 * the second. Reads pass through to the underlying lists, so later changes in them show up here.
 * Mutating members and CopyTo do nothing.
 */
using System;
using System.Collections;

namespace Contact.NHiber
{
	internal class ListComposition : IList
	{
		protected IList _l1;
		protected IList _l2;

		public ListComposition(IList l1, IList l2)
		{
			_l1 = l1;
			_l2 = l2;
		}

		#region IList Members

		public bool IsFixedSize { get { return true; } }
		public bool IsReadOnly { get { return true; } }


		public IEnumerator GetEnumerator()
		{
			return new EnumeratorComposition(_l1.GetEnumerator(),_l2.GetEnumerator());
		}

		/// <summary>
		/// With a first list of 3 items, index 4 maps to _l2[1]. An index of at least the combined
		/// count throws.
		/// </summary>
		public object this[int index]
		{
			get
			{
				int l1c = _l1.Count; 
				if (index<l1c) return _l1[index];
 
				int l2c = _l2.Count; 
				if (index >= l1c + l2c) throw new ArgumentOutOfRangeException();

				return _l2[index - l1c];
			}
			set { }
		}

		public int IndexOf(object v)
		{
			int i = _l1.IndexOf(v);
			if (i!=-1) return i;
			i = _l2.IndexOf(v);
			// This offsets the position found in the second list by the first list's count.
			if (i!=-1) return _l1.Count+_l2.IndexOf(v);
			return -1;
		}

		public bool Contains(object v) { return IndexOf(v)!=-1; }
 		public int Add(object v) { return -1; }
		public void Clear() { }
		public void Insert(int index,object value) { }
		public void Remove(object v) { }
		public void RemoveAt(int index) { }

		public int Count
		{
			get
			{
				return _l1.Count + _l2.Count;
			}
		}

		public bool IsSynchronized	{get { return false; }}
		public object SyncRoot 		{get { return null; }}
		public void CopyTo(Array array,int index)
		{
		}

		#endregion
	}
}
