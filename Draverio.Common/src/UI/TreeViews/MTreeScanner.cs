/*
 * Supplies tree nodes to a virtualized single-column stack, with one row for each visible node.
 * GetItem turns a row number into a node by walking the tree, using each node's Count as the
 * number of rows its subtree takes, its ID as its place among siblings, and Parent and Children to
 * move. The node and row where the last walk stopped are kept in core and index, and the next walk
 * starts from there. Reset and Update rewind that position to the root, and Update also raises
 * Changed so the stack can refresh.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI.TreeViews
{
    using VirStacks;

    public class MTreeScanner
        :IMVirStackItemProvider, IDisposable
    {
        private MTreeView parent;
        private MTreeCore root;
        private MTreeCore core;
        /// <summary>
        /// Row number of core, with the root's own row counted as 0.
        /// </summary>
        private int index;
        private bool isrootignore;

        public MTreeScanner(MTreeView _parent, MTreeCore _root)
        {
            this.parent = _parent;
            this.root = _root;
            this.core = root;
            this.index = 0;
            this.isrootignore = false;
        }

        public void Dispose()
        {
            this.parent = null;
            this.root = null;
            this.core = null;
            this.index = -1;
        }

        public bool IsRootIgnore
        {
            get
            {
                return isrootignore;
            }
            set
            {
                this.isrootignore = value;
            }
        }

        public int YCount
        {
            get
            {
                // A hidden root gives up its own row, so a root with Count 5 yields 4 rows; with
                // no root one row is reported.
                return ((this.root != null) ? this.root.Count : 1)
                    - ((this.isrootignore == true) ? 1 : 0);
            }
        }

        public int XCount
        {
            get
            {
                return 1;
            }
        }

        public bool IsItemWidthUniform
        {
            get
            {
                return false;
            }
        }

        public bool IsItemHeightUniform
        {
            get
            {
                return true;
            }
        }

        public double ItemWidth
        {
            get
            {
                return MTreeView.IconWidth*4;
            }
        }

        public double ItemHeight
        {
            get
            {
                return this.parent.ItemHeight;
            }
        }

        public object GetItem(int x, int y)
        {
            if(y < 0 || YCount <= y)
            {
                return null;
            }

            if (isrootignore == true)
            {
                // Turns the visible row into a tree row, because row 0 (the root) is not shown.
                y++;
            }

            int count = 0;
            int limit = root == null ? 0 : root.Count * 2 + 2;
            // The walk starts from the row where the last call stopped, so nearby lookups take few
            // steps. The cap, sized from the visible row count, stops the walk only when the
            // counts are inconsistent.
            while(core != null && index != y && ++count <= limit)
            {
                // coreがroot
                if(core.Parent == null)
                {
                    // The root sits on row 0, so its first child is on row 1.
                    core = core[0];
                    ++index;
                }
                // yが前にいる
                else if(index > y)
                {
                    // Steps back over earlier siblings; after each step index is that sibling's
                    // first row, since its whole subtree lies before the old node.
                    while (0 < core.ID && index > y)
                    {
                        core = core.Parent.Children[core.ID - 1];
                        index -= core.Count;
                    }

                    // The first child is reached and the target is still above it, so the target
                    // is the parent, one row up.
                    if (core.ID == 0 && index > y)
                    {
                        core = core.Parent;
                        --index;
                    }
                }
                // yが後ろにいる
                else if(index + core.Count > y)
                {
                    // y falls inside this subtree but not on core itself, so the walk goes down to
                    // the first child on the next row.
                    core = core.Children.FirstOrDefault();
                    ++index;
                }
                else if(core.ID + 1 < core.Parent.Children.Count())
                {
                    // Skips the whole subtree. For example, with root Count 5, child A Count 3 on
                    // row 1 and B on row 4, GetItem(4) goes from root to A (index 1); 1 + 3 is not
                    // above 4, so index becomes 4 on B.
                    index += core.Count;
                    core = core.Parent[core.ID + 1];
                }
                else
                {
                    // Past the last child, core's start row plus its Count ends the parent's
                    // subtree, and subtracting the parent's Count from that end gives the parent's
                    // start row.
                    index -= core.Parent.Count - core.Count;
                    core = core.Parent;
                }
            }

            return core;
        }

        public UIElement CreateView()
        {
            return new MTreeItemView();
        }

        public void DisposeView(UIElement ue)
        {
        }

        public void NotifyView(UIElement ue, int x, int y)
        {
        }

        public event MVirStackEventHandler Changed;

        public void Reset()
        {
            this.core = this.root;
            this.index = 0;
        }

        public void Update()
        {
            Reset();
            if (Changed != null)
            {
                Changed(this, new MVirStackEventArgs());
            }
        }

        internal void InitialUpdate()
        {
            if(this.root == null)
            {
                return;
            }
            if(this.root.IsExpand == false)
            {
                return;
            }
            // Collapses and then expands the root with an Update after each, so Changed fires
            // twice, first for the collapsed tree and then for the expanded one.
            this.root.IsExpand = false;
            Update();
            this.root.IsExpand = true;
            Update();
        }
    }
}
