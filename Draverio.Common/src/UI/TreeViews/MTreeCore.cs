/*
 * A tree node that holds one IMTreeCoreData item, an ordered list of child nodes and display state
 * (expanded, selected, dragging, dropping, checked, ordered) for an MTreeView. Each node keeps a
 * cached count of itself plus every descendant reachable through expanded nodes. Insert, RemoveAt
 * and Clear adjust that count and pass the change up to ancestors, reset the children's IDs to
 * their list indexes, raise ChildrenChanging/ChildrenChanged, then refresh the root's scanner.
 * Dotted header paths locate nodes, optionally creating missing ones. Property setters raise
 * PropertyChanging and PropertyChanged around each change and push it to the attached item view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Draverio.Common.Collection;

namespace Draverio.Common.UI.TreeViews
{
    /// <summary>
    /// The tree core
    /// </summary>
    public class MTreeCore: IQList<MTreeCore>, INotifyPropertyChanging, INotifyPropertyChanged, IComparable<MTreeCore>
    {
        /// <summary>
        /// Prefixes the path with a bracketed tag carrying the current App.IM.AppID; GetOldPath
        /// splits such a string back apart.
        /// </summary>
        public static string GetAppPath(string path)
        {
            return string.Format("[SS2:{0}]{1}", App.IM.AppID, path);
        }
        /// <summary>
        /// Returns null for empty or untagged input. Otherwise the digits between the first ':' and
        /// the first ']' go to appid, which stays 0 if they don't parse, and the text after ']' is
        /// returned, e.g. "[SS2:7]a.b" yields appid 7 and "a.b".
        /// </summary>
        public static string GetOldPath(string path, out int appid)
        {
            appid = 0;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (!path.StartsWith("[SS2:"))
            {
                return null;
            }
            var idi = path.IndexOf(']');
            var idi2 = path.IndexOf(':');
            if (idi < 0 || idi2 < 0)
            {
                return null;
            }
            int.TryParse(path.SafeSubE(idi2 + 1, idi - 1), out appid);
            return path.SafeSub(idi + 1); ;
        }
        /// <summary>
        /// Creates a node with no parent, used as the top of a tree.
        /// </summary>
        public MTreeCore(MTreeView _root) : this(_root, null)
        {

        }
        protected MTreeCore(MTreeView _root, MTreeCore _parent)
        {
            this.root = _root;
            this.scanner = null;
            this.data = null;
            this.parent = _parent;
            this.id = 0;
            this.children = new List<MTreeCore>();
            // A new node starts expanded with no children, so its count is 1 (just itself).
            this.count = 1;
            this.isexpand = true;
            this.isselected = false;
            this.isdragging = false;
            this.isdropping = false;
            this.view = null;
        }
        /// <summary>
        /// Nodes built for a scanner have no root, so _SetData never registers their data in a root
        /// dictionary and _UpdateScanner does nothing for them.
        /// </summary>
        protected MTreeCore(MTreeScanner _scanner, MTreeCore _parent)
        {
            this.root = null;
            this.scanner = _scanner;
            this.data = null;
            this.parent = _parent;
            this.id = 0;
            this.children = new List<MTreeCore>();
            this.count = 1;
            this.isexpand = true;
            this.isselected = false;
            this.isdragging = false;
            this.isdropping = false;
            this.view = null;
        }

        /// <summary>
        /// Release the node
        /// </summary>
        public void Dispose()
        {
            // Assigning through Data runs _SetData, so the old data is unlinked from this node or
            // removed from the root's dictionary before the references are dropped. Children are
            // detached from the list but not disposed.
            Data = null;
            if (children != null)
            {
                children.Clear();
            }
            
            root = null;
            parent = null;
            children = null;
            view = null;
        }

        protected MTreeView root;
        /// <summary>
        /// Get tree's root
        /// </summary>
        public MTreeView Root { get { return root; } }

        protected MTreeScanner scanner;
        public MTreeScanner Scanner { get { return scanner; } }

        protected IMTreeCoreData data;

        /// <summary>
        /// Get or set the data
        /// </summary>
        public IMTreeCoreData Data
        {
            get { return data; }

            set { _SetData(value); }
        }

        protected MTreeCore parent;
        /// <summary>
        /// Get or set my parent tree
        /// </summary>
        public MTreeCore Parent
        {
            get { return parent; }

            set { _SetParent(value); }
        }

        protected List<MTreeCore> children;
        /// <summary>
        /// Get the children tree list
        /// </summary>
        public IList<MTreeCore> Children { get { return children; } }

        /// <summary>
        /// Get my ID (index in my parent)
        /// </summary>
        protected int id;
        public int ID { get { return id; } }

        protected int count;

        /// <summary>
        /// Count all children and myself
        /// </summary>
        public int Count { get { return isexpand ? count : 1; } }

        public string Path { get { return _GetPath(); } }

        protected bool isexpand;

        /// <summary>
        /// Get or set whether we show our children nodes
        /// </summary>
        public bool IsExpand { get { return isexpand; } set { _SetIsExpand(value); } }

        protected bool isselected;
        public bool IsSelected { get { return isselected; } internal set { _SetIsSelected(value); } }

        protected bool isdragging;
        public bool IsDragging { get { return isdragging; } internal set { _SetIsDragging(value); } }

        protected bool isdropping;
        public bool IsDropping { get { return isdropping; } internal set { _SetIsDropping(value); } }

        protected bool ischecked;
        /// <summary>
        /// Flag something with ... Attention please
        /// </summary>
        public bool IsChecked { get { return ischecked; } set { _SetIsChecked(value); } }

        protected bool isordered;
        /// <summary>
        /// Whether to order the sub nodes by the data  - yes, it will influence the index (ID)
        /// It will automatically reorder the node its data has been changed (its parent must be ordered)
        /// </summary>
        public bool IsOrdered { get { return isordered; } set { _SetIsOrdered(value); } }

        protected MTreeItemView view;

        /// <summary>
        /// Get the related view if there has any - use right
        /// </summary>
        public MTreeItemView View { get { return view; } internal set { view = value; } }

        #region IQList

        /// <summary>
        /// Number of direct children, unlike the public Count, which counts visible rows.
        /// </summary>
        int IQList<MTreeCore>.Count { get { return children?.Count() ?? 0; } }
        public MTreeCore this[int id]
        {
            get
            {
                // Out-of-range indexes give null instead of throwing.
                return children != null && id >= 0 && id < children.Count() ? children[id] : null;
            }
        }
        #endregion

        /// <summary>
        /// Get sub tree by path <para></para>
        /// Path format (at most once): "XXX.XXX.XXX" (the sub path separate by '.') <para></para>
        /// Example: "a.b.c", "xyz", "PqRs123.Tu009.ABcDXYZ", "...." <para></para>
        /// Header "" can not be accessed, because it means the whole, while "a..b" means the children whose header is "" 
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public MTreeCore this[string path] { get { return _TryFromPath(path, 0); } }

        public MTreeCore GetFromPath(string path, Func<string, IMTreeCoreData> datacreator, bool _isorder)
        {
            // Returns null when no creator is given, since missing segments could not be built.
            return datacreator == null ? null : _GetFromPath(path, 0, datacreator, _isorder);
        }

        #region Path

        /// <summary>
        /// Get sub tree by path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected MTreeCore _TryFromPath(string path, int start)
        {
            // An empty path, or a start past the last segment (as after a trailing '.'), resolves
            // to this node itself.
            if (string.IsNullOrEmpty(path))
            {
                return this;
            }
            if (start >= path.Length)
            {
                return this;
            }
            // The segment runs from start to the next '.' or the end. For "a.b": start 0 gives
            // "a", the recursion starts at 2 and gives "b", and the next call starts at 4, past
            // the end, and returns that node.
            var i = path.IndexOf('.', start);
            if (i < 0)
            {
                i = path.Length;
            }
            var pathitem = path.SafeSubE(start, i - 1);
            // The first child whose header text equals the segment exactly is chosen; if none
            // matches at any level, the whole lookup yields null.
            var child = children.FirstOrDefault(_child => _child.Data.Header?.ToString()?.Equals(pathitem) == true);
            return child?._TryFromPath(path, i + 1);
        }

        /// <summary>
        /// Get sub tree by path, and create nodes if any sub node is missing
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        protected MTreeCore _GetFromPath(string path, int start, Func<string, IMTreeCoreData> datacreator, bool _isorder)
        {
            if (string.IsNullOrEmpty(path))
            {
                return this;
            }
            if (start >= path.Length)
            {
                return this;
            }
            var i = path.IndexOf('.', start);
            if (i < 0)
            {
                i = path.Length;
            }
            var pathitem = path.SafeSubE(start, i - 1);
            var child = children.FirstOrDefault(_child => _child.Data.Header?.ToString()?.Equals(pathitem) == true);
            if (child == null)
            {
                // A missing segment is created from the creator's data for that segment text, and
                // Add places it in sorted position if this node is ordered.
                child = Add(datacreator(pathitem));
            }
            if (_isorder)
            {
                // Every node along the path is marked ordered, including existing ones; a node
                // that was unordered sorts its children at that moment.
                child.IsOrdered = true;
            }
            return child._GetFromPath(path, i + 1, datacreator, _isorder);
        }

        #endregion

        public int CompareTo(MTreeCore that)
        {
            // A null Data ranks below any non-null Data and two nulls are equal; otherwise the
            // data's own comparison decides. children.Sort relies on this.
            return (Data == null && that?.Data == null) ? 0 : that?.Data == null ? 1 : Data == null ? -1 : Data.CompareTo(that.Data);
        }

        #region Prop Setter

        protected void _SetParent(MTreeCore value)
        {
            IvProp0("Parent");
            parent = value;
            IvProp1("Parent");
        }

        protected void _SetData(IMTreeCoreData value)
        {
            // If the parent is ordered and new data is given, the node is taken out of the parent
            // first and re-added at the end through Add, so it lands at the position its new data
            // sorts to and its ID changes.
            var orderedparent = Parent?.IsOrdered ?? false ? Parent : null;
            if (orderedparent != null && value != null) { orderedparent?.RemoveAt(ID); }
            IvProp0("Data");
            // Old data is unlinked, either by clearing its View or by removing it from the root's
            // data-to-node dictionary. The new data is linked the same way, which is how
            // Remove(IMTreeCoreData) later finds this node.
            if (data is IMTreeCoreDataWithView)
            {
                ((IMTreeCoreDataWithView)data).View = null;
            }
            else if (data != null)
            {
                root?.Dict?.Remove(data);
            }
            data = value;
            if (data is IMTreeCoreDataWithView)
            {
                ((IMTreeCoreDataWithView)data).View = this;
            }
            else if (data != null)
            {
                root?.Dict?.Add(data, this);
            }
            if (orderedparent != null && value != null) { orderedparent?.Add(this); }
            IvProp1("Data");
        }

        protected void _SetIsExpand(bool value)
        {
            if (isexpand == value) { return; }
            IvProp0("IsExpand");
            // The visible count before and after is compared. A collapsed node with count 5 goes
            // from 1 to 5, so +4 is pushed to ancestors; its own count field is unchanged.
            var as0 = Count;
            isexpand = value;
            var as1 = Count;
            _RaiseCount(as1 - as0);
            _UpdateScanner();
            view?.UpdateExpand();
            IvProp1("IsExpand");
        }

        protected void _SetIsSelected(bool value)
        {
            // There is no equality check, so the events and view update happen even when the value
            // is the same.
            IvProp0("IsSelected");
            isselected = value;
            view?.UpdateSelect();
            IvProp1("IsSelected");
        }

        protected void _SetIsDragging(bool value)
        {
            IvProp0("IsDragging");
            isdragging = value;
            IvProp1("IsDragging");
        }

        protected void _SetIsDropping(bool value)
        {
            IvProp0("IsDropping");
            isdropping = value;
            view?.UpdateDropping();
            IvProp1("IsDropping");
        }

        protected void _SetIsChecked(bool value)
        {
            // The early return ends the recursion: a child that clears its parent is already false
            // when the parent pushes false back down.
            if (ischecked == value) { return; }
            IvProp0("IsChecked");
            ischecked = value;
            foreach (var child in children)
            {
                child.IsChecked = ischecked;
            }
            // Checking cascades down to every descendant; unchecking also clears the parent, and
            // so on up the chain.
            if (!ischecked && parent != null) { parent.IsChecked = false; }
            view?.UpdateChecked();
            IvProp1("IsChecked");
        }

        protected void _SetIsOrdered(bool value)
        {
            if (isordered == value) { return; }
            IvProp0("IsOrdered");
            isordered = value;
            // Switching ordering on sorts the current children immediately; switching it off keeps
            // their present order.
            if (isordered) { Sort(); }
            IvProp1("IsOrdered");
        }

        #endregion
        #region Utility

        protected string _GetPath()
        {
            var roots = new List<MTreeCore>();
            var path = new StringBuilder();
            // Collects the chain from this node up to the top, then joins headers from the top
            // down with '.'. Nodes with no data or header are skipped, so a header-less top node
            // with children "a" then "b" gives "a.b".
            for (var node = this; (node != null); node = node.parent) { roots.Add(node); }
            for (var i = roots.Count() - 1; i >= 0; i--)
            {
                if (roots[i].Data?.Header != null)
                {
                    if (path.Length > 0) { path.Append("."); }
                    path.Append(roots[i].Data.Header.ToString());
                }
            }
            return path.ToString();
        }

        protected void _ChangeCount(int delta)
        {
            // The node's own count always changes, but ancestors are only told when this node is
            // expanded, because a collapsed node shows 1 whatever its size.
            count += delta;
            if (IsExpand)
            {
                _RaiseCount(delta);
            }
        }

        protected void _RaiseCount(int delta)
        {
            // Each ancestor's count takes the delta. The walk stops after the first collapsed
            // ancestor, since its visible Count stays 1 and nodes above it are unaffected.
            for (var node = parent; node != null; node = node.parent)
            {
                node.count += delta;
                if (!node.IsExpand) { break; }
            }
        }

        protected void _UpdateScanner()
        {
            // Skipped when there is no root or the root is frozen.
            if (root?.IsFreeze == false)
            {
                root.Scanner.Update();
            }
        }

        /// <summary>
        /// Only entries from start onward are renumbered; entries before an insertion or removal
        /// point keep their index.
        /// </summary>
        protected void _ResetIDs(int start = 0)
        {
            for (var i = start; i < children.Count(); i++)
            {
                children[i].id = i;
            }
        }
        #endregion

        #region Tree

        public MTreeCore Insert(int id, IMTreeCoreData _data)
        {
            // Data is set before the parent, so _SetData sees no ordered parent and does not try
            // to reposition the new node.
            var node = new MTreeCore(root, null);
            node.Data = _data; node.Parent = this;
            Insert(id, node);
            return node;
        }
        /// <summary>
        /// id must be between 0 and the child count, or List.Insert throws.
        /// </summary>
        public void Insert(int id, MTreeCore _tree)
        {
            ChildrenChanging?.Invoke(this, new EventArgs());
            children.Insert(id, _tree);
            _tree.Parent = this;
            _ResetIDs(id);
            // The parent grows by the inserted subtree's visible count, which is 1 if that subtree
            // is collapsed.
            _ChangeCount(_tree.Count);
            ChildrenChanged?.Invoke(this, new EventArgs());
            _UpdateScanner();
        }

        public MTreeCore Add(IMTreeCoreData _data)
        {
            // When ordered, the new node goes before the first child it compares less than or
            // equal to, so it precedes equal items. With children 1, 3, 5, adding 3 inserts at
            // index 1.
            if (isordered)
            {
                for (var i = 0; i < children.Count(); i++)
                {
                    var data = children[i].Data;
                    if (_data.CompareTo(data) <= 0)
                    {
                        return Insert(i, _data);
                    }
                }
            }
            return Insert(children.Count(), _data);
        }
        public void Add(MTreeCore _tree)
        {
            // This overload scans from the end and inserts after the last child the node compares
            // greater than or equal to, so it follows equal items. With 1, 3, 5 and a node of 3,
            // it lands at index 2; with no such child, it goes first. A node without data is
            // appended.
            if (isordered && _tree.Data != null)
            {
                for (var i = children.Count() - 1; i >= 0; i--)
                {
                    var data = children[i].Data;
                    if (_tree.Data.CompareTo(data) >= 0)
                    {
                        Insert(i + 1, _tree);
                        return;
                    }
                }
                Insert(0, _tree);
                return;
            }
            Insert(children.Count(), _tree);
        }

        public bool Remove(IMTreeCoreData _data)
        {
            MTreeCore node = null;
            // The node is found through the root's data lookup; the result is false if the data is
            // unknown or the node has no parent.
            if ((node = root[_data]) == null) { return false; }
            return node.Parent?.RemoveAt(node.ID) ?? false;
        }
        public bool Remove(MTreeCore _tree)
        {
            return _tree.Parent?.RemoveAt(_tree.ID) ?? false;
        }
        public bool RemoveAt(int id)
        {
            // Out-of-range indexes return false and change nothing.
            if (id < 0 || id >= children.Count()) { return false; }
            var child = children[id];
            // Only the removed child's own selection is checked here; Clear also checks deeper
            // descendants.
            if (child.IsSelected)
            {
                root.SelectedItem = null;
            }
            ChildrenChanging?.Invoke(this, new EventArgs());
            children.RemoveAt(id);
            child.Parent = null;
            _ResetIDs(id);
            // The parent shrinks by the removed subtree's visible count.
            _ChangeCount(-child.Count);
            ChildrenChanged?.Invoke(this, new EventArgs());
            _UpdateScanner();
            return true;
        }

        public void Sort()
        {
            ChildrenChanging?.Invoke(this, new EventArgs());
            // The order comes from CompareTo. List.Sort is not stable, so equal items may swap
            // places, and IDs are renumbered from 0 afterwards.
            children.Sort();
            _ResetIDs(0);
            ChildrenChanged?.Invoke(this, new EventArgs());
            _UpdateScanner();
        }

        public void Clear()
        {
            // Works on copies, since the live list is emptied below.
            var childrenref = children.ToList();
            var countbak = count;
            ChildrenChanging?.Invoke(this, new EventArgs());
            var childrentrees = childrenref.ToList();
            // The list grows while it is read, so the loop covers every descendant level by level.
            for (var i = 0; i < childrentrees.Count(); i++)
            {
                childrentrees.AddRange(childrentrees[i].Children);
            }
            // If any node being dropped is selected, the root's selection is cleared first.
            if (childrentrees.FirstOrDefault(_t => _t.IsSelected) != null)
            {
                root.SelectedItem = null;
            }
            children.Clear();
            foreach (var child in childrenref)
            {
                // Only direct children lose their parent link; deeper nodes keep their structure
                // under them.
                child.Parent = null;
            }
            if (countbak > 1)
            {
                // Resets the count to 1, e.g. a count of 7 gives a delta of -6.
                _ChangeCount(1 - countbak);
            }
            ChildrenChanged?.Invoke(this, new EventArgs());
            _UpdateScanner();
        }

        /// <summary>
        /// Check is a decendant of the tree
        /// </summary>
        /// <param name="that">the possible descendant</param>
        /// <returns></returns>
        public bool IsAncestorOf(MTreeCore that)
        {
            // Walks up from that; a node counts as its own ancestor.
            while (that != null && that != this)
            {
                that = that.Parent;
            }
            return that == this;
        }

        /// <summary>
        /// Check if is a child of the tree
        /// </summary>
        /// <param name="that"></param>
        /// <returns></returns>
        public bool IsChildOf(MTreeCore that)
        { return that?.IsAncestorOf(this) ?? false; }

        /// <summary>
        /// Get index (treat all decedants as a one-dimensional list)
        /// </summary>
        /// <returns></returns>
        public int GetListIndex()
        {
            var rs = 0;
            // At each level, the visible counts of earlier siblings plus 1 for the parent's row
            // are added. With a top node whose children are A (Count 3) and B, B's index is 3 + 1
            // = 4. One is taken off when the top row is not shown.
            for (var node = this; node.Parent != null; node = node.Parent)
            {
                for (var i = 0; i < node.ID; i++)
                {
                    rs += node.Parent[i].Count;
                }
                rs += 1;
            }
            if (Root.IsRootIgnore){ rs--; }
            return rs;
        }

        /// <summary>
        /// Get the previous item before this node
        /// </summary>
        /// <returns></returns>
        public MTreeCore GetPrevious()
        {
            // The first child's previous row is its parent; otherwise it is the deepest last
            // visible descendant of the previous sibling.
            if (parent == null) { return null; }
            if (id == 0) { return parent; }
            var node = parent.Children[id - 1];
            while (node.IsExpand && node.Children.Count() > 0)
            {
                node = node.Children.LastOrDefault();
            }
            return node;
        }

        /// <summary>
        /// Get the node after this one
        /// </summary>
        /// <returns></returns>
        public MTreeCore GetNext()
        {
            // An expanded node with children goes to its first child. Otherwise the walk climbs
            // until some ancestor has a next sibling, returning null past the last row.
            if (IsExpand && Children.Count() > 0)
            {
                return Children.FirstOrDefault();
            }
            var node = this;
            while (node.Parent != null && node.ID + 1 >= node.Parent.Children.Count)
            {
                node = node.Parent;
            }
            if (node.Parent == null)
            {
                return null;
            }
            return node.Parent.Children[node.ID + 1];
        }

        #endregion

        /// <summary>
        /// Recurses into every descendant, collapsed or not.
        /// </summary>
        public void UpdateViewDown()
        {
            View?.Update();
            foreach (var child in children)
            {
                child.UpdateViewDown();
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler ChildrenChanging;
        public event EventHandler ChildrenChanged;

        protected void IvProp0(string name) { PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name)); }
        protected void IvProp1(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
        /// <summary>
        /// Re-raises both events for the named property on this node and all descendants without
        /// changing any value.
        /// </summary>
        internal void IvPropDown(string name)
        {
            IvProp0(name);
            IvProp1(name);
            foreach (var subtree in children)
            {
                subtree.IvPropDown(name);
            }
        }
    }
}
