/*
 * A node of a property tree that holds a data object, its type and name, its child items, the WPF
 * bindings for its value, name, item source and numeric limits, and the view that draws it. Each
 * node caches how many rows it takes when shown. A collapsed node always reports 1 row, and an
 * expanded node reports its cached count. Expanding or collapsing a node sends the change in rows
 * up through its expanded ancestors, then tells the root. Changing Items does not update the
 * cache, so InvalidateCount has to run afterwards.
 */
namespace Draverio.Common.UI.PropTrees
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class MPropTreeItem
    {
        private MPropTree root;
        private MPropTreeItem parent;
        private object data;
        private string name;
        private int id;
        private MPropType type;
        private List<MPropTreeItem> items;
        private System.Windows.Data.Binding binding;
        private System.Windows.Data.Binding namebinding;
        private System.Windows.Data.Binding itemssourcebinding;
        private double mininum, maxinum, step;
        private int nbase;
        private System.Windows.Data.Binding mininumbinding, maxinumbinding, stepbinding, nbasebinding;
        private MPropTreeItemView view;
        private bool isselected;
        private bool isexpanded;

        public MPropTreeItem(MPropTree _root, MPropTreeItem _parent, object _data, MPropType _type, string _name)
        {
            this.root = _root;
            this.parent = _parent;
            this.data = _data;
            this.type = _type;
            this.name = _name;
            this.items = new List<MPropTreeItem>();
        }

        public MPropTree Root => this.root;
        public MPropTreeItem Parent => this.parent;
        public object Data => data;
        public string Name => this.name;
        public int ID { get => this.id; set => this.id = value; }
        public MPropType Type => type;
        public IList<MPropTreeItem> Items => this.items;
        public System.Windows.Data.Binding Binding { get => this.binding; set => this.binding = value; }
        public System.Windows.Data.Binding NameBinding { get => this.namebinding; set => this.namebinding = value; }
        public System.Windows.Data.Binding ItemsSourceBinding { get => this.itemssourcebinding; set => this.itemssourcebinding = value; }
        public double Mininum { get => this.mininum; set => this.mininum = value; }
        public double Maxinum { get => this.maxinum; set => this.maxinum = value; }
        public double Step { get => this.step; set => this.step = value; }
        public int NBase { get => this.nbase; set => this.nbase = value; }
        public System.Windows.Data.Binding MininumBinding { get => this.mininumbinding; set => this.mininumbinding = value; }
        public System.Windows.Data.Binding MaxinumBinding { get => this.maxinumbinding; set => this.maxinumbinding = value; }
        public System.Windows.Data.Binding StepBinding { get => this.stepbinding; set => this.stepbinding = value; }
        public System.Windows.Data.Binding NBaseBinding { get => this.nbasebinding; set => this.nbasebinding = value; }
        public MPropTreeItemView View { get => this.view; set => this.view = value; }
        /// <summary>
        /// Only this assembly can set selection, and each change redraws the view's selection
        /// state.
        /// </summary>
        public bool IsSelected { get => this.isselected; internal set => this._SetIsSelected(value); }
        public bool IsExpanded { get => this.isexpanded; set => this._SetIsExpanded(value); }
        public int Count => this._GetCount();
        public int Level => this._GetLevel();

        protected void _SetIsSelected(bool value)
        {
            isselected = value;
            view?.UpdateSelect();
        }

        protected void _SetIsExpanded(bool value)
        {
            // Returning on an unchanged value keeps the same row change from being sent to the
            // ancestors twice.
            if (this.isexpanded == value) { return; }

            // Example: a node with a cached count of 4 (itself plus 3 visible rows below) reads c1
            // = 1 while collapsed and c2 = 4 once expanded, so its parent receives +3; collapsing
            // it again sends -3.
            int c1 = this.Count;
            this.isexpanded = value;
            int c2 = this.Count;
            if(c1 != c2)
                parent?.IvCountChanged(c2 - c1);
            // The root is told even when the count stays the same, which happens when a node with
            // no children changes state.
            this.root?.IvChanged();
        }

        protected int _GetCount()
        {
            // The cached count is kept while collapsed, so expanding the node again restores it
            // without a recount.
            if (!this.isexpanded) { return 1; }
            return this.count;
        }

        protected int _GetLevel()
        {
            // Counts ancestors up the parent chain: a node with no parent is level 0, and its
            // children are level 1.
            int level = 0;
            var temp = this.parent;
            while (temp != null)
            {
                level++;
                temp = temp.parent;
            }
            return level;
        }


        internal void IvCountChanged(int delta)
        {
            // A collapsed ancestor keeps the delta in its cached count but passes it no further,
            // because it reports 1 anyway.
            this.count += delta;
            if (this.isexpanded)
                this.parent?.IvCountChanged(delta);
        }

        public void AllocateID()
        {
            // Each child's ID becomes its position in Items (0 to n-1), so this must run again
            // after children are added, removed or reordered.
            for(int i = 0; i < this.items.Count(); i++)
            {
                this.items[i].ID = i;
            }
        }

        /// <summary>
        /// A child's Count reads its own cached value, so a subtree has to be rebuilt from the
        /// leaves up for this total to be correct.
        /// </summary>
        public void InvalidateCount()
        {
            // Adds up the children's visible counts plus the item's own row, so an empty item
            // gets 1.
            this.count = 1 + this.items.Sum((_item) => _item.Count);
        }
        /// <summary>
        /// Starts at 0, so an expanded node reports 0 rows until InvalidateCount or an
        /// IvCountChanged call sets it.
        /// </summary>
        int count;
    }
}
