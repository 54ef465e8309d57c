/*
 * Presents the rows an MTreeScanner produces from an MTreeCore as a read-only, non-generic IList,
 * so a DataGrid can use the tree as its items source. Indexing and enumeration read column 0 of
 * the scanner, and Count is its YCount. Every scanner change is reported as a collection Reset.
 * Mutating members are accepted but do nothing, and Contains and IndexOf report no match.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Draverio.Common.UI.DataGrids
{
    using Draverio.Common.UI.TreeViews;
    using Draverio.Common.UI.VirStacks;

    /// <summary>
    /// 用于内部利用DataGrid实现树控件时LayoutRoot使用的IList实现
    /// </summary>
    public class MDataGridTreeSupport : System.Collections.IList, INotifyCollectionChanged
    {
        private MTreeCore core;
        private MTreeScanner scanner;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_core">关联的树状数据的核心</param>
        public MDataGridTreeSupport(MTreeCore _core)
        {
            this.core = _core;
            // The scanner's Changed event is this list's only source of CollectionChanged
            // notifications.
            this.scanner = new MTreeScanner(null, this.Core);
            this.scanner.Changed += this.OnScannerChanged;
        }

        /// <summary>
        /// 关联的树状数据的核心
        /// </summary>
        public MTreeCore Core
        {
            get { return this.core; }
        }

        /// <summary>
        /// 树状数据扫描器
        /// </summary>
        public MTreeScanner Scanner
        {
            get { return this.scanner; }
        }

        object System.Collections.IList.this[int index]
        {
            get { return this.scanner.GetItem(0, index); }
            // Writes through the indexer are ignored, matching IsReadOnly being true.
            set { }
        }

        int System.Collections.ICollection.Count
        {
            get { return this.scanner.YCount; }
        }

        bool IList.IsFixedSize
        {
            // IsFixedSize false with IsReadOnly true means the count can change, but not through
            // this list's own members.
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return false; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return null; }
        }

        int System.Collections.IList.Add(object value)
        {
            return -1;
        }

        void System.Collections.IList.Clear()
        {
        }

        bool System.Collections.IList.Contains(object value)
        {
            return false;
        }

        void System.Collections.ICollection.CopyTo(System.Array array, int index)
        {
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Enumeration re-reads YCount each step and asks the scanner for each index, so it
            // reflects the scanner's current state.
            for (var mi = 0; mi < this.scanner.YCount; mi++)
                yield return this.scanner.GetItem(0, mi);
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return -1;
        }

        void System.Collections.IList.Insert(int index, object value)
        {
        }

        void System.Collections.IList.Remove(object value)
        {
        }

        void System.Collections.IList.RemoveAt(int index)
        {
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void OnScannerChanged(object sender, MVirStackEventArgs e)
        {
            // Every scanner change becomes a Reset, making the grid rebuild its rows from Count
            // and the indexer.
            if (this.CollectionChanged != null)
                this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
