/*
 * Models a menu bar as a tree of nodes; each node holds a status E, a display Name, a Command, the
 * View element shown for it and an AltModeKey string, and each setter raises PropertyChanged.
 * Children are created only by the Insert and Add methods, which set the parent and either derive
 * the child's status from the parent's via E2G or E2O or take it explicitly. Every insert, remove
 * and clear raises Changed on the node and then on each ancestor. The KeyboardFocus methods use
 * each node's View type to move keyboard focus: Move methods climb to find a neighbouring enabled
 * subtree, and Side methods descend into one to pick an enabled button.
 */
using Draverio.Common.Collection;
using Draverio.Common.Langs;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Draverio.View.Mains.MenuBars
{
    /// <summary>
    /// 菜单栏的树形控件
    ///     - Root
    ///         - 顶栏
    ///         - 右键菜单
    ///         - 左侧栏
    ///             - 分组
    ///         - 右侧栏
    ///             - 竖行
    /// </summary>
    public class MenuBarTree : IQList<MenuBarTree>, INotifyPropertyChanged
    {
        // ============================================================
        // Fields
        // ============================================================

        /// <summary>
        /// 父节点
        /// </summary>
        private MenuBarTree parent;
        /// <summary>
        /// 子节点
        /// </summary>
        private List<MenuBarTree> children;
        /// <summary>
        /// 样式
        /// </summary>
        private Enum_MenuBarTreeStatus e;
        /// <summary>
        /// 命令名称
        /// </summary>
        private LangText name;
        /// <summary>
        /// 命令
        /// </summary>
        private ICommand command;
        /// <summary>
        /// 对应的视图
        /// </summary>
        private Object view;
        /// <summary>
        /// 快捷键
        /// </summary>
        private string altmodekey;

        // ============================================================
        // Constructors
        // ============================================================

        public MenuBarTree() : this(null, Enum_MenuBarTreeStatus.Root) { }

        /// <summary>
        /// Only Insert calls this, so a child's parent is fixed when it is created; the public
        /// constructor makes a parentless Root node. Name, Command and View start null, and
        /// AltModeKey starts empty.
        /// </summary>
        private MenuBarTree(MenuBarTree _parent, Enum_MenuBarTreeStatus _e)
        {
            this.parent = _parent;
            this.children = new List<MenuBarTree>();
            this.e = _e;
            this.name = null;
            this.command = null;
            this.view = null;
            this.altmodekey = string.Empty;
        }

        // ============================================================
        // Readonly properties
        // ============================================================

        public MenuBarTree Parent { get { return parent; } }

        /// <summary>
        /// Returns the live list, not a copy. Adding or removing through it skips Insert and
        /// Remove, so no Changed event is raised and an added node keeps whatever parent it was
        /// built with.
        /// </summary>
        public IList<MenuBarTree> Children { get { return children; } }
        #region IMCommand属性

        // ============================================================
        //  IMCommand属性
        // ============================================================

        /// <summary>
        /// 样式
        /// </summary>
        public Enum_MenuBarTreeStatus E
        {
            get { return e; }
            set { _SetE(value); }
        }

        /// <summary>
        /// 命令名称
        /// </summary>
        public LangText Name
        {
            get { return name; }
            set { _SetName(value); }
        }

        /// <summary>
        /// 命令
        /// </summary>
        public ICommand Command
        {
            get { return command; }
            set { _SetCommand(value); }
        }

        /// <summary>
        /// 对应的视图
        /// </summary>
        public Object View
        {
            get { return view; }
            set { _SetView(value); }
        }

        /// <summary>
        /// 快捷键
        /// </summary>
        public string AltModeKey
        {
            get { return altmodekey; }
            set { _SetAltModeKey(value); }
        }

        #endregion
        #region IMCommand方法
        // ============================================================
        // IMCommand方法
        // ============================================================

        /// <summary>
        /// 样式
        /// </summary>
        /// <param name="value"></param>
        protected void _SetE(Enum_MenuBarTreeStatus value)
        {
            this.e = value;
            IvProp("E");
        }

        /// <summary>
        /// 命令名称
        /// </summary>
        /// <param name="value"></param>
        protected void _SetName(LangText value)
        {
            this.name = value;
            IvProp("Name");
        }

        /// <summary>
        /// 命令
        /// </summary>
        /// <param name="value"></param>
        protected void _SetCommand(ICommand value)
        {
            // First detach from the old command's IMCommand and clear Name, so a replaced command
            // no longer pushes its LangText here. If the new command has no IMCommand, Name then
            // stays null, or keeps its previous value when the old command had none either.
            IMCommand mc = null;
            if (command != null)
            {
                mc = MCommand.Get(command);
                if (mc != null)
                {
                    this.Name = null;
                    mc.PropertyChanged -= OnIMCommandPropertyChanged;
                }
            }
            this.command = value;
            if (command != null)
            {
                // Name is filled from the new IMCommand's LangText and kept current by
                // OnIMCommandPropertyChanged. The Name notification is raised before the Command
                // one.
                mc = MCommand.Get(command);
                if (mc != null)
                {
                    this.Name = mc.LangText;
                    mc.PropertyChanged += OnIMCommandPropertyChanged;
                }
            }
            IvProp("Command");
        }
        // ====================

        /// <summary>
        /// 视图
        /// </summary>
        /// <param name="value"></param>
        protected void _SetView(object value)
        {
            this.view = value;
            IvProp("View");
        }

        // ====================

        /// <summary>
        /// 快捷键
        /// </summary>
        /// <param name="value"></param>
        protected void _SetAltModeKey(string value)
        {
            this.altmodekey = value;
            IvProp("AltModeKey");
        }
        
        #endregion
        #region 索引器

        // ============================================================
        // 索引器
        // ============================================================

        public int Count { get { return children.Count(); } }

        /// <summary>
        /// Out-of-range ids return null instead of throwing: with three children, this[-1] and
        /// this[3] are both null.
        /// </summary>
        public MenuBarTree this[int id]
        {
            get
            {
                if (id < 0 || id >= this.Count)
                    return null;
                return children[id];
            }
        }

        #endregion

        // ============================================================
        // 方法：获取（View）
        // ============================================================

        public void TopLabelMoveLeft()
        {
            // Nothing happens on the root or on a first child, since index-1 is then -1. Otherwise
            // the previous sibling gets KeyboardFocusMoveUp(0), which focuses its Label when its
            // View is a MenuBar.
            if (parent == null)
            {
                return;
            }
            int index = parent.children.IndexOf(this);
            if (index - 1 >= 0)
            {
                parent.children[index - 1].KeyboardFocusMoveUp(0);
            }
        }

        /// <summary>
        /// Mirror of TopLabelMoveLeft toward the next sibling; the last sibling does nothing.
        /// </summary>
        public void TopLabelMoveRight()
        {
            if (parent == null)
            {
                return;
            }
            int index = parent.children.IndexOf(this);
            if (index + 1 < parent.children.Count())
            {
                parent.children[index + 1].KeyboardFocusMoveUp(0);
            }
        }

        // ============================

        public void KeyboardFocusMoveLeft(int offset)
        {
            if (parent == null)
            {
                return;
            }
            int index = parent.children.IndexOf(this);
            // A small button passes its own row index to its parent as the offset, so the
            // neighbouring column can focus the button on the same row. From a MenuBar node, focus
            // wraps to that bar's rightmost enabled item via KeyboardFocusSideRight.
            if (this.view is MenuBarSmallButton)
            {
                // Example: a button on row 2 of column V calls V.KeyboardFocusMoveLeft(2). V's
                // nearest earlier sibling holding an enabled button, say column W, then gets
                // KeyboardFocusSideRight(2) and focuses W's row 2 or the nearest enabled row.
                this.parent.KeyboardFocusMoveLeft(index);
            } else if (this.view is MenuBar)
            {
                this.KeyboardFocusSideRight(offset);
            }
            else
            {
                // Scan earlier siblings, nearest first, for one holding an enabled button and
                // enter it from the right. If none has one, climb and retry one level up with the
                // same offset; a parentless node just returns.
                for (int i = index - 1; i >= 0; i--)
                {
                    var child = parent.children[i];
                    if (child.ContainsEnabled())
                    {
                        child.KeyboardFocusSideRight(offset);
                        return;
                    }
                }
                parent.KeyboardFocusMoveLeft(offset);
            }
        }

        /// <summary>
        /// Mirror of KeyboardFocusMoveLeft: it scans later siblings and enters them from the left,
        /// and a MenuBar wraps to its leftmost enabled item.
        /// </summary>
        public void KeyboardFocusMoveRight(int offset)
        {
            if (parent == null)
            {
                return;
            }
            int index = parent.children.IndexOf(this);
            if (this.view is MenuBarSmallButton)
            {
                this.parent.KeyboardFocusMoveRight(index);
            }
            else if (this.view is MenuBar)
            {
                this.KeyboardFocusSideLeft(offset);
            }
            else
            {
                for (int i = index + 1; i < parent.children.Count(); i++)
                {
                    var child = parent.children[i];
                    if (child.ContainsEnabled())
                    {
                        child.KeyboardFocusSideLeft(offset);
                        return;
                    }
                }
                parent.KeyboardFocusMoveRight(offset);
            }
        }

        public void KeyboardFocusMoveUp(int offset)
        {
            if (parent == null)
            {
                return;
            }
            int index = parent.children.IndexOf(this);
            // Moving up from a small button first looks for an enabled sibling above it and enters
            // it from the bottom. When none is found, or the button is on the first row, control
            // falls through and climbs through parents until a node whose View is a MenuBar
            // focuses that bar's Label, or the root is reached.
            if (this.view is MenuBarSmallButton && index - 1 >= 0)
            {
                for (int i = index - 1; i >= 0; i--)
                {
                    var child = parent.children[i];
                    if (child.ContainsEnabled())
                    {
                        child.KeyboardFocusSideDown(offset);
                        return;
                    }
                }
            }
            if (this.view is MenuBar)
            {
                Keyboard.Focus(((MenuBar)this.view).Label);
            }
            else
            {
                this.parent.KeyboardFocusMoveUp(offset);
            }
        }

        public void KeyboardFocusMoveDown(int offset)
        {
            if (parent == null)
            {
                return;
            }
            int index = parent.children.IndexOf(this);
            // Unlike KeyboardFocusMoveUp there is no climb. A small button on the last row, or one
            // with no enabled button below it, leaves focus where it is, and any other non-MenuBar
            // node does nothing.
            if (this.view is MenuBarSmallButton && index + 1 < parent.children.Count())
            {
                for (int i = index + 1; i < parent.children.Count(); i++)
                {
                    var child = parent.children[i];
                    if (child.ContainsEnabled())
                    {
                        child.KeyboardFocusSideUp(offset);
                        return;
                    }
                }
            }
            else if (this.view is MenuBar)
            {
                // From a MenuBar, moving down enters its first child that holds an enabled button,
                // from the left.
                this.children
                    .FirstOrDefault(_child => _child.ContainsEnabled())
                    ?.KeyboardFocusSideLeft(0);
            }
        }

        // ============================

        public void KeyboardFocusSideLeft(int offset)
        {
            // Side methods enter this subtree from one edge: a button takes focus itself, and a
            // container passes the request to a child holding an enabled button.
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                Keyboard.Focus((IInputElement)this.view);
            }
            else if (view is MenuBarVertical)
            {
                int cnt = children.Count();
                if (cnt == 0)
                {
                    return;
                }
                // A column clamps offset into 0..cnt-1, then searches outward for the nearest
                // enabled row, trying offset-i before offset+i. Example: offset 5 with 3 rows
                // clamps to 2 and tries rows 2, 1, 0; offset 1 tries rows 1, 0, 2. The chosen row
                // is entered with offset 0.
                offset = Math.Max(offset, 0);
                offset = Math.Min(offset, cnt - 1);
                for (int i = 0; i < cnt; i++)
                {
                    int id = offset - i;
                    if (id >= 0)
                    {
                        var child = children[id];
                        if (child.ContainsEnabled())
                        {
                            child.KeyboardFocusSideLeft(0);
                            return;
                        }
                    }
                    id = offset + i;
                    if (id < cnt)
                    {
                        var child = children[id];
                        if (child.ContainsEnabled())
                        {
                            child.KeyboardFocusSideLeft(0);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Other containers enter their first enabled child and keep the offset, so a row
                // index can reach a column deeper in the tree.
                this.children
                    .FirstOrDefault(_child => _child.ContainsEnabled())
                    ?.KeyboardFocusSideLeft(offset);
            }
        }

        public void KeyboardFocusSideRight(int offset)
        {
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                Keyboard.Focus((IInputElement)this.view);
            }
            else if (view is MenuBarVertical)
            {
                int cnt = children.Count();
                if (cnt == 0)
                {
                    return;
                }
                offset = Math.Max(offset, 0);
                offset = Math.Min(offset, cnt - 1);
                for (int i = 0; i < cnt; i++)
                {
                    int id = offset - i;
                    if (id >= 0)
                    {
                        var child = children[id];
                        if (child.ContainsEnabled())
                        {
                            child.KeyboardFocusSideRight(0);
                            return;
                        }
                    }
                    id = offset + i;
                    if (id < cnt)
                    {
                        var child = children[id];
                        if (child.ContainsEnabled())
                        {
                            child.KeyboardFocusSideRight(0);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Entering from the right picks the last child holding an enabled button.
                this.children
                    .LastOrDefault(_child => _child.ContainsEnabled())
                    ?.KeyboardFocusSideRight(offset);
            }
        }

        public void KeyboardFocusSideUp(int offset)
        {
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                Keyboard.Focus((IInputElement)this.view);
            }
            else
            {
                // Entering from above takes the first enabled child at every level.
                this.children
                    .FirstOrDefault(_child => _child.ContainsEnabled())
                    ?.KeyboardFocusSideUp(offset);
            }
        }

        public void KeyboardFocusSideDown(int offset)
        {
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                Keyboard.Focus((IInputElement)this.view);
            }
            else if (view is MenuBarVertical)
            {
                // A column is entered from below at its last enabled row; other containers still
                // take their first enabled child.
                this.children
                    .LastOrDefault(_child => _child.ContainsEnabled())
                    ?.KeyboardFocusSideDown(offset);
            }
            else
            {
                this.children
                    .FirstOrDefault(_child => _child.ContainsEnabled())
                    ?.KeyboardFocusSideDown(offset);
            }
        }

        // ============================

        public Boolean ContainsEnabled()
        {
            // Returns true for a button whose View is enabled, and for a container when any
            // descendant button is enabled. A node with no children and no button View yields
            // false. Every focus move uses this check to skip subtrees with nothing focusable.
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                return ((FrameworkElement)this.view).IsEnabled;
            }
            else
            {
                return children.FirstOrDefault(_child => _child.ContainsEnabled()) != null;
            }
        }

        // ============================================================
        // 方法：添加节点
        // ============================================================

        /// <summary>
        /// 状态：ROOT->TOP, TOP->GROUP, GROUP->VERTICAL
        /// </summary>
        /// <returns>衍生后的状态</returns>
        private Enum_MenuBarTreeStatus E2G()
        {
            // E2G derives the status for a structural child: Root gives Top, Top gives Group,
            // Group gives Vertical, and any other status gives ContextMenu.
            switch (e)
            {
                case Enum_MenuBarTreeStatus.Root: return Enum_MenuBarTreeStatus.Top;
                case Enum_MenuBarTreeStatus.Top: return Enum_MenuBarTreeStatus.Group;
                case Enum_MenuBarTreeStatus.Group: return Enum_MenuBarTreeStatus.Vertical;
                default: return Enum_MenuBarTreeStatus.ContextMenu;
            }
        }

        /// <summary>
        /// 状态：GROUP->ONE, VERTICAL->ONE, CONTEXTMENU->CONTEXTMENU
        /// </summary>
        /// <returns>衍生后的状态</returns>
        private Enum_MenuBarTreeStatus E2O()
        {
            // E2O gives ContextMenu under One, OneWithLastChildOccupied or ContextMenu, and One
            // under any other status, such as Vertical or Group. So items placed below an item
            // become context-menu entries.
            switch (e)
            {
                case Enum_MenuBarTreeStatus.One:
                case Enum_MenuBarTreeStatus.OneWithLastChildOccupied:
                case Enum_MenuBarTreeStatus.ContextMenu:
                    return Enum_MenuBarTreeStatus.ContextMenu;
                default: 
                    return Enum_MenuBarTreeStatus.One;
            }
        }

        private MenuBarTree Insert(int index, Enum_MenuBarTreeStatus _e)
        {
            // index goes straight to List.Insert, so values outside 0..Count throw
            // ArgumentOutOfRangeException. Changed is raised after the node is in Children, which
            // MenuBarVertical relies on to compute the node's position.
            MenuBarTree child = new MenuBarTree(this, _e);
            this.children.Insert(index, child);
            IvChanged(child, Enum_MenuBarTreeChangeAction.Insert);
            return child;
        }

        public MenuBarTree InsertG(int index)
        {
            var status = E2G();
            return Insert(index, status);
        }

        public MenuBarTree InsertO(int index)
        {
            var status = E2O();
            return Insert(index, status);
        }

        public MenuBarTree InsertS(int index, Enum_MenuBarTreeStatus status)
        {
            return Insert(index, status);
        }

        /// <summary>
        /// The Add methods append at Count. The G and O variants derive the status, and the S
        /// variants take it as given.
        /// </summary>
        public MenuBarTree AddG()
        {
            var status = E2G();
            return Insert(this.Count, status);
        }

        public MenuBarTree AddO()
        {
            var status = E2O();
            return Insert(this.Count, status);
        }

        public MenuBarTree AddS(Enum_MenuBarTreeStatus status)
        {
            return Insert(this.Count, status);
        }

        public void Remove(int index)
        {
            // An out-of-range index is ignored. Changed is raised before RemoveAt so listeners can
            // still find the node among its siblings; the removed node keeps its Parent.
            if (index < 0 || index >= children.Count())
            {
                return;
            }
            var tree = children[index];
            IvChanged(tree, Enum_MenuBarTreeChangeAction.Remove);
            children.RemoveAt(index);
        }

        public void Remove(MenuBarTree tree)
        {
            if (tree == null)
            {
                return;
            }
            // A node that is not this one's child is removed from its own parent instead; a
            // parentless node is left alone.
            if (this != tree.Parent)
            {
                tree.Parent?.Remove(tree);
                return;
            }
            IvChanged(tree, Enum_MenuBarTreeChangeAction.Remove);
            children.Remove(tree);
        }

        public void Clear()
        {
            // Children are cleared before Reset is raised, and the event carries this node itself.
            // Unlike Remove, no event is raised for each child.
            this.children.Clear();
            this.IvChanged(this, Enum_MenuBarTreeChangeAction.Reset);
        }

        // ============================================================
        // 通知事件
        // ============================================================

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Through IvChanged, this event fires for changes anywhere below the node, not only among
        /// its direct children.
        /// </summary>
        public event MenuBarTreeChangedEventHandler Changed;

        /// <summary>
        /// 传递属性发生变化的信息
        /// </summary>
        /// <param name="name">属性名</param>
        protected void IvProp(String name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// 传递子节点发生变化的信息
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="action"></param>
        protected void IvChanged(MenuBarTree tree, Enum_MenuBarTreeChangeAction action)
        {
            // Raises on this node, then recurses upward, so each ancestor raises Changed with
            // itself as sender while the args keep the node that changed. A listener must
            // therefore filter by Tree or Tree.Parent.
            Changed?.Invoke(this, new MenuBarTreeChangedEventArgs(tree, action));
            parent?.IvChanged(tree, action);
        }

        // ============================================================
        // 副本标记
        // ============================================================

        /// <summary>
        /// 根据命令更新名称，并监听命令的属性变化
        /// </summary>
        internal void IvLang()
        {
            // Repeats the attach half of _SetCommand for the current command: Name takes the
            // IMCommand's LangText and this node subscribes to its changes. It neither detaches
            // from anything nor raises the Command notification.
            IMCommand mc = null;
            if (command != null)
            {
                mc = MCommand.Get(command);
                if (mc != null)
                {
                    this.Name = mc.LangText;
                    mc.PropertyChanged += OnIMCommandPropertyChanged;
                }
            }
        }

        private void OnIMCommandPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IMCommand mc = null;
            // Only LangText changes matter. The IMCommand is looked up again from the current
            // command rather than taken from sender.
            if (e.PropertyName.Equals("LangText") && command != null)
            {
                mc = MCommand.Get(command);
                if (mc != null)
                {
                    this.Name = mc.LangText;
                }
            }
        }
    }
}
