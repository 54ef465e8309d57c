/*
 * Models one node of the help catalog tree. Each item holds its kind (E), display name, target
 * file, child items and a search hit count, and raises PropertyChanged so a bound tree node can
 * refresh its header and icon. Setup walks the item hierarchy and creates one tree node per item,
 * storing the item as that node's data. Assigning View subscribes to that node's PropertyChanged,
 * so expanding or collapsing a folder raises Icon again. Clone copies a whole subtree, and a
 * double-click sends the item's Filename to the application's help display unless the item is
 * floating.
 */
namespace Draverio.View.Mains.HelpTrees
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Draverio.Common.UI.TreeViews;
    using Draverio.Common.Mains.HelpTrees;
    using System.Windows.Media;

    /// <summary>
    /// 在可视化方式上制作的帮助树单元（界面上的一个单元）。
    /// 提供上级和本类型的下级说明。
    /// 提供完整树的名称说明。
    /// 提供本单元的名称说明。
    /// 提供单元的具体显示方法。
    /// </summary>
    public class HelpTreeItem : 
        IHelpTreeItem
        , IMTreeCoreDataWithView
    {
        /// <summary>
        /// 图标：目录
        /// </summary>
        public static ImageSource Icon_Book = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Book.png")));

        /// <summary>
        /// 图标：目录（打开）
        /// </summary>
        public static ImageSource Icon_BookOpen = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/BookOpen.png")));

        /// <summary>
        /// 图标：文件
        /// </summary>
        public static ImageSource Icon_Page = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Tree/Page.png")));

        /// <summary>
        /// Freezing makes the shared icons read-only, which lets WPF use them from any thread.
        /// Every item returns these same three instances.
        /// </summary>
        static HelpTreeItem()
        {
            // 冻结相关变量
            Icon_Book.Freeze();
            Icon_BookOpen.Freeze();
            Icon_Page.Freeze();
        }

        /// <summary>
        /// 构造
        /// </summary>
        public HelpTreeItem(HelpTreeItem _parent)
        {
            this.parent = _parent;
            // A new item defaults to a page with an empty name and file, no view and no children.
            // A hitcount of 0 makes Header show just the name.
            this.e = Enum_HelpTreeItem.Page;
            this.name = string.Empty;
            this.filename = string.Empty;
            this.view = null;
            this.children = new List<HelpTreeItem>();
            this.hitcount = 0;
        }

        /// <summary>
        /// Path walks up through this link. Setting Parent does not move the item between Children
        /// lists.
        /// </summary>
        private HelpTreeItem parent;
        /// <summary>
        /// 父级
        /// </summary>
        public HelpTreeItem Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        /// <summary>
        /// 父级
        /// </summary>
        IHelpTreeItem IHelpTreeItem.Parent
        {
            get { return this.Parent; }
        }

        private Enum_HelpTreeItem e;
        /// <summary>
        /// 类型
        /// </summary>
        public Enum_HelpTreeItem E
        {
            get { return this.e; }
            set { this.e = value; }
        }

        private string name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return this.name; }
            // Goes through _SetName so that both Name and the derived Header are raised.
            set { this._SetName(value); }
        }

        private string filename;
        /// <summary>
        /// 文件名
        /// </summary>
        public string Filename
        {
            get { return this.filename; }
            set { this.filename = value; }
        }

        /// <summary>
        /// 全名
        /// </summary>
        public string Path
        {
            get
            {
                // Joins names from the root down with dots by recursing through the parents. For
                // example, a root named Root with a child Basics that has a child Timers gives
                // Root.Basics.Timers.
                if (this.parent == null)
                    return this.Name;
                else
                    return string.Format("{0}.{1}", this.parent.Path, this.Name);
            }
        }

        private MTreeCore view;
        /// <summary>
        /// 可视化对象
        /// </summary>
        public MTreeCore View
        {
            get { return this.view; }
            // Goes through _SetView so the IsExpand subscription moves with the attached view.
            set { this._SetView(value); }
        }



        private List<HelpTreeItem> children;
        /// <summary>
        /// 下级单元
        /// </summary>
        public List<HelpTreeItem> Children
        {
            get { return this.children; }
        }

        private int hitcount;
        /// <summary>
        /// 命中次数（-1表示无命中）（-2表示命中但无需查找）
        /// </summary>
        public int HitCount
        {
            get { return this.hitcount; }
            // Header adds the count only when it is positive, so 0, -1 and -2 all display just the
            // name.
            set { this._SetHitCount(value); }
        }

        private bool isfloating;
        /// <summary>
        /// 使用悬浮模式
        /// </summary>
        public bool IsFloating
        {
            // Floating items ignore IvDoubleClick. HelpView.InitializeHelp sets this flag on its
            // root and on each item it creates.
            get { return this.isfloating; }
            set { this.isfloating = value; }
        }

        #region 可视化控件

        /// <summary>
        /// 设置名称
        /// </summary>
        /// <param name="value"></param>
        protected void _SetName(string value)
        {
            this.name = value;
            this.IvProp("Name"); // 可视化通知
            // Header is computed from Name, so it must be raised together with Name for the tree
            // to redraw the title.
            this.IvProp("Header"); // 可视化通知
        }

        /// <summary>
        /// 设置视图
        /// </summary>
        /// <param name="value"></param>
        protected void _SetView(MTreeCore value)
        {
            // 解除事件
            if (this.view != null)
                this.view.PropertyChanged -= this.OnViewPropertyChanged;

            // 设置视图
            this.view = value;

            // 绑定事件
            if (this.view != null)
                this.view.PropertyChanged += this.OnViewPropertyChanged;

            // The old view is unsubscribed before the new one is subscribed, so IsExpand changes
            // from a node this item no longer uses are not received. Icon is raised because the
            // open or closed book depends on the new view's IsExpand.
            this.IvProp("Icon"); // 可视化通知
        }

        /// <summary>
        /// 设置命中次数
        /// </summary>
        /// <param name="value"></param>
        protected void _SetHitCount(int value)
        {
            this.hitcount = value;
            this.IvProp("HitCount"); // 可视化通知
        }

        #endregion

        #region IList ：集合模拟

        /// <summary>
        /// 集合个数
        /// </summary>
        public int Count
        {
            // Uses the LINQ Count() extension. The null check returns 0, although the constructor
            // always creates the list.
            get { return (this.children == null) ? 0 : this.children.Count(); }
        }

        /// <summary>
        /// 获取或设置元素
        /// </summary>
        /// <param name="id">序号</param>
        /// <returns></returns>
        public IHelpTreeItem this[int id]
        {
            get
            {
                // An out-of-range id returns null instead of throwing. For example, id 3 on an
                // item with three children gives null.
                if (id < 0 || id >= this.Count)
                    return null;

                return this.children[id];
            }
        }

        #endregion

        #region IMTreeCoreData
        /// <summary>
        /// 标题
        /// </summary>
        object IMTreeCoreData.Header
        {
            get
            {
                // Positive counts are formatted with the resource string, which receives the name
                // as argument 0 and the count as argument 1. For example, a name with HitCount 5
                // passes 5 as the second argument.
                if (this.HitCount <= 0)
                    return this.Name;
                else
                    return string.Format(Draverio.Common.Properties.Resources.Format_SearchHit_0Name_1Hit, this.Name, this.HitCount);
            }
        }

        /// <summary>
        /// 图标
        /// </summary>
        ImageSource IMTreeCoreData.Icon
        {
            get
            {
                // Only Folder items show a book. It is open only while a view is attached and
                // expanded; with no view it shows the closed book.
                if (this.e == Enum_HelpTreeItem.Folder)
                {
                    if (this.view?.IsExpand == true)
                        return Icon_BookOpen;
                    else
                        return Icon_Book;
                }
                return Icon_Page;
            }
        }

        /// <summary>
        /// 悬浮预览
        /// </summary>
        object IMTreeCoreData.ToolTipPreview
        {
            get { return null; }
        }

        /// <summary>
        /// 悬浮详细
        /// </summary>
        object IMTreeCoreData.ToolTip
        {
            get { return null; }
        }

        /// <summary>
        /// 选中判定
        /// </summary>
        /// <param name="that"></param>
        /// <returns></returns>
        bool IMTreeCoreData.CanSelectWith(IMTreeCoreData _that)
        {
            // Help items never select together with other items, and the members below likewise
            // refuse dragging, dropping and context menus. Their drop methods do nothing, so the
            // catalog tree cannot be edited from the view.
            return false;
        }

        /// <summary>
        /// 拖拽判定（开始）
        /// </summary>
        /// <returns></returns>
        bool IMTreeCoreData.CanDrag()
        {
            return false;
        }

        /// <summary>
        /// 拖拽判定（结束）
        /// </summary>
        /// <param name="that"></param>
        /// <returns></returns>
        bool IMTreeCoreData.CanDrop(IMTreeCoreData _that)
        {
            return false;
        }

        /// <summary>
        /// 文件名拖拽判定（结束）
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        bool IMTreeCoreData.CanDrop(string filename)
        {
            return false;
        }

        /// <summary>
        /// 拖拽集合判定
        /// </summary>
        /// <param name="thats"></param>
        /// <returns></returns>
        bool IMTreeCoreData.CanDropRange(IEnumerable<IMTreeCoreData> thats)
        {
            return false;
        }

        /// <summary>
        /// 拖拽实施
        /// </summary>
        /// <param name="that"></param>
        void IMTreeCoreData.Drop(IMTreeCoreData _that)
        {
        }

        /// <summary>
        /// 文件名拖拽实施
        /// </summary>
        /// <param name="filename"></param>
        void IMTreeCoreData.Drop(string filename)
        {
        }

        /// <summary>
        /// 拖拽实施
        /// </summary>
        /// <param name="thats"></param>
        void IMTreeCoreData.DropRange(IEnumerable<IMTreeCoreData> thats)
        {
        }

        /// <summary>
        /// 右键菜单判定
        /// </summary>
        /// <returns></returns>
        bool IMTreeCoreData.CanContextMenu()
        {
            return false;
        }

        /// <summary>
        /// 获取命令集合
        /// </summary>
        /// <returns></returns>
        IList<System.Windows.Input.ICommand> IMTreeCoreData.GetCommands()
        {
            // Returns a fresh empty list rather than null, so callers can enumerate it without a
            // check.
            return new List<System.Windows.Input.ICommand>();
        }

        /// <summary>
        /// 名称对比
        /// 对比规则：E、Filename
        /// </summary>
        /// <param name="that">另一个对象</param>
        /// <returns>对比结果。如果返回0则表示相等。</returns>
        public int CompareTo(IHelpTreeItem that)
        {
            int result = 0;

            // Orders first by kind, then by Filename using the culture-sensitive string.CompareTo.
            // Name is not compared, so two items of the same kind with the same file compare as 0.
            // A null that, or a null Filename on this item, throws NullReferenceException.
            result = this.E.CompareTo(that.E);
            if (result != 0) return result;

            result = this.Filename.CompareTo(that.Filename);
            if (result != 0) return result;

            return 0;
        }

        /// <summary>
        /// 获取类型对比结果
        /// </summary>
        /// <param name="other">比对参数</param>
        /// <returns></returns>
        int IComparable<IMTreeCoreData>.CompareTo(IMTreeCoreData other)
        {
            // A null argument sorts before this item.
            if (other == null)
                return 1;

            // Data that is not a help item is ordered by comparing the GUIDs of the two runtime
            // types. This groups items by type in a fixed but arbitrary order.
            if (!(other is IHelpTreeItem))
                return this.GetType().GUID.CompareTo(other.GetType().GUID);

            return this.CompareTo((IHelpTreeItem)other);
        }
        #endregion

        #region 复制

        /// <summary>
        /// 克隆类型有
        /// 完全克隆。
        /// </summary>
        /// <param name="_parent">父对象。</param>
        /// <returns></returns>
        public HelpTreeItem Clone(HelpTreeItem _parent)
        {
            HelpTreeItem result = new HelpTreeItem(_parent);
            // The copy starts as a new item under _parent. It gets no view and no floating flag,
            // because Load does not copy them.
            result.Load(this);

            // Each child is cloned with the new item as its parent, so the copy shares no item
            // objects with the original tree.
            foreach (var item in this.children)
                result.children.Add(item.Clone(result));

            return result;
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        IHelpTreeItem IHelpTreeItem.Clone()
        {
            // Produces a detached copy whose root has no parent.
            return this.Clone(null);
        }

        /// <summary>
        /// 复制属性
        /// </summary>
        /// <param name="that"></param>
        public void Load(HelpTreeItem that)
        {
            // Writes the fields directly, bypassing _SetName and _SetHitCount, so no
            // PropertyChanged is raised for the copied values.
            this.e = that.e;
            this.name = that.name;
            this.filename = that.filename;
            this.hitcount = that.hitcount;
        }

        /// <summary>
        /// 设置可视化树
        /// </summary>
        /// <param name="tree"></param>
        public void Setup(MTreeCore tree)
        {
            // The node's data is set to this item before any children are added. The recursion
            // then lets each child fill the node that tree.Add returns for it.
            tree.Data = this;

            // 非根节点且有下级时默认折叠。
            if (tree.Parent != null && this.children.Count > 0)
                tree.IsExpand = false;

            foreach (var item in this.children)
            {
                var treeitem = tree.Add(item);
                item.Setup(treeitem);
            }
        }

        #endregion

        #region 绘制

        #region IViewIChip

        /// <summary>
        /// 视图属性通知
        /// </summary>
        /// <param name="name"></param>
        protected void IvProp(string name)
        {
            // 属性状态信息通知
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        #endregion

        #region 全局事件

        /// <summary>
        /// 属性状态信息通知
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region 控件逻辑

        /// <summary>
        /// 鼠标选中
        /// </summary>
        public void IvSelect()
        {
        }

        /// <summary>
        /// 鼠标双击
        /// </summary>
        public void IvDoubleClick()
        {
            // Floating items do nothing here. In floating mode, HelpView opens the file from its
            // own double-click handler instead.
            if (this.isfloating)
                return;

            // When Common.App.MC.IsHelpOnly is set, the file goes straight to MW.Help_Enter.
            // Otherwise the first help tab is used, or the help home page if there is none; it is
            // shown and then asked to enter this file.
            if (Common.App.MC.IsHelpOnly)
            {
                Common.App.MW.Help_Enter(this.filename);
            }
            else
            {
                var help = Common.App.MW.MainTab.Help_First();
                if (help == null)
                    help = Common.App.MW.GetHelpHomePage();
                Common.App.MW.MainTab.Item_Show(help);
                Common.App.MW.MainTab.Help_Enter(this.filename);
            }
        }

        /// <summary>
        /// 键盘回车（仅当重命名不可用）
        /// </summary>
        public void IvKeyEnter()
        {
        }

        /// <summary>
        /// 重命名（标题）
        /// </summary>
        /// <param name="newname">新的标题</param>
        public void IvRename(string newname)
        {
        }

        /// <summary>
        /// 视图属性绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsExpand matters, because it switches a folder's icon between the open and
            // closed book.
            if (e.PropertyName == "IsExpand")
            {
                this.IvProp("Icon"); // 可视化通知
            }
        }
        #endregion

        #endregion
    }
}
