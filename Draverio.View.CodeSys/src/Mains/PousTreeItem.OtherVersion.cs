/*
 * Wraps one object of a code-system project tree (a POU, an operator, an operator type, or a plain
 * value such as a folder name) in a node with a fixed kind, and serves it to a tree control
 * through IMTreeCoreData. The control reads header text from the data and an icon from the kind,
 * and hears of changes through PropertyChanged, including a POU's own renames. Parent, drag and
 * ancestry checks all go through the MTreeCore view assigned to View, so they only work once the
 * tree has set it. Sorting puts folders first and then orders by header text; double-click or
 * Enter opens a POU, and rename keeps names unique.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Commands_PouTree;
using Draverio.Common.Programs.CodeSys.Views;
using Draverio.Common.UI.TreeViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Draverio.View.CodeSys.Mains
{
    /// <summary>
    /// CodeSys 工程树中的一个节点
    /// </summary>
    public class PousTreeItem : IPousTreeItem
    {

        /// <summary>
        /// Icons are shared by all nodes and load from the Draverio.View assembly resources.
        /// </summary>
        public static System.Windows.Media.ImageSource Icon_Folder = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Folder.png"));
        public static System.Windows.Media.ImageSource Icon_Program = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Program.png"));
        public static System.Windows.Media.ImageSource Icon_IL = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/IL.png"));
        public static System.Windows.Media.ImageSource Icon_ST = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/ST.png"));
        public static System.Windows.Media.ImageSource Icon_FBD = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/FBD.png"));
        public static System.Windows.Media.ImageSource Icon_SFC = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/SFC.png"));
        public static System.Windows.Media.ImageSource Icon_Operator = new BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Tree/Operator.png"));

        /// <summary>
        /// 当前节点种类
        /// </summary>
        Enum_PousTreeItem e;
        /// <summary>
        /// 节点数据
        /// </summary>
        Object data = null;
        /// <summary>
        /// 节点对应的视觉数据
        /// </summary>
        MTreeCore view = null;

        public PousTreeItem(Enum_PousTreeItem _e, Object _data)
        {
            this.e = _e;
            // The kind is fixed here and never changes afterwards; data goes through the Data
            // setter rather than the field so that an IPou gets its PropertyChanged subscription.
            this.Data = _data;
        }

        /// <summary>
        /// 当前节点种类
        /// </summary>
        public Enum_PousTreeItem E
        {
            get
            {
                return e;
            }
        }

        /// <summary>
        /// 数据
        /// </summary>
        public Object Data
        {
            get
            {
                return data;
            }
            set
            {
                _SetData(value);
            }
        }

        /// <summary>
        /// 节点对应的视觉数据
        /// </summary>
        public MTreeCore View
        {
            get
            {
                return view;
            }
            set
            {
                _SetView(value);
            }
        }

        /// <summary>
        /// 模板内容
        /// </summary>
        object IMTreeCoreData.Header
        {
            get
            {
                return _GetHeader();
            }
        }

        /// <summary>
        /// 模板图标
        /// </summary>
        System.Windows.Media.ImageSource IMTreeCoreData.Icon
        {
            get
            {
                return _GetIcon();
            }
        }

        /// <summary>
        /// 工具提示模板内容（预览时）
        /// </summary>
        object IMTreeCoreData.ToolTipPreview
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 工具提示模板内容
        /// </summary>
        object IMTreeCoreData.ToolTip
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 父节点
        /// </summary>
        public IPousTreeItem Parent
        {
            get
            {
                // The parent is not stored but found through the view: the view's parent node's
                // data. The result is null when no view is set, at a root, or when that data is
                // not an IPousTreeItem.
                return (View?.Parent?.Data as IPousTreeItem);
            }
        }

        /// <summary>
        /// 获取头内容
        /// </summary>
        protected object _GetHeader()
        {
            // The checks run in order, so an object implementing several of these interfaces takes
            // the first match. Any other data, such as a string folder name, is returned as is and
            // shown directly.
            if (Data is IPou)
                return (Data as IPou).Name;
            else if (Data is ICsOperator)
                return (Data as ICsOperator).Type.Name;
            else if (Data is ICsOperatorType)
                return (Data as ICsOperatorType).Name;
            else
                return Data;
        }

        /// <summary>
        /// 获取图标
        /// </summary>
        protected System.Windows.Media.ImageSource _GetIcon()
        {
            // The icon depends only on the kind, not on the data; any kind not listed falls back
            // to the program icon.
            switch (E)
            {
                case Enum_PousTreeItem.FOLDER:
                    return Icon_Folder;
                case Enum_PousTreeItem.POU_FOLDER:
                    return Icon_Program;
                case Enum_PousTreeItem.POU_IL:
                    return Icon_IL;
                case Enum_PousTreeItem.POU_ST:
                    return Icon_ST;
                case Enum_PousTreeItem.POU_FBD:
                    return Icon_FBD;
                case Enum_PousTreeItem.POU_SFC:
                    return Icon_FBD;
                case Enum_PousTreeItem.Operator_EasyDiy:
                    return Icon_Operator;
                default:
                    return Icon_Program;
            }
        }

        /// <summary>
        /// 设置值
        /// </summary>
        protected void _SetData(Object value)
        {
            // The handler is removed from the old POU before it is replaced, so renames of a POU
            // no longer held here stop refreshing this node.
            if (data is IPou)
                (data as IPou).PropertyChanged -= OnPouPropertyChanged;
            data = value;
            if (data is IPou)
                (data as IPou).PropertyChanged += OnPouPropertyChanged;
            // Header is raised too because _GetHeader derives it from Data.
            IvProp("Data");
            IvProp("Header");
        }

        /// <summary>
        /// 设置视觉对应
        /// </summary>
        protected void _SetView(MTreeCore value)
        {
            // Parent, CanDrag, IsAncestorOf and IsChildOf all read this view, so until the tree
            // assigns it they report no parent and no relation.
            view = value;
            IvProp("View");
        }

        /// <summary>
        /// 是祖先
        /// </summary>
        protected bool IsAncestorOf(PousTreeItem that)
        {
            // Comparing with true turns a null result into false, so a node without a view is
            // never an ancestor (or, below, a child) of anything.
            return this.view?.IsAncestorOf(that?.view) == true;
        }

        /// <summary>
        /// 是孩子
        /// </summary>
        protected bool IsChildOf(PousTreeItem that)
        {
            return this.view?.IsChildOf(that?.view) == true;
        }

        /// <summary>
        /// 是否可以和该数据一起拖拽
        /// </summary>
        bool IMTreeCoreData.CanSelectWith(IMTreeCoreData _that)
        {
            return false;
        }

        /// <summary>
        /// 是否可以拖拽
        /// </summary>
        bool IMTreeCoreData.CanDrag()
        {
            // Only nodes with a parent can be dragged, which keeps root nodes in place.
            return this.Parent != null;
        }

        /// <summary>
        /// 是否可以放置此数据
        /// </summary>
        bool IMTreeCoreData.CanDrop(IMTreeCoreData _that)
        {
            // Here this node is the drop target and _that is the dragged node: only other
            // PousTreeItem nodes are accepted, and not when the target is a child of the dragged
            // node.
            if (!(_that is PousTreeItem))
                return false;
            //  是孩子
            if (IsChildOf(_that as PousTreeItem))
                return false;
            return true;
        }

        /// <summary>
        /// 是否可以放置此数据
        /// </summary>
        bool IMTreeCoreData.CanDrop(string filename)
        {
            return false;
        }

        /// <summary>
        /// 是否可以放置此数据
        /// </summary>
        bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats)
        {
            // Only the first dragged item is checked; an empty sequence yields null, which fails
            // the PousTreeItem test and returns false.
            return (this as IMTreeCoreData).CanDrop(thats.FirstOrDefault());
        }

        /// <summary>
        /// 放置此数据
        /// </summary>
        void IMTreeCoreData.Drop(IMTreeCoreData _that)
        {
            (this as IMTreeCoreData).DropRange(new IMTreeCoreData[] { _that });
        }

        /// <summary>
        /// 放置此数据
        /// </summary>
        void IMTreeCoreData.Drop(string filename)
        {

        }

        /// <summary>
        /// 放置此数据
        /// </summary>
        void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats)
        {

        }

        /// <summary>
        /// 是否可以右键菜单
        /// </summary>
        bool IMTreeCoreData.CanContextMenu()
        {
            // The context menu is allowed, but GetCommands hands back a new empty list on each
            // call, so this node adds no entries to it.
            return true;
        }

        /// <summary>
        /// 获取命令
        /// </summary>
        IList<ICommand> IMTreeCoreData.GetCommands()
        {
            var re = new List<ICommand>();
            return re;
        }

        /// <summary>
        /// 比较大小
        /// </summary>
        public int CompareTo(IPousTreeItem that)
        {
            // Folders sort before every non-folder kind; within the same side, nodes are ordered
            // by comparing header strings. Example: a folder "Z" against a POU "A" gives -1, while
            // POUs "Main" and "Aux" give a positive value, so "Aux" comes first.
            var d = 0;
            if (E == Enum_PousTreeItem.FOLDER && that.E != Enum_PousTreeItem.FOLDER)
                return -1;
            else if (E != Enum_PousTreeItem.FOLDER && that.E == Enum_PousTreeItem.FOLDER)
                return 1;
            if ((d = _GetHeader().ToString().CompareTo((that as IMTreeCoreData).Header.ToString())) != 0)
                return d;
            return 0;
        }

        /// <summary>
        /// 比较大小
        /// </summary>
        int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData that)
        {
            // A null argument sorts first (this node compares greater). A node of another type is
            // ordered by its type GUID, so mixed node types group consistently; PousTreeItem peers
            // go to the kind-and-header comparison.
            if (that == null)
                return 1;
            else if (!(that is IPousTreeItem))
                return this.GetType().GUID.CompareTo(that.GetType().GUID);
            else
                return CompareTo(that as IPousTreeItem);
        }

        /// <summary>
        /// 属性改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知属性改变
        /// </summary>
        protected void IvProp(string name)
        {
            // The node itself is passed as sender, so listeners get this node, not the wrapped
            // POU.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Pou 的属性改变
        /// </summary>
        private void OnPouPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the POU's Name affects the header; other POU property changes are
            // ignored.
            if (e.PropertyName.Equals("Name"))
                IvProp("Header");
        }

        /// <summary>
        /// 当被选中
        /// </summary>
        public void IvSelect()
        {
            
        }

        /// <summary>
        /// 当被双击
        /// </summary>
        public void IvDoubleClick()
        {
            // Only POU nodes react; the POU's Origin is passed to the main tab's Item_Show.
            // Folders and operators do nothing.
            if (Data is IPou)
            {
                var d = (Data as IPou);
                App.MW.MainTab.Item_Show(d.Origin);
            }
        }

        /// <summary>
        /// 当键盘回车了
        /// </summary>
        public void IvKeyEnter()
        {
            // Enter behaves exactly like a double-click.
            IvDoubleClick();
        }

        /// <summary>
        /// 当刷新名字
        /// </summary>
        public void IvRename(string newname)
        {
            // Folder renames change Data itself. A folder with no parent takes newname as is;
            // otherwise the name is made unique among the siblings in the parent's view children,
            // compared by header text. Kinds that are neither POU nor folder ignore the rename.
            if (Data is IPou)
            {
                var d = (Data as IPou);
                // The name assigned is what GetUniqueName returns for newname, checked against the
                // project POUs by Name, not newname directly. Setting Name raises the POU's
                // PropertyChanged, which OnPouPropertyChanged turns into a Header notification, so
                // the tree shows the new name.
                d.Name = App.MC.Pro.CodeSys.Pous.GetUniqueName(newname, (_pou) => _pou.Name, d);
            }
            else if (E == Enum_PousTreeItem.FOLDER)
                Data = Parent == null ? (Object)newname : (Parent as IMTreeCoreDataWithView).View.Children.GetUniqueName(newname, (t) => (t.Data as IMTreeCoreData).Header.ToString(), View);
        }

    }

}
