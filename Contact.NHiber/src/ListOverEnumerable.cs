/*
 * Gives IList access over any IEnumerable without copying it. Each indexed read, IndexOf, Count
 * and CopyTo enumerates the source again from the start, so each costs time in proportion to the
 * number of items. Mutating members do nothing.
 */
using System;
using System.Collections;

namespace Contact.NHiber
{
	internal class ListOverEnumerable : IList
	{
		internal IEnumerable _e;
		public ListOverEnumerable(IEnumerable e)
		{
			_e=e;
		}
		public bool IsFixedSize { get { return false; } }
		public bool IsReadOnly  { get { return true;  } }
		public IEnumerator GetEnumerator() { return _e.GetEnumerator(); }
		/// <summary>
		/// Walks the sequence until the position equals index. A negative index or one past the end
		/// finds no match and throws ArgumentOutOfRangeException.
		/// </summary>
		public object this[int index]
		{
			get 
			{ 
				{
					int i=0;
					foreach(object o in this)
					{
						if (i==index) return o;
						i++;
					}
				}
				throw new ArgumentOutOfRangeException();
			}
			set { }
		}
		public int IndexOf(object v)
		{
			{
				int i=0;
				foreach (object o in this)
				{
					if (Equals(o,v)) return i;
					i++;
				}
			}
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
				int count=0;
				foreach(object o in this) 
					count++;
				return count;
			}
		}
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return this ; } }
		/// <summary>
		/// Writes items into consecutive slots starting at index; the target array must have room
		/// for every item.
		/// </summary>
		public void CopyTo(Array array,int index)
		{
			int arraycounter = index;
			foreach(object o in this)
			{
				array.SetValue (o,arraycounter);
				arraycounter++;
			}
		}
	}
}
