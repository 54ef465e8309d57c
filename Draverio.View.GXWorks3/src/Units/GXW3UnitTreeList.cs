/*
 * Presents a two-level set of categories and their formats as one flat, read-only IList, in which
 * each category is a row followed by its formats' rows only while that category's IsExpanded is
 * true. Count, the indexer, CopyTo, GetEnumerator and IndexOf all walk the categories in order to
 * work out this layout on every call, so nothing is cached and an expand or collapse takes effect
 * at once. The collection-changed handler keeps a PropertyChanged subscription on the categories
 * added, and any such change raises ExpandChanged so a view can re-read the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Draverio.View.GXWorks3.Units
{
    public class GXW3UnitTreeList : IList
    {
        /// <summary>
        /// Categories are added or removed through Items, and the ObservableCollection routes each
        /// change to OnCollectionChanged, which attaches or detaches the per-category handler.
        /// </summary>
        private ObservableCollection<GXW3UnitCategory> items;
        
        public GXW3UnitTreeList()
        {
            items = new ObservableCollection<GXW3UnitCategory>();
            items.CollectionChanged += OnCollectionChanged;
        }

        public void Dispose()
        {
            // Handlers are detached by hand before Clear because Clear raises Reset, which carries
            // no OldItems, so the cleared categories could not be found afterwards.
            foreach (GXW3UnitCategory item in items) item.PropertyChanged -= OnItemPropertyChanged;
            items.CollectionChanged -= OnCollectionChanged;
            items.Clear();
        }

        public IList<GXW3UnitCategory> Items
        {
            get { return items; }
        }

        public event EventHandler ExpandChanged;

        private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // Reset supplies no item lists, so every category still held is subscribed.
                foreach (GXW3UnitCategory item in items) item.PropertyChanged += OnItemPropertyChanged;
            }
            else
            {
                // A Replace supplies both lists, so the old category is released and the new one
                // attached.
                if (e.OldItems != null) foreach (GXW3UnitCategory item in e.OldItems) item.PropertyChanged -= OnItemPropertyChanged;
                if (e.NewItems != null) foreach (GXW3UnitCategory item in e.NewItems) item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Fires for any property of any category, not only IsExpanded.
            ExpandChanged?.Invoke(this, new EventArgs());
        }

        public object this[int index]
        {
            get
            {
                // Example: A expanded with 2 formats, B collapsed. The rows are A, A0, A1, B. For
                // index 3, A reduces it to 2, A's formats take it to 0, and B is returned.
                // Out-of-range indexes give null rather than an exception.
                if (index < 0) return null;
                foreach (GXW3UnitCategory item in items)
                {
                    if (index == 0) return item;
                    --index;
                    if (item.IsExpanded)
                    {
                        if (index < item.Items.Count) return item.Items[index];
                        else index -= item.Items.Count;
                    }
                }
                return null;
            }
            set
            {
            }
        }

        public int Count
        {
            // Each category counts 1 plus its formats when expanded; in the example above this is
            // (1+2)+(1+0)=4.
            get { return items.Sum(_item => (_item.IsExpanded ? _item.Items.Count : 0) + 1); }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public int Add(object value)
        {
            return -1;
        }

        public void Clear()
        {
        }

        public bool Contains(object value)
        {
            if (value is GXW3UnitCategory) return items.Contains((GXW3UnitCategory)value);
            // Formats are found in collapsed categories too, even though those formats are not
            // rows here.
            if (value is GXW3UnitFormat) return items.FirstOrDefault(_item => _item.Items.Contains((GXW3UnitFormat)value)) != null;
            return false;
        }

        /// <summary>
        /// Copies formats of expanded categories only, matching Count; copying stops silently
        /// at the array end.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            foreach (GXW3UnitCategory item in items)
            {
                if (index >= array.Length) return;
                array.SetValue(item, index++);
                if (!item.IsExpanded) continue;
                foreach (GXW3UnitFormat f in item.Items)
                {
                    if (index >= array.Length) return;
                    array.SetValue(f, index++);
                }
            }
        }

        /// <summary>
        /// Yields formats of expanded categories only, so enumeration agrees with the indexer.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (GXW3UnitCategory item in items)
            {
                yield return item;
                if (!item.IsExpanded) continue;
                foreach (GXW3UnitFormat f in item.Items)
                    yield return f;
            }
        }

        public int IndexOf(object value)
        {
            // Count and the indexer each walk the categories again on every pass, so the search
            // grows with the square of the row count; the comparison is by reference.
            for (int i = 0; i < Count; ++i)
                if (this[i] == value) return i;
            return -1;
        }

        public void Insert(int index, object value)
        {
        }

        public void Remove(object value)
        {
        }

        public void RemoveAt(int index)
        {
        }
    }
}
