/*
 * A tree model for a menu bar, where each node holds a status, a localized name, a command, a view
 * element and an alt-mode key. Nodes other than the root are made only through Insert, which sets
 * their parent. Every insert, remove or clear raises Changed on that node and then on each
 * ancestor. Setting a command copies its LangText into Name and keeps Name updated while the
 * command stays assigned. The keyboard-focus methods move through the tree, using the type of each
 * node's view to decide whether to focus a button, search siblings, step into children or pass the
 * move to the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Langs;
using System.Windows.Input;
using Draverio.Common.Collection;
using Draverio.Common.UI;
using Draverio.Common;

namespace Draverio.Dialogs.Configs.MenuBars
{
    /// <summary>
    /// 用于MenuBar的Tree结构
    /// </summary>
    public class DemoMenuBarTree : IQList<DemoMenuBarTree>, INotifyPropertyChanged
    {
        // 变量

        private DemoMenuBarTree parent;
        /// <summary>
        /// Children returns this list itself. Items added through it get no parent and raise no
        /// Changed event, because only Insert sets both.
        /// </summary>
        private List<DemoMenuBarTree> children;

        /// <summary>
        /// The status decides which child status InsertG/AddG and InsertO/AddO give to new
        /// children.
        /// </summary>
        private Enum_DemoMenuBarTreeStatus e;
        private LangText name;
        private ICommand command;
        private Object view;
        private string altmodekey;


        // 构造

        public DemoMenuBarTree()
            : this(null, Enum_DemoMenuBarTreeStatus.Root)
        {
        }

        /// <summary>
        /// Private, so any node with a parent can only come from Insert, which passes this and the
        /// chosen status.
        /// </summary>
        private DemoMenuBarTree(DemoMenuBarTree _parent, Enum_DemoMenuBarTreeStatus _e)
        {
            this.parent = _parent;
            this.children = new List<DemoMenuBarTree>();
            this.e = _e;
            this.name = null;
            this.command = null;
            this.view = null;
            this.altmodekey = string.Empty;
        }


        // 属性

        public DemoMenuBarTree Parent
        {
            get
            {
                return this.parent;
            }
        }
        public IList<DemoMenuBarTree> Children
        {
            get
            {
                return this.children;
            }
        }

        public Enum_DemoMenuBarTreeStatus E
        {
            get
            {
                return this.e;
            }
            set
            {
                _SetE(value);
            }
        }
        public LangText Name
        {
            get
            {
                return this.name;
            }
            set
            {
                _SetName(value);
            }
        }
        public ICommand Command
        {
            get
            {
                return this.command;
            }
            set
            {
                _SetCommand(value);
            }
        }
        public Object View
        {
            get
            {
                return this.view;
            }
            set
            {
                _SetView(value);
            }
        }
        public string AltModeKey
        {
            get
            {
                return this.altmodekey;
            }
            set
            {
                _SetAltModeKey(value);
            }
        }

        public Int32 Count
        {
            get
            {
                return this.children.Count();
            }
        }

        /// <summary>
        /// An index out of range returns null instead of throwing.
        /// </summary>
        public DemoMenuBarTree this[Int32 id]
        {
            get
            {
                if (id < 0 || id >= this.Count)
                {
                    return null;
                }
                return this.children[id];
            }
        }


        // 函数

        protected void _SetE(Enum_DemoMenuBarTreeStatus value)
        {
            this.e = value;
            IvProp("E");
        }
        protected void _SetName(LangText value)
        {
            this.name = value;
            IvProp("Name");
        }
        /// <summary>
        /// The old command's wrapper is unsubscribed and Name is cleared before the new one is
        /// attached, so a replaced command stops renaming this node. If the new command has no
        /// MCommand wrapper, Name keeps its current value. PropertyChanged for Name fires before
        /// the one for Command.
        /// </summary>
        protected void _SetCommand(ICommand value)
        {
            IMCommand tampC = null;

            if (this.command != null)
            {
                if ((tampC = MCommand.Get(this.command)) != null)
                {
                    this.Name = null;
                    tampC.PropertyChanged -= OnIMCommandPropertyChanged;
                }
            }
            this.command = value;
            if (this.command != null)
            {
                if ((tampC = MCommand.Get(this.command)) != null)
                {
                    this.Name = tampC.LangText;
                    tampC.PropertyChanged += OnIMCommandPropertyChanged;
                }
            }
            IvProp("Command");
        }
        protected void _SetView(Object value)
        {
            this.view = value;
            IvProp("View");
        }
        protected void _SetAltModeKey(string value)
        {
            this.altmodekey = value;
            IvProp("AltModeKey");
        }

        /// <summary>
        /// Moves to the previous sibling through its KeyboardFocusMoveUp(0). On the first sibling,
        /// or on a node without a parent, nothing happens.
        /// </summary>
        public void TopLabelMoveLeft()
        {
            if (this.parent == null)
            {
                return;
            }

            int offset = this.parent.children.IndexOf(this);
            if (offset - 1 >= 0)
            {
                this.parent.children[offset - 1].KeyboardFocusMoveUp(0);
                return;
            }
        }
        public void TopLabelMoveRight()
        {
            if (this.parent == null)
            {
                return;
            }

            int offset = this.parent.children.IndexOf(this);
            if (offset + 1 < this.parent.children.Count())
            {
                this.parent.children[offset + 1].KeyboardFocusMoveUp(0);
                return;
            }
        }
        /// <summary>
        /// The offset is a row position carried across the move, so the target column can focus the
        /// row nearest the starting one. A small button passes its own index up as the offset. For
        /// example, a small button at index 2 calls parent.KeyboardFocusMoveLeft(2), the parent
        /// finds an enabled left sibling, and that sibling's KeyboardFocusSideRight(2) focuses the
        /// row nearest 2.
        /// </summary>
        public void KeyboardFocusMoveLeft(Int32 offset = 0)
        {
            if (this.parent == null)
            {
                return;
            }

            Int32 tampI01 = this.parent.children.IndexOf(this);
            if (this.view is DemoMenuBarSmallButton)
            {
                this.parent.KeyboardFocusMoveLeft(tampI01);
                return;
            }
            // A node whose view is a DemoMenuBar sits at the top of the climb, so the move wraps
            // round to its own rightmost enabled item.
            if (this.view is DemoMenuBar)
            {
                this.KeyboardFocusSideRight(offset);
                return;
            }

            for (Int32 i = tampI01 - 1; i >= 0; i--)
            {
                DemoMenuBarTree child = this.parent.children[i];
                if (child.ContainsEnabled())
                {
                    child.KeyboardFocusSideRight(offset);
                    return;
                }
            }

            // No enabled sibling lies to the left, so the parent tries from one level higher.
            this.parent.KeyboardFocusMoveLeft(offset);
        }
        public void KeyboardFocusMoveRight(Int32 offset = 0)
        {
            if (this.parent == null)
            {
                return;
            }

            Int32 tampI01 = this.parent.children.IndexOf(this);
            if (this.view is DemoMenuBarSmallButton)
            {
                this.parent.KeyboardFocusMoveRight(tampI01);
                return;
            }
            if (this.view is DemoMenuBar)
            {
                this.KeyboardFocusSideLeft(offset);
                return;
            }
            for (Int32 i = tampI01 + 1; i < this.parent.children.Count(); i++)
            {
                DemoMenuBarTree child = this.parent.children[i];
                if (child.ContainsEnabled())
                {
                    child.KeyboardFocusSideLeft(offset);
                    return;
                }
            }

            this.parent.KeyboardFocusMoveRight(offset);
        }
        /// <summary>
        /// A small button looks for the nearest enabled item above it in its own column. If it is
        /// first, or nothing above is enabled, the move passes to the parent. At a DemoMenuBar node
        /// focus goes to its Label.
        /// </summary>
        public void KeyboardFocusMoveUp(Int32 offset = 0)
        {
            if (this.parent == null)
            {
                return;
            }

            Int32 tampI01 = this.parent.children.IndexOf(this);
            if (this.view is DemoMenuBarSmallButton && tampI01 - 1 >= 0)
            {
                for (Int32 i = tampI01 - 1; i >= 0; i--)
                {
                    DemoMenuBarTree child = this.parent.children[i];
                    if (child.ContainsEnabled())
                    {
                        child.KeyboardFocusSideDown(offset);
                        return;
                    }
                }
            }
            if (this.view is DemoMenuBar)
            {
                Keyboard.Focus(((DemoMenuBar)this.view).Label);
                return;
            }

            this.parent.KeyboardFocusMoveUp(offset);
        }
        /// <summary>
        /// Unlike the other moves this never passes to the parent. Only a small button with an
        /// enabled item below it, or a DemoMenuBar node that enters its first enabled child,
        /// changes focus.
        /// </summary>
        public void KeyboardFocusMoveDown(Int32 offset = 0)
        {
            if (this.parent == null)
            {
                return;
            }

            Int32 tampI01 = this.parent.children.IndexOf(this);
            if (this.view is DemoMenuBarSmallButton && tampI01 + 1 < this.parent.children.Count())
            {
                for (Int32 i = tampI01 + 1; i < this.parent.children.Count(); i++)
                {
                    DemoMenuBarTree child = this.parent.children[i];
                    if (child.ContainsEnabled())
                    {
                        child.KeyboardFocusSideUp(offset);
                        return;
                    }
                }
            }

            if (this.view is DemoMenuBar)
            {
                this.children.FirstOrDefault((_child) => { return _child.ContainsEnabled(); })?.KeyboardFocusSideLeft(0);
                return;
            }
        }

        /// <summary>
        /// Goes down to a leaf on its left edge. In a vertical column the search starts at the row
        /// nearest the clamped offset and moves outward, checking above before below. For example,
        /// with 5 rows and offset 7, the offset becomes 4 and the order is row 4, then row 3, then
        /// row 2.
        /// </summary>
        public void KeyboardFocusSideLeft(Int32 offset)
        {
            if (this.view is DemoMenuBarButton || this.view is DemoMenuBarSmallButton)
            {
                Keyboard.Focus((IInputElement)this.view);
                return;
            }
            if (this.view is DemoMenuBarVertical)
            {
                if (this.children.Count() == 0)
                {
                    return;
                }
                offset = Math.Max(offset, 0);
                offset = Math.Min(offset, this.children.Count() - 1);
                for (Int32 i = 0; i < this.children.Count(); i++)
                {
                    if (offset - i >= 0)
                    {
                        DemoMenuBarTree child = this.children[offset - i];
                        if (child.ContainsEnabled())
                        {
                            child.KeyboardFocusSideLeft(0);
                            return;
                        }
                    }
                    if (offset + i < this.children.Count())
                    {
                        DemoMenuBarTree child = this.children[offset + i];
                        if (child.ContainsEnabled())
                        {
                            child.KeyboardFocusSideLeft(0);
                            return;
                        }
                    }
                }
                return;
            }
            // In other containers the offset is passed unchanged to the first enabled child.
            this.children.FirstOrDefault((_child) => { return _child.ContainsEnabled(); })?.KeyboardFocusSideLeft(offset);
        }
        /// <summary>
        /// The mirror of KeyboardFocusSideLeft, except that it ends on a container's last enabled
        /// child, the right edge.
        /// </summary>
        public void KeyboardFocusSideRight(Int32 offset)
        {
            if (this.view is DemoMenuBarButton || this.view is DemoMenuBarSmallButton)
            {
                Keyboard.Focus((IInputElement)this.view);
                return;
            }
            if (this.view is DemoMenuBarVertical)
            {
                if (this.children.Count() == 0)
                {
                    return;
                }
                offset = Math.Max(offset, 0);
                offset = Math.Min(offset, this.children.Count() - 1);
                for (Int32 i = 0; i < this.children.Count(); i++)
                {
                    if (offset - i >= 0)
                    {
                        DemoMenuBarTree child = this.children[offset - i];
                        if (child.ContainsEnabled())
                        {
                            child.KeyboardFocusSideRight(0);
                            return;
                        }
                    }
                    if (offset + i < this.children.Count())
                    {
                        DemoMenuBarTree child = this.children[offset + i];
                        if (child.ContainsEnabled())
                        {
                            child.KeyboardFocusSideRight(0);
                            return;
                        }
                    }
                }
                return;
            }
            this.children.LastOrDefault((_child) => { return _child.ContainsEnabled(); })?.KeyboardFocusSideRight(offset);
        }
        public void KeyboardFocusSideUp(Int32 offset)
        {
            if (this.view is DemoMenuBarButton || this.view is DemoMenuBarSmallButton)
            {
                Keyboard.Focus((IInputElement)this.view);
                return;
            }
            // Takes the first enabled child at every level, which lands on the top-left leaf.
            this.children.FirstOrDefault((_child) => { return _child.ContainsEnabled(); })?.KeyboardFocusSideUp(offset);
        }
        public void KeyboardFocusSideDown(Int32 offset)
        {
            if (this.view is DemoMenuBarButton || this.view is DemoMenuBarSmallButton)
            {
                Keyboard.Focus((IInputElement)this.view);
                return;
            }
            // In a vertical column the last enabled child is the bottom row. Other containers use
            // their first enabled child.
            if (this.view is DemoMenuBarVertical)
            {
                this.children.LastOrDefault((_child) => { return _child.ContainsEnabled(); })?.KeyboardFocusSideDown(offset);
                return;
            }
            this.children.FirstOrDefault((_child) => { return _child.ContainsEnabled(); })?.KeyboardFocusSideDown(offset);
        }
        /// <summary>
        /// A button leaf reports its own IsEnabled. Any other node is enabled if some descendant
        /// is, so the whole subtree is searched, and a non-button node without children returns
        /// false.
        /// </summary>
        public bool ContainsEnabled()
        {
            if (this.view is DemoMenuBarButton || this.view is DemoMenuBarSmallButton)
            {
                return ((FrameworkElement)this.view).IsEnabled;
            }
            return this.children.FirstOrDefault((_child) => { return _child.ContainsEnabled(); }) != null;
        }

        /// <summary>
        /// Gives the child status one level deeper: Root becomes Top, Top becomes Group, Group
        /// becomes Vertical, and any other status becomes ContextMenu.
        /// </summary>
        private Enum_DemoMenuBarTreeStatus E2G()
        {
            switch (this.e)
            {
                case Enum_DemoMenuBarTreeStatus.Root:
                    return Enum_DemoMenuBarTreeStatus.Top;
                case Enum_DemoMenuBarTreeStatus.Top:
                    return Enum_DemoMenuBarTreeStatus.Group;
                case Enum_DemoMenuBarTreeStatus.Group:
                    return Enum_DemoMenuBarTreeStatus.Vertical;
                default:
                    return Enum_DemoMenuBarTreeStatus.ContextMenu;
            }
        }
        /// <summary>
        /// Root, Group and Vertical give ContextMenu, and every other status, Top included, gives
        /// One.
        /// </summary>
        private Enum_DemoMenuBarTreeStatus E2O()
        {
            switch (this.e)
            {
                case Enum_DemoMenuBarTreeStatus.Root:
                case Enum_DemoMenuBarTreeStatus.Group:
                case Enum_DemoMenuBarTreeStatus.Vertical:
                    return Enum_DemoMenuBarTreeStatus.ContextMenu;
                default:
                    return Enum_DemoMenuBarTreeStatus.One;
            }
        }

        /// <summary>
        /// The index goes straight to List.Insert, which throws when it is below 0 or above Count.
        /// Changed is raised after the node is in the list.
        /// </summary>
        private DemoMenuBarTree Insert(Int32 index, Enum_DemoMenuBarTreeStatus _e)
        {
            DemoMenuBarTree node = new DemoMenuBarTree(this, _e);
            this.children.Insert(index, node);
            IvChanged(node, Enum_DemoMenuBarTreeChangeAction.Insert);
            return node;
        }

        public DemoMenuBarTree InsertG(Int32 index)
        {
            return Insert(index, E2G());
        }
        public DemoMenuBarTree InsertO(Int32 index)
        {
            return Insert(index, E2O());
        }
        public DemoMenuBarTree InsertS(Int32 index, Enum_DemoMenuBarTreeStatus status)
        {
            return Insert(index, status);
        }
        public DemoMenuBarTree AddG()
        {
            return Insert(this.Count, E2G());
        }
        public DemoMenuBarTree AddO()
        {
            return Insert(this.Count, E2O());
        }
        public DemoMenuBarTree AddS(Enum_DemoMenuBarTreeStatus status)
        {
            return Insert(this.Count, status);
        }
        /// <summary>
        /// An index out of range is ignored. Changed is raised before the removal, so handlers
        /// still find the node in the list.
        /// </summary>
        public void Remove(Int32 index)
        {
            if (index < 0 || index >= this.children.Count())
            {
                return;
            }

            DemoMenuBarTree node = this.children[index];
            IvChanged(node, Enum_DemoMenuBarTreeChangeAction.Remove);
            this.children.RemoveAt(index);
        }
        public void Remove(DemoMenuBarTree tree)
        {
            if (tree == null)
            {
                return;
            }
            // A node belonging to another parent is passed on to that parent. A node without a
            // parent is left alone. The removed node keeps its Parent reference.
            if (this != tree.Parent)
            {
                tree.Parent?.Remove(tree);
                return;
            }

            IvChanged(tree, Enum_DemoMenuBarTreeChangeAction.Remove);
            this.children.Remove(tree);
        }
        /// <summary>
        /// Reset is raised after the list is emptied and carries this node rather than the removed
        /// children.
        /// </summary>
        public void Clear()
        {
            this.children.Clear();
            IvChanged(this, Enum_DemoMenuBarTreeChangeAction.Reset);
        }

        // INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Because IvChanged climbs through every ancestor, a handler on the root sees changes
        /// anywhere in the tree.
        /// </summary>
        public event MenuBarTreeChangedEventHandler Changed;

        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Removing C from B under A raises B.Changed and then A.Changed, each with sender set to
        /// that node and args.Tree set to C.
        /// </summary>
        protected void IvChanged(DemoMenuBarTree tree, Enum_DemoMenuBarTreeChangeAction action)
        {
            Changed?.Invoke(this, new DemoMenuBarTreeChangedEventArgs(tree, action));
            this.parent?.IvChanged(tree, action);
        }


        // 事件处理


        private void OnIMCommandPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IMCommand tampC = null;

            // Only a change of LangText matters. The wrapper is looked up again from the current
            // command and its text is copied into Name.
            if (e.PropertyName.Equals("LangText"))
            {
                if (this.command != null)
                {
                    if ((tampC = MCommand.Get(this.command)) != null)
                    {
                        this.Name = tampC.LangText;
                    }
                }
            }
        }
    }



    // 事件类




    /// <summary>
    /// 配合MenuBarTree进行事件传播，用于获得变化后的树的信息
    /// </summary>
    public class DemoMenuBarTreeChangedEventArgs
    {
        // 变量

        private DemoMenuBarTree tree;
        private Enum_DemoMenuBarTreeChangeAction action;


        // 构造

        public DemoMenuBarTreeChangedEventArgs(DemoMenuBarTree _tree, Enum_DemoMenuBarTreeChangeAction _action)
        {
            // Tree is the node that was inserted or removed, or for Reset the node whose children
            // were cleared.
            this.tree = _tree;
            this.action = _action;
        }


        // 属性

        public DemoMenuBarTree Tree
        {
            get
            {
                return this.tree;
            }
        }
        public Enum_DemoMenuBarTreeChangeAction Action
        {
            get
            {
                return this.action;
            }
        }
    }
}
