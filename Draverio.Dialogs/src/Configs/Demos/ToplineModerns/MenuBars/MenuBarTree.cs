/*
 * Holds one node of a menu bar model, built recursively from XML or grown in code, with its child
 * list, kind, name, command, the UI element showing it and an Alt-mode key. Inserts and removes
 * raise Changed on the node and then on each ancestor, so a view subscribed to any ancestor sees
 * changes below it; property setters raise PropertyChanged. Views set View on their node, and the
 * keyboard-focus methods test View's type to decide how focus moves: buttons take focus,
 * MenuBarVertical columns search near an offset, and other nodes delegate to children or bubble to
 * the parent. ContainsEnabled decides which subtrees are worth entering.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Langs;
using Draverio.Common.UI;

namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    public class MenuBarTree : IQList<MenuBarTree>, INotifyPropertyChanged
    {
        /// <summary>
        /// 父节点
        /// </summary>
        private MenuBarTree parent;
        /// <summary>
        /// 子节点列表
        /// </summary>
        private List<MenuBarTree> children;

        /// <summary>
        /// 节点类型
        /// </summary>
        private Enum_MenuBarTreeStatus e;
        /// <summary>
        /// 节点的名称
        /// </summary>
        private LangText name;
        /// <summary>
        /// 节点的命令
        /// </summary>
        private ICommand command;
        /// <summary>
        /// 节点对应的UI
        /// </summary>
        private object view;
        /// <summary>
        /// 临时模式的快捷键
        /// </summary>
        private string altmodekey;

        /// <summary>
        /// 生成空对象
        /// </summary>
        public MenuBarTree()
            : this(null, Enum_MenuBarTreeStatus.Root)
        {
        }
        /// <summary>
        /// 生成对象
        /// </summary>
        /// <param name="_xe">XML节点</param>
        public MenuBarTree(XElement _xe)
            : this(null,_xe)
        {
        }
        /// <summary>
        /// 生成空对象
        /// </summary>
        /// <param name="_parent">父节点</param>
        /// <param name="_e">节点类型</param>
        private MenuBarTree(MenuBarTree _parent, Enum_MenuBarTreeStatus _e)
        {
            // Fields start empty; AltModeKey starts as an empty string rather than null.
            parent = _parent;
            children = new List<MenuBarTree>();

            e = _e;
            name = null;
            command = null;
            view = null;
            altmodekey = string.Empty;
        }
        /// <summary>
        /// 生成对象
        /// </summary>
        /// <param name="_parent">父节点</param>
        /// <param name="_xe">XML节点</param>
        private MenuBarTree(MenuBarTree _parent, XElement _xe)
        {
            parent = _parent;
            children = new List<MenuBarTree>();

            // A missing or unparsable E attribute makes TryParse fail and leaves e at the enum's
            // default value.
            Enum.TryParse(_xe.Attribute("E")?.Value, out e);
            // Name and command are looked up by the attribute strings in the app's language and
            // command tables. The fields are assigned directly, so no PropertyChanged is raised
            // and no LangText listener is attached here.
            name = App.LS[_xe.Attribute("Name")?.Value];
            command = App.CS[_xe.Attribute("Command")?.Value];
            view = null;
            altmodekey = string.Empty;

            // Every child element becomes a child node with this node as parent, recursively and
            // in document order.
            foreach (var xeitem in _xe.Elements())
            {
                MenuBarTree _child = new MenuBarTree(this, xeitem);
                children.Add(_child);
            }
        }

        /// <summary>
        /// 父节点
        /// </summary>
        public MenuBarTree Parent { get { return parent; } }
        /// <summary>
        /// 子节点列表
        /// </summary>
        public IList<MenuBarTree> Children { get { return children; } }

        /// <summary>
        /// 节点类型
        /// </summary>
        public Enum_MenuBarTreeStatus E { get { return e; } }
        /// <summary>
        /// 节点的名称
        /// </summary>
        public LangText Name
        {
            get { return name; }
            set { _SetName(value); }
        }
        /// <summary>
        /// 节点的命令
        /// </summary>
        public ICommand Command
        {
            get { return command; }
            set { _SetCommand(value); }
        }
        /// <summary>
        /// 节点对应的UI
        /// </summary>
        public object View
        {
            get { return view; }
            set { _SetView(value); }
        }
        /// <summary>
        /// 临时模式的快捷键
        /// </summary>
        public string AltModeKey
        {
            get { return altmodekey; }
            set { _SetAltModeKey(value); }
        }

        /// <summary>
        /// 子节点数量
        /// </summary>
        public int Count
        {
            get
            {
                return children.Count();
            }
        }
        /// <summary>
        /// 子节点指针
        /// </summary>
        /// <param name="id">指定id</param>
        /// <returns>指定节点</returns>
        public MenuBarTree this[int id]
        {
            get
            {
                // Out-of-range ids give null instead of throwing.
                if (id < 0 || id >= Count)
                {
                    return null;
                }
                else
                {
                    return children[id];
                }
            }
        }

        /// <summary>
        /// 设置节点的名称
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetName(LangText value)
        {
            name = value;
            IvProp("Name");
        }
        /// <summary>
        /// 设置节点的命令
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetCommand(ICommand value)
        {
            // When the command changes: if the old command maps to an IMCommand, Name is cleared
            // and its LangText listener is removed; if the new one does, Name is copied from its
            // LangText and a listener keeps it updated. The Name setter raises its own
            // PropertyChanged before the one for Command.
            IMCommand _mcmd = null;
            if (command != null)
            {
                if ((_mcmd = MCommand.Get(command)) != null)
                {
                    Name = null;
                    _mcmd.PropertyChanged -= OnIMCommandPropertyChanged;
                }
            }
            command = value;
            if (command != null)
            {
                if ((_mcmd = MCommand.Get(command)) != null)
                {
                    Name = _mcmd.LangText;
                    _mcmd.PropertyChanged += OnIMCommandPropertyChanged;
                }
            }
            IvProp("Command");
        }
        /// <summary>
        /// 设置节点对应的UI
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetView(object value)
        {
            view = value;
            IvProp("View");
        }
        /// <summary>
        /// 设置临时模式的快捷键
        /// </summary>
        /// <param name="value">值</param>
        protected void _SetAltModeKey(string value)
        {
            altmodekey = value;
            IvProp("AltModeKey");
        }

        /// <summary>
        /// 在标题行，光标向左移动
        /// </summary>
        public void TopLabelMoveLeft()
        {
            // A root node has no siblings, so nothing moves.
            if (parent == null)
            {
                return;
            }

            // 得到当前节点的Index
            int index = parent.children.IndexOf(this);
            // Asks the previous sibling to move up, which focuses its label when that sibling's
            // View is a MenuBar; the first node has no left neighbour and focus stays where it is.
            if (index - 1 >= 0)
            {
                parent.children[index - 1].KeyboardFocusMoveUp(0);
            }
        }
        /// <summary>
        /// 标题行光标向右移动
        /// </summary>
        public void TopLabelMoveRight()
        {
            if (parent == null)
            {
                return;
            }

            // 得到当前节点的Index
            int index = parent.children.IndexOf(this);
            // Uses the next sibling if there is one; the last node does not wrap.
            if (index + 1 < parent.children.Where(_child => true).Count())
            {
                parent.children[index + 1].KeyboardFocusMoveUp(0);
            }
        }
        /// <summary>
        /// 光标向左移动
        /// </summary>
        /// <param name="offset">偏移位置</param>
        public void KeyboardFocusMoveLeft(int offset = 0)
        {
            if (parent == null)
            {
                return;
            }

            // 得到当前节点的Index
            int index = parent.children.IndexOf(this);
            // A small button passes its own index as the offset to its parent, so the column it
            // lands in can pick the row nearest that position; e.g. a button at index 2 makes its
            // column move left with offset 2, and a MenuBarVertical reached on the left searches
            // outward from row 2.
            if (view is MenuBarSmallButton)
            {
                parent.KeyboardFocusMoveLeft(index);
            }
            else if (view is MenuBar)
            {
                // A node shown as a MenuBar enters its own content from the right side.
                KeyboardFocusSideRight(offset);
            }
            else
            {
                // Scans left for the nearest sibling with an enabled control and enters it from
                // its right side; if none has one, the move bubbles to the parent with the same
                // offset.
                for (int i = index - 1; i >= 0; i--)
                {
                    MenuBarTree _ch = parent.children[i];
                    if (_ch.ContainsEnabled())
                    {
                        _ch.KeyboardFocusSideRight(offset);
                        return;
                    }
                }
                parent.KeyboardFocusMoveLeft(offset);
            }
        }
        /// <summary>
        /// 光标向右移动
        /// </summary>
        /// <param name="offset">偏移位置</param>
        public void KeyboardFocusMoveRight(int offset = 0)
        {
            if (parent == null)
            {
                return;
            }

            // 得到当前节点的Index
            int index = parent.children.IndexOf(this);
            // Mirror of KeyboardFocusMoveLeft: a small button hands its index to the parent, a
            // MenuBar enters its content from the left, and other nodes scan right siblings and
            // bubble up when none is enabled.
            if (view is MenuBarSmallButton)
            {
                parent.KeyboardFocusMoveRight(index);
            }
            else if (view is MenuBar)
            {
                KeyboardFocusSideLeft(offset);
            }
            else
            {
                for (int i = index + 1; i < parent.children.Count(); i++)
                {
                    MenuBarTree _ch = parent.children[i];
                    if (_ch.ContainsEnabled())
                    {
                        _ch.KeyboardFocusSideLeft(offset);
                        return;
                    }
                }
                parent.KeyboardFocusMoveRight(offset);
            }
        }
        /// <summary>
        /// 光标向上移动
        /// </summary>
        /// <param name="offset">偏移位置</param>
        public void KeyboardFocusMoveUp(int offset = 0)
        {
            if (parent == null)
            {
                return;
            }

            // 得到当前节点的Index
            int index = parent.children.IndexOf(this);
            // A small button first looks among earlier siblings and enters the nearest enabled one
            // from its bottom; if none is found, control falls through to the checks below.
            if (view is MenuBarSmallButton)
            {
                if (index - 1 >= 0)
                {
                    for (int i = index - 1; i >= 0; i--)
                    {
                        MenuBarTree _ch = parent.children[i];
                        if (_ch.ContainsEnabled())
                        {
                            _ch.KeyboardFocusSideDown(offset);
                            return;
                        }
                    }
                }
            }
            // A node shown as a MenuBar puts focus on its label; any other node passes the move up
            // to its parent, and the chain ends at the root, whose parent is null.
            if (view is MenuBar)
            {
                Keyboard.Focus(((MenuBar)view).Label);
            }
            else
            {
                parent.KeyboardFocusMoveUp(offset);
            }
        }
        /// <summary>
        /// 光标向下移动
        /// </summary>
        /// <param name="offset">偏移位置</param>
        public void KeyboardFocusMoveDown(int offset = 0)
        {
            if (parent == null)
            {
                return;
            }

            // 得到当前节点的Index
            int index = parent.children.IndexOf(this);
            // Downward mirror: later siblings are scanned and the first enabled one is entered
            // from its top.
            if (view is MenuBarSmallButton)
            {
                if (index + 1 < parent.children.Count())
                {
                    for (int i = index + 1; i < parent.children.Count(); i++)
                    {
                        MenuBarTree _ch = parent.children[i];
                        if (_ch.ContainsEnabled())
                        {
                            _ch.KeyboardFocusSideUp(offset);
                            return;
                        }
                    }
                }
            }
            // From a MenuBar, focus goes into the first child subtree that has an enabled control,
            // entered at its left with offset 0.
            if (view is MenuBar)
            {
                children.FirstOrDefault(_child => _child.ContainsEnabled())?.KeyboardFocusSideLeft(0);
            }
        }

        /// <summary>
        /// 光标在侧边移动向左
        /// </summary>
        /// <param name="offset">偏移位置</param>
        public void KeyboardFocusSideLeft(int offset)
        {
            // Button views are the leaves of navigation and take focus themselves.
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                Keyboard.Focus(view as IInputElement);
                return;
            }

            if (view is MenuBarVertical)
            {
                if (children.Count() == 0)
                {
                    return;
                }

                // The offset is clamped to a valid row, then rows are tried outward from it,
                // checking offset-i and then offset+i; e.g. 4 rows and offset 2 try rows 2, 1, 3,
                // 0, and an offset of 10 is clamped to 3.
                offset = Math.Max(offset, 0);
                offset = Math.Min(offset, children.Count() - 1);
                for (int i = 0; i < children.Count(); i++)
                {
                    if (offset - i >= 0)
                    {
                        MenuBarTree _child = children[offset - i];
                        if (_child.ContainsEnabled())
                        {
                            _child.KeyboardFocusSideLeft(0);
                            return;
                        }
                    }
                    if (offset + i < children.Count())
                    {
                        MenuBarTree _child = children[offset + i];
                        if (_child.ContainsEnabled())
                        {
                            _child.KeyboardFocusSideLeft(0);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Nodes that are not columns enter their first enabled child from the left and
                // pass the offset on unchanged.
                children.FirstOrDefault(_child => _child.ContainsEnabled())?.KeyboardFocusSideLeft(offset);
            }
        }
        /// <summary>
        /// 光标在侧边移动向右
        /// </summary>
        /// <param name="offset">偏移位置</param>
        public void KeyboardFocusSideRight(int offset)
        {
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                Keyboard.Focus(view as IInputElement);
                return;
            }

            if (view is MenuBarVertical)
            {
                if (children.Count() == 0)
                {
                    return;
                }

                // Same outward search as in KeyboardFocusSideLeft; only the direction used on the
                // chosen child differs.
                offset = Math.Max(offset, 0);
                offset = Math.Min(offset, children.Count() - 1);
                for (int i = 0; i < children.Count(); i++)
                {
                    if (offset - i >= 0)
                    {
                        MenuBarTree _child = children[offset - i];
                        if (_child.ContainsEnabled())
                        {
                            _child.KeyboardFocusSideRight(0);
                            return;
                        }
                    }
                    if (offset + i < children.Count())
                    {
                        MenuBarTree _child = children[offset + i];
                        if (_child.ContainsEnabled())
                        {
                            _child.KeyboardFocusSideRight(0);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Nodes that are not columns enter from the right by picking the last enabled
                // child.
                children.LastOrDefault(_child => _child.ContainsEnabled())?.KeyboardFocusSideRight(offset);
            }
        }
        /// <summary>
        /// 光标在侧边移动向上
        /// </summary>
        /// <param name="offset">偏移位置</param>
        public void KeyboardFocusSideUp(int offset)
        {
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                Keyboard.Focus(view as IInputElement);
                return;
            }

            // Entering from above picks the first enabled child.
            children.FirstOrDefault(_child => _child.ContainsEnabled())?.KeyboardFocusSideUp(offset);
        }
        /// <summary>
        /// 光标在侧边移动向下
        /// </summary>
        /// <param name="offset">偏移位置</param>
        public void KeyboardFocusSideDown(int offset)
        {
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                Keyboard.Focus(view as IInputElement);
                return;
            }

            // Entering a column from below picks its last enabled row; other nodes use their first
            // enabled child.
            if (view is MenuBarVertical)
            {
                children.LastOrDefault(_child => _child.ContainsEnabled())?.KeyboardFocusSideDown(offset);
            }
            else
            {
                children.FirstOrDefault(_child => _child.ContainsEnabled())?.KeyboardFocusSideDown(offset);
            }
        }

        /// <summary>
        /// 判断它下面是否包含可用的内容（包含自己）
        /// </summary>
        /// <returns>是否包含可用内容（包含自己）</returns>
        public bool ContainsEnabled()
        {
            // Only button views answer from their own IsEnabled. Every other node, including one
            // with no View yet, counts as enabled if any descendant is, and a childless non-button
            // node gives false.
            if (view is MenuBarButton || view is MenuBarSmallButton)
            {
                return ((FrameworkElement)view).IsEnabled;
            }

            return children.FirstOrDefault(_child => _child.ContainsEnabled()) != null;
        }

        /// <summary>
        /// 它能转换到G
        /// </summary>
        /// <returns>所允许的转换类型</returns>
        private Enum_MenuBarTreeStatus E2G()
        {
            // Maps this node's kind to the kind of a G child: Root to Top, Top to Group, Group to
            // Vertical, and any other kind to ContextMenu.
            switch (e)
            {
                case Enum_MenuBarTreeStatus.Root: return Enum_MenuBarTreeStatus.Top;
                case Enum_MenuBarTreeStatus.Top: return Enum_MenuBarTreeStatus.Group;
                case Enum_MenuBarTreeStatus.Group: return Enum_MenuBarTreeStatus.Vertical;
                default: return Enum_MenuBarTreeStatus.ContextMenu;
            }
        }
        /// <summary>
        /// 它能转换到O
        /// </summary>
        /// <returns>所允许的转换类型</returns>
        private Enum_MenuBarTreeStatus E2O()
        {
            // An O child is One under any parent except a One or ContextMenu node, whose O
            // children are ContextMenu.
            switch (e)
            {
                case Enum_MenuBarTreeStatus.One:
                case Enum_MenuBarTreeStatus.ContextMenu:
                    return Enum_MenuBarTreeStatus.ContextMenu;
                default:
                    return Enum_MenuBarTreeStatus.One;
            }
        }
        /// <summary>
        /// 在指定位置插入
        /// </summary>
        /// <param name="index">指定位置</param>
        /// <param name="_e">节点类型</param>
        /// <returns>插入的节点</returns>
        private MenuBarTree Insert(int index, Enum_MenuBarTreeStatus _e)
        {
            // The child is already in the list when Changed fires, so handlers can locate it among
            // its siblings.
            MenuBarTree _child = new MenuBarTree(this, _e);
            children.Insert(index, _child);
            IvChanged(_child, Enum_MenuBarTreeChangeAction.Insert);
            return _child;
        }
        /// <summary>
        /// 在指定位置插入G
        /// </summary>
        /// <param name="index">指定位置</param>
        /// <returns>插入的节点</returns>
        public MenuBarTree InsertG(int index)
        {
            return Insert(index, E2G());
        }
        /// <summary>
        /// 在指定位置插入O
        /// </summary>
        /// <param name="index">指定位置</param>
        /// <returns>插入的节点</returns>
        public MenuBarTree InsertO(int index)
        {
            return Insert(index, E2O());
        }
        /// <summary>
        /// 尾部添加G
        /// </summary>
        /// <returns>插入的节点</returns>
        public MenuBarTree AddG()
        {
            // E.g. on a Top node with 3 children, this appends a Group child at index 3.
            return Insert(Count, E2G());
        }
        /// <summary>
        /// 尾部添加O
        /// </summary>
        /// <returns>插入的节点</returns>
        public MenuBarTree AddO()
        {
            return Insert(Count, E2O());
        }
        /// <summary>
        /// 删除指定位置的节点
        /// </summary>
        /// <param name="index">指定位置</param>
        public void Remove(int index)
        {
            // An out-of-range index is ignored.
            if (index < 0 || index >= children.Count())
            {
                return;
            }
            MenuBarTree _child = children[index];
            // Changed fires while the child is still in the list, so handlers can compute its
            // position from its siblings before it goes.
            IvChanged(_child, Enum_MenuBarTreeChangeAction.Remove);
            children.RemoveAt(index);
        }
        /// <summary>
        /// 删除指定节点
        /// </summary>
        /// <param name="tree">指定节点</param>
        public void Remove(MenuBarTree tree)
        {
            if (tree == null)
            {
                return;
            }
            // A node owned by another parent is removed from that parent instead; a node with no
            // parent is left alone.
            if (this != tree.Parent)
            {
                tree.Parent?.Remove(tree);
                return;
            }
            IvChanged(tree, Enum_MenuBarTreeChangeAction.Remove);
            children.Remove(tree);
        }

        /// <summary>
        /// 属性改变的回调
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 节点改变的回调
        /// </summary>
        public event MenuBarTreeChangedEventHandler Changed;
        /// <summary>
        /// 需要属性改变回调
        /// </summary>
        /// <param name="name">属性名称</param>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// 需要节点改变的回调
        /// </summary>
        /// <param name="tree">改变的节点</param>
        /// <param name="action">发生的事件</param>
        protected void IvChanged(MenuBarTree tree, Enum_MenuBarTreeChangeAction action)
        {
            // Raises the event on this node, then recurses to each ancestor with the same tree and
            // action; each ancestor's handlers receive that ancestor as sender.
            Changed?.Invoke(this, new MenuBarTreeChangedEventArgs(tree, action));
            parent?.IvChanged(tree, action);
        }

        /// <summary>
        /// 当IMCommand内的属性变动时
        /// </summary>
        /// <param name="sender">调用对象</param>
        /// <param name="e">参数</param>
        private void OnIMCommandPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IMCommand _mcomand = null;
            // Only a LangText change updates Name, and only while the current command still maps
            // to an IMCommand.
            if (e.PropertyName.Equals("LangText") && command != null)
            {
                if ((_mcomand = MCommand.Get(command)) != null)
                {
                    Name = _mcomand.LangText;
                }
            }
        }
    }
}
