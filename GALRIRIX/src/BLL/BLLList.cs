/*
 * A data-bindable list that records removals as deltas so they can be committed or rolled back. In
 * immediate mode, Remove takes the item out at once and remembers its index; RollbackEvents puts
 * such items back, and CommitEvents just forgets them. In deferred mode, Remove only records the
 * item; CommitEvents takes the recorded items out, and RollbackEvents discards the records.
 * BaseWrapper items link themselves to the list when added and remove themselves through
 * NotifyDelete.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using GALRIRIX.Common;
using GALRIRIX.Common.DataMap;

namespace GALRIRIX.BLL
{
	/// <summary>
	/// Summary description for BLLList.
	/// </summary>
	[Serializable]
	public class BLLList : ArrayList, IBindingList, IList, ITypedList
	{
		/// <summary>
		/// One recorded removal: the item itself and the position it had, or -1 when the removal is
		/// deferred.
		/// </summary>
		private struct DeltaDelete
		{
			public int _index;
			public object _item;
			public DeltaDelete(int _index, object _item)
			{
				this._index = _index;
				this._item = _item;
			}
		}

		private Type  _containedType = typeof(object);
		private bool  _DeleteOnCommit = false;
		private ArrayList _deltas = new ArrayList();

		public BLLList(Type containedType, bool DeleteOnCommit) 
		{
			_containedType = containedType;
			_DeleteOnCommit = DeleteOnCommit;
		}

		public void DoDeleteOnCommit( bool DeleteOnCommit ) {
			_DeleteOnCommit = DeleteOnCommit;
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return String.Empty;
		}

		/// <summary>
		/// Bound controls take their columns from the contained type's properties, so the columns
		/// appear even when the list is empty.
		/// </summary>
		public PropertyDescriptorCollection GetItemProperties(
			PropertyDescriptor[] listAccessors)
		{
			return TypeDescriptor.GetProperties(_containedType);
		}

		public event ListChangedEventHandler ListChanged;

		bool IBindingList.AllowEdit
		{
			get { return true; }
		}

		bool IBindingList.AllowNew
		{
			get { return false; }
		}

		bool IBindingList.AllowRemove
		{
			get { return true; }
		}

		bool IBindingList.SupportsChangeNotification
		{
			get { return true; }
		}

		bool IBindingList.SupportsSearching
		{
			get { return false; }
		}

		bool IBindingList.SupportsSorting
		{
			get { return false; }
		}

		bool IBindingList.IsSorted
		{
			get { throw new NotSupportedException(); }
		}

		ListSortDirection IBindingList.SortDirection
		{
			get { throw new NotSupportedException(); }
		}

		PropertyDescriptor IBindingList.SortProperty
		{
			get { throw new NotSupportedException(); }
		}

		object IBindingList.AddNew()
		{
			throw new NotSupportedException();
		}

		void IBindingList.AddIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException();
		}

		void IBindingList.ApplySort(PropertyDescriptor property, 
			ListSortDirection direction)
		{
			throw new NotSupportedException();
		}

		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException();
		}

		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{
			throw new NotSupportedException();
		}

		void IBindingList.RemoveSort()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// This method hides ArrayList.Remove rather than overriding it, so a call through a
		/// variable typed as ArrayList goes to the base method and skips the delta bookkeeping.
		/// </summary>
		public void Remove(object o) {
			if (_DeleteOnCommit) {
				_deltas.Add(new DeltaDelete(-1, o));
			} else {
				int index = this.IndexOf(o);
				if (index < 0)
					return;
				_deltas.Add(new DeltaDelete(index, o));
				base.RemoveAt(index);
				if (ListChanged != null) {
					ListChanged(this, new ListChangedEventArgs(
						ListChangedType.ItemDeleted, index));
				}
			}
		}

		public void CommitEvents() {
			if (_DeleteOnCommit) {
				// Each item's index is looked up at commit time, because earlier removals in this
				// loop shift the positions of later items.
				for (int i = 0; i < _deltas.Count; i++) {
					DeltaDelete dd = (DeltaDelete) _deltas[i];
					int index = this.IndexOf(dd._item);
					// удаленный дважды или отсутствующий в списке элемент пропускается
					if (index < 0)
						continue;
					base.RemoveAt(index);
					if (this.ListChanged != null) {
						ListChanged(this, new ListChangedEventArgs(
							ListChangedType.ItemDeleted, index));
					}
				}
			}
			_deltas.Clear();
		}

		public void RollbackEvents() {
			if (! _DeleteOnCommit) {
				// Reinserting newest first restores the original positions. Example: after
				// removing A at 0 and then C at 1 from [A, B, C], inserting C at 1 gives [B, C],
				// and inserting A at 0 gives [A, B, C].
				for (int i = _deltas.Count-1; i >= 0; i--) {
					DeltaDelete dd = (DeltaDelete) _deltas[i];
					this.Insert(dd._index, dd._item);
					if (this.ListChanged != null) {
						ListChanged(this, new ListChangedEventArgs(
							ListChangedType.ItemAdded, dd._index));
					}
				}
			}
			_deltas.Clear();
		}

		/// <summary>
		/// Items must be BaseWrapper instances: anything else gives null from the as cast, and link
		/// then throws. Linking happens before the add so the item can later remove itself. Bound
		/// controls are told of the new item through ListChanged.
		/// </summary>
		public void Add(object o) {
			BaseWrapper bl = o as BaseWrapper;
			bl.link(this);
			int index = base.Add(o);
			if (this.ListChanged != null) {
				ListChanged(this, new ListChangedEventArgs(
					ListChangedType.ItemAdded, index));
			}
		}

		// IList.Add (привязка данных) добавляет через Add этого класса, а не ArrayList.Add
		int IList.Add(object o) {
			Add(o);
			return this.Count - 1;
		}
	}

	/// <summary>
	/// Summary description for BaseWrapper.
	/// </summary>
	[Serializable]
	public class BaseWrapper {
		private BLLList _collection;
		public void link(BLLList collection) {
			this._collection = collection;
		}

		#region INotifiedDeletion Members

		/// <summary>
		/// When the transaction also implements ITransactionForCollectionLists, the owning list is
		/// registered with it before the removal is recorded. An item that was never added to a
		/// list does nothing.
		/// </summary>
		public void NotifyDelete(GALRIRIX.BLL.Interface.ITransaction it) {
				if (this._collection != null) {
					if (typeof(ITransactionForCollectionLists).IsAssignableFrom(it.GetType()))
					{
						ITransactionForCollectionLists citem = (ITransactionForCollectionLists) it;
						citem.RegisterList(_collection);
					}
					this._collection.Remove (this);
				}
		}

		public void NotifyDelete() {
			if (this._collection != null) {
				this._collection.Remove (this);
			}
		}

		#endregion
	}
}
