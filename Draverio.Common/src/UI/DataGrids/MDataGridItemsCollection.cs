/*
 * Presents a grid's source list with an optional trailing row. When the parent's AutoNewline is
 * on, Count reports one extra item, and the index just past the wrapped list yields the shared
 * MDataGridNewline placeholder. Every other member forwards straight to the wrapped list, so
 * enumeration, IndexOf and Contains see only real items.
 */
namespace Draverio.Common.UI.DataGrids
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Windows;

	public class MDataGridItemsCollection : IList, IDisposable, INotifyCollectionChanged
	{
		private MDataGrid parent;
		private IList oldlist;
		public MDataGridItemsCollection(MDataGrid _parent, IList _oldlist)
		{
			this.parent = _parent;
			this.oldlist = _oldlist;
		}
		/// <summary>
		/// Only drops the references to the grid and to the list; the wrapped list itself is left
		/// unchanged.
		/// </summary>
		public void Dispose()
		{
			this.parent = null;
			this.oldlist = null;
		}
		public MDataGrid Parent { get { return this.parent; } }
		public IList OldList { get { return this.oldlist; } }

		public object this[int index]
		{
			get
			{
				// With 3 items and AutoNewline on, indexes 0 to 2 return items and index 3 returns
				// the placeholder. Any other index returns null instead of throwing.
				if (index >= 0 && index < oldlist.Count) { return oldlist[index]; }
				if (index == oldlist.Count && parent.AutoNewline){ return MDataGridNewline.Default; };
				return null;
			}
			set
			{
				// Writes outside the wrapped range, including to the placeholder slot, are ignored
				// without error.
				if (index >= 0 && index < oldlist.Count) { oldlist[index] = value; }
			}
		}
		public int Count { get { return oldlist.Count + (parent.AutoNewline ? 1 : 0); } }
		public bool IsFixedSize { get { return this.oldlist.IsFixedSize; } }
		public bool IsReadOnly { get { return this.oldlist.IsReadOnly; } }
		public bool IsSynchronized { get { return this.oldlist.IsSynchronized; } }
		public object SyncRoot { get { return this.oldlist.SyncRoot; } }
		public int Add(object value) { return oldlist.Add(value); }
		public void Clear() { oldlist.Clear(); }
		public bool Contains(object value) { return oldlist.Contains(value); }
		public void CopyTo(Array array, int index) { oldlist.CopyTo(array, index); }
		public IEnumerator GetEnumerator() { return oldlist.GetEnumerator(); }
		public int IndexOf(object value) { return oldlist.IndexOf(value); }
		public void Insert(int index, object value) { oldlist.Insert(index, value); }
		public void Remove(object value) { oldlist.Remove(value); }
		public void RemoveAt(int index) { oldlist.RemoveAt(index); }

		public event NotifyCollectionChangedEventHandler CollectionChanged;
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (this.CollectionChanged != null) { this.CollectionChanged(this, e); }
		}
	}
}
