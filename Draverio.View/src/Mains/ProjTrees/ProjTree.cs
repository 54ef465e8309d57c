/*
 * Shows a project's contents as a tree inside a dockable panel, driven by three models exposed as
 * dependency properties: the main project, a 2D-CAD project and an upper-screen project. When the
 * main project is replaced, handlers are moved from the old instance to the new one, then Reset
 * and LoadFile rebuild the tree. A CAD change saves the folder state, rebuilds the structure,
 * resets and restores the folders. An upper-screen change re-subscribes its handlers and rebuilds.
 * Selecting a node picks a context menu from the node's folder kind and entry kind, while static
 * helpers build folder nodes and the disposal helpers tear subtrees down depth-first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.IO;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.UDVs;
using Draverio.Common.UI.TreeViews;
using Draverio.View.CAD;
using Draverio.View.CodeSys.Libraries;

namespace Draverio.View.Mains.ProjTrees {
    /// <summary>
    /// ProjTree.xaml 的交互逻辑
    /// </summary>
    public partial class ProjTree : UserControl, Draverio.Dock.IMDockContent, INotifyPropertyChanged {
        #region 静态字段

        /// <summary>
        /// 嵌入图标。
        /// </summary>
        public static System.Windows.Media.ImageSource DockIcon;
        /// <summary>
        /// 梯形图插入的序号。
        /// </summary>
        public static readonly Dictionary<ILad, int> LadInsertIndics;
        /// <summary>
        /// 功能块插入的序号。
        /// </summary>
        public static readonly Dictionary<IFuncBlock, int> FbkInsertIndics;
        /// <summary>
        /// ST块插入的序号。
        /// </summary>
        public static readonly Dictionary<ISt, int> StInsertIndics;
        /// <summary>
        /// 项目属性。
        /// </summary>
        public static readonly DependencyProperty ProjectProperty;
        /// <summary>
        /// 2D-CAD 项目属性。
        /// </summary>
        public static readonly DependencyProperty CADProjectProperty;
        /// <summary>
        /// 上位界面项目属性。
        /// </summary>
        public static readonly DependencyProperty UDVProjectProperty;
        /// <summary>
        /// 冻结属性。
        /// </summary>
        public static readonly DependencyProperty IsFreezeProperty;
        /// <summary>
        /// 查询属性。
        /// </summary>
        public static readonly DependencyProperty IsFindingProperty;
        /// <summary>
        /// 选中项目属性。
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty;

        /// <summary>
        /// 搜索文本属性。
        /// </summary>
        public static readonly DependencyProperty FindTextProperty;
        #endregion

        #region 静态构造函数

        /// <summary>
        /// Runs once per AppDomain before the first ProjTree is created or any static member is
        /// touched. The three insert-index dictionaries created here are static, so every ProjTree
        /// instance shares the same tables. Each Register call pairs a default value with a static
        /// change callback. That callback forwards to a protected virtual method on the instance,
        /// so a subclass can change the reaction without registering the property again.
        /// </summary>
        static ProjTree() {
            // The pack URI loads the PNG as a resource compiled into the Draverio.View assembly,
            // not from a file on disk.
            DockIcon = new System.Windows.Media.Imaging.BitmapImage(new Uri($"pack://application:,,,/Draverio.View;component/Images/Icon/ProjTree.png"));
            LadInsertIndics = new Dictionary<ILad, int>();
            FbkInsertIndics = new Dictionary<IFuncBlock, int>();
            StInsertIndics = new Dictionary<ISt, int>();
            // A null default means a freshly constructed tree has no project. The change callback
            // fires only when a real value is later assigned, or when an assignment differs from
            // the current value.
            ProjectProperty = DependencyProperty.Register(nameof(Project), typeof(IProject)
                                                          , typeof(ProjTree)
                                                          , new PropertyMetadata(null, OnPropertyChanged_Project));
            CADProjectProperty = DependencyProperty.Register(nameof(CADProject), typeof(ICAD)
                                                             , typeof(ProjTree)
                                                             , new PropertyMetadata(null, OnPropertyChanged_CADProject));
            UDVProjectProperty = DependencyProperty.Register(nameof(UDVProject), typeof(IUDVProject)
                                                             , typeof(ProjTree)
                                                             , new PropertyMetadata(null, OnPropertyChanged_UDVProject));
            // Both boolean properties default to false, so a new tree starts unfrozen and not
            // searching.
            IsFreezeProperty = DependencyProperty.Register(nameof(IsFreeze), typeof(bool)
                                                           , typeof(ProjTree)
                                                           , new PropertyMetadata(false, OnPropertyChanged_IsFreeze));
            IsFindingProperty = DependencyProperty.Register(nameof(IsFinding), typeof(bool)
                                                            , typeof(ProjTree)
                                                            , new PropertyMetadata(false, OnPropertyChanged_IsFinding));
            SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object)
                                                               , typeof(ProjTree)
                                                               , new PropertyMetadata(null, OnPropertyChanged_SelectedItem));
            FindTextProperty = DependencyProperty.Register(nameof(FindText), typeof(string)
                                                           , typeof(ProjTree)
                                                           , new PropertyMetadata(string.Empty, OnPropertyChanged_FindText));
            // Freezing makes the bitmap immutable. WPF then lets one image instance be shared by
            // every panel and read from any thread; without it, the shared static icon would stay
            // tied to the thread that created it.
            DockIcon.Freeze();
        }

        #endregion

        #region 静态函数

        /// <summary>
        /// 创建文件夹。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>文件夹。</returns>
        protected static ProjTreeItem _CreateFolder(string name) {
            // The node and its folder data reference each other: the folder is built with the
            // node, then set as the node's Data. This helper and the four below differ only in the
            // Enum_ProjTreeFolder kind passed here. The kind is fixed at None, Sub, FuncBlock,
            // StBlock or GCode, never Reference, so none of these folders can match the
            // library-folder branch in OnSelectedItemChanged.
            var tree = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.None, name);
            var data = new ProjTreeFolder(tree, name);
            tree.Data = data;
            return tree;
        }

        /// <summary>
        /// 创建文件夹。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>文件夹。</returns>
        protected static ProjTreeItem _CreateSubProgramFolder(string name) {
            // Same pairing as _CreateFolder, but tagged with the Sub folder kind.
            var tree = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.Sub, name);
            var data = new ProjTreeFolder(tree, name);
            tree.Data = data;
            return tree;
        }

        /// <summary>
        /// 创建功能块文件夹。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>文件夹。</returns>
        protected static ProjTreeItem _CreateFuncBlockFolder(string name) {
            // Same pairing, tagged with the FuncBlock folder kind.
            var tree = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.FuncBlock, name);
            var data = new ProjTreeFolder(tree, name);
            tree.Data = data;
            return tree;
        }

        /// <summary>
        /// 创建ST块文件夹。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>文件夹。</returns>
        protected static ProjTreeItem _CreateStBlockFolder(string name) {
            // Same pairing, tagged with the StBlock folder kind.
            var tree = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.StBlock, name);
            var data = new ProjTreeFolder(tree, name);
            tree.Data = data;
            return tree;
        }

        /// <summary>
        /// 创建GCode文件夹。
        /// </summary>
        /// <param name="name">名称。</param>
        /// <returns>文件夹。</returns>
        protected static ProjTreeItem _CreateGCodeFolder(string name) {
            // Same pairing, tagged with the GCode folder kind.
            var tree = new ProjTreeItem(Enum_ProjTreeItem.Folder, Enum_ProjTreeFolder.GCode, name);
            var data = new ProjTreeFolder(tree, name);
            tree.Data = data;
            return tree;
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数。
        /// </summary>
        public ProjTree() {
            // The listened collections and the blink counter are allocated before the XAML and the
            // structure are built, so they already exist when either of those runs.
            this.listenedlads = new List<ILad>();
            this.listenedfbks = new List<IFuncBlock>();
            this.listenedsts = new List<ISt>();
            this.fbkcounter = new Dictionary<IFuncBlock, int>();

            // InitializeComponent creates the named elements UI_Tree and UI_FindTree, so it must
            // run before the structure, the commands or the focus bindings touch them.
            InitializeComponent();
            InitializeStructure();
            InitializeCommands();

            // Loaded and Unloaded are wired last, after the control is fully built.
            this.Loaded += OnLoaded;
            this.Unloaded += OnUnloaded;
            // Both the main tree and the search-result tree are bound, so either can receive
            // keyboard focus through the control.
            KeyboardExtension.FocusBinding(this, UI_Tree);
            KeyboardExtension.FocusBinding(this, UI_FindTree);
        }
        #endregion

        #region 成员变量

        /// <summary>
        /// 工程入口。
        /// </summary>
        private ProjTreeItem prjentry;
        /// <summary>
        /// 梯形图组件入口。
        /// </summary>
        private ProjTreeItem prgentry;
        /// <summary>
        /// 主线入口。
        /// </summary>
        private ProjTreeItem mainentry;
        /// <summary>
        /// 子程序入口。
        /// </summary>
        private ProjTreeItem sbrentry;
        /// <summary>
        /// 功能块人口。
        /// </summary>
        private ProjTreeItem fbkentry;
        /// <summary>
        /// ST组件人口。
        /// </summary>
        private ProjTreeItem stentry;
        /// <summary>
        /// 引用组件入口。
        /// </summary>
        private ProjTreeItem refentry;
        /// <summary>
        /// ModBus组件入口。
        /// </summary>
        private ProjTreeItem mbsentry;
        /// <summary>
        /// SDO ModBus组件入口。
        /// </summary>
        private ProjTreeItem sdombsentry;
        /// <summary>
        /// 内部元素组件入口。
        /// </summary>
        private ProjTreeItem valelem;
        /// <summary>
        /// 内部初始化变量组件入口。
        /// </summary>
        private ProjTreeItem valinit;
        /// <summary>
        /// 内部监控变量组件入口。
        /// </summary>
        private ProjTreeItem valmoni;

        /// <summary>
        /// AI相关组件入口。
        /// </summary>
        private ProjTreeItem aichats;
        /// <summary>
        /// 硬件设备组件入口。
        /// </summary>
        private ProjTreeItem instentry;
        /// <summary>
        /// MC硬件设备组件入口。
        /// </summary>
        private ProjTreeItem mc_deviceentry;
        /// <summary>
        /// MC逻辑控制器组件入口。
        /// </summary>
        private ProjTreeItem mc_plcentry;
        /// <summary>
        /// MC坐标轴组件入口。
        /// </summary>
        private ProjTreeItem mc_axisentry;
        /// <summary>
        /// MC运动组件入口。
        /// </summary>
        private ProjTreeItem mc_motionentry;
        /// <summary>
        /// MC输入输出组件入口。
        /// </summary>
        private ProjTreeItem mc_ioentry;
        /// <summary>
        /// MC以太网总线组件入口。
        /// </summary>
        private ProjTreeItem mc_ethercatmasteentry;
        /// <summary>
        /// MC GCode文件组件入口。
        /// </summary>
        private ProjTreeItem mc_gcodeentry;
        /// <summary>
        /// MC 本地代码组件入口。
        /// </summary>
        private ProjTreeItem mc_gcodelocalentry;
        /// <summary>
        /// MC 远程代码组件入口。
        /// </summary>
        private ProjTreeItem mc_gcoderemoteentry;

        /// <summary>
        /// UDV 项目组件入口。
        /// </summary>
        private ProjTreeItem udv_prjentry;
        /// <summary>
        /// UDV 界面组件入口。
        /// </summary>
        private ProjTreeItem udv_srnentry;
        /// <summary>
        /// UDV 窗口组件入口。
        /// </summary>
        private ProjTreeItem udv_wndentry;
        /// <summary>
        /// UDV 数据历史组件入口。
        /// </summary>
        private ProjTreeItem udv_hisentry;
        /// <summary>
        /// UDV 数据报警入口。
        /// </summary>
        private ProjTreeItem udv_altentry;

        /// <summary>
        /// 默认右键菜单。
        /// </summary>
        private ContextMenu ctxmenu_default;
        /// <summary>
        /// 库文件右键菜单。
        /// </summary>
        private ContextMenu ctxmenu_libraryfolder;
        /// <summary>
        /// 库文件右键菜单。
        /// </summary>
        private ContextMenu ctxmenu_library;
        /// <summary>
        /// 以太网主站右键菜单。
        /// </summary>
        private ContextMenu ctxmenu_ethercatmaste;
        /// <summary>
        /// 以太网从站右键菜单。
        /// </summary>
        private ContextMenu ctxmenu_ethercatslave;

        /// <summary>
        /// 逻辑控制器右键菜单。
        /// </summary>
        private ContextMenu ctxmenu_inst;

        //附加菜单
        /// <summary>
        /// 增加菜单分隔符。
        /// </summary>
        private Separator sp_add;
        /// <summary>
        /// 增加菜单。
        /// </summary>
        private MenuItem mi_add;
        /// <summary>
        /// 增加菜单的程序组。
        /// </summary>
        private MenuItem mi_add_program;
        /// <summary>
        /// 增加菜单的子网络块。
        /// </summary>
        private MenuItem mi_add_network;
        /// <summary>
        /// 增加菜单的函数块。
        /// </summary>
        private MenuItem mi_add_funcblock;
        /// <summary>
        /// 增加菜单的ST块。
        /// </summary>
        private MenuItem mi_add_stblock;
        /// <summary>
        /// 增加菜单的ModBus块。
        /// </summary>
        private MenuItem mi_add_modbus;
        /// <summary>
        /// 增加菜单的ModBus SDO块。
        /// </summary>
        private MenuItem mi_add_sdo_modbus;
        /// <summary>
        /// 增加菜单的文件夹。
        /// </summary>
        private MenuItem mi_add_folder;
        /// <summary>
        /// 增加菜单的UDV界面。
        /// </summary>
        private MenuItem mi_add_udv_screen;
        /// <summary>
        /// 增加菜单的UDV窗口。
        /// </summary>
        private MenuItem mi_add_udv_window;
        /// <summary>
        /// 增加菜单的UDV数据历史。
        /// </summary>
        private MenuItem mi_add_udv_history;
        /// <summary>
        /// 增加菜单的UDV位报警。
        /// </summary>
        private MenuItem mi_add_udv_bitalert;
        /// <summary>
        /// 增加菜单的UDV比较报警。
        /// </summary>
        private MenuItem mi_add_udv_cmpalert;
        /// <summary>
        /// 增加菜单的UDV故障报警。
        /// </summary>
        private MenuItem mi_add_udv_disalert;
        /// <summary>
        /// 增加菜单的运动坐标轴。
        /// </summary>
        private MenuItem mi_add_mc_plcaxis;

        //删除菜单
        /// <summary>
        /// 设为隐藏和删除菜单。
        /// </summary>
        private MenuItem mi_set_unvisible;

        /// <summary>
        /// 是否忽略地址。
        /// </summary>
        private bool ignorepath;

        /// <summary>
        /// 监听梯形图集合。
        /// </summary>
        private List<ILad> listenedlads;
        /// <summary>
        /// 监听功能块集合。
        /// </summary>
        private List<IFuncBlock> listenedfbks;
        /// <summary>
        /// 监听功能块集合。
        /// </summary>
        private List<ISt> listenedsts;

        /// <summary>
        /// 闪烁文件的定时器。
        /// </summary>
        private System.Windows.Threading.DispatcherTimer fbktimer;
        /// <summary>
        /// 文件闪烁计数器。
        /// </summary>
        private Dictionary<IFuncBlock, int> fbkcounter;

        /// <summary>
        /// 最后一次文件夹数据。
        /// </summary>
        private Dictionary<string, IProjTreeFolder> lastfolders;
        /// <summary>
        /// 与上一次比较的文件夹数据。
        /// </summary>
        private Dictionary<string, IProjTreeFolder> cmpsavefolders;
        #endregion

        #region 依赖属性

        /// <summary>
        /// 项目。
        /// </summary>
        public IProject Project {
            // The getter casts the stored object back to IProject. A null project is returned as
            // null.
            get { return (IProject)GetValue(ProjectProperty); }
            set { SetValue(ProjectProperty, value); }
        }

        /// <summary>
        /// The is-check filters out any other DependencyObject that might reach this callback. It
        /// then hands the old and new values to the instance so a subclass can override the
        /// reaction.
        /// </summary>
        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is ProjTree tree) {
                tree.OnProjectChanged(e);
            }
        }

        /// <summary>
        /// 项目改变时调用。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e) {
            // Handlers come off the old project before they go on the new one. Without this, a
            // replaced project would keep firing into this tree and would stay reachable through
            // its event delegates.
            if (e.OldValue is IProject oldProject) {
                oldProject.PropertyChanging -= OnProjectPropertyChanging;
                oldProject.PropertyChanged -= OnProjectPropertyChanged;
                oldProject.LadChanged -= OnLadCollectionChanged;
                oldProject.FbkChanged -= OnFbkCollectionChanged;
                oldProject.PbkChanged -= OnPbkCollectionChanged;
                oldProject.LibChanged -= OnLibCollectionChanged;
                oldProject.StChanged -= OnStCollectionChanged;
                (oldProject.Modbus).CollectionChanged -= OnModbusChildrenChanged;
                (oldProject.SDOModbus).CollectionChanged -= OnSDOModbusChildrenChanged;
                // The motion-control part is optional. When MC is null, the G-code file, remote
                // file, ladder-axis and EtherCAT slave handlers are neither attached nor detached.
                // The same check on both sides keeps attach and detach symmetric.
                if (oldProject.MC != null) {
                    oldProject.MC.GCC.FileChanged -= OnGFileCollectionChanged;
                    oldProject.MC.GCC.RemoteFileChanged -= OnGRemoteFileCollectionChanged;
                    (oldProject.MC.LAC).CollectionChanged -= OnLadderAxisCollectionChanged;
                    (oldProject.MC.LBC.EtherCat).SlavesChanged -= OnEtherCatSlaveCollectionChanged;
                }
            }
            // The handler set attached here mirrors the detach block above, member for member, so
            // swapping projects never leaves a handler registered twice.
            if (e.NewValue is IProject newProject) {
                newProject.PropertyChanging += OnProjectPropertyChanging;
                newProject.PropertyChanged += OnProjectPropertyChanged;
                newProject.LadChanged += OnLadCollectionChanged;
                newProject.FbkChanged += OnFbkCollectionChanged;
                newProject.PbkChanged += OnPbkCollectionChanged;
                newProject.LibChanged += OnLibCollectionChanged;
                newProject.StChanged += OnStCollectionChanged;
                (newProject.Modbus).CollectionChanged += OnModbusChildrenChanged;
                (newProject.SDOModbus).CollectionChanged += OnSDOModbusChildrenChanged;
                if (newProject.MC != null) {
                    newProject.MC.GCC.FileChanged += OnGFileCollectionChanged;
                    newProject.MC.GCC.RemoteFileChanged += OnGRemoteFileCollectionChanged;
                    (newProject.MC.LAC).CollectionChanged += OnLadderAxisCollectionChanged;
                    (newProject.MC.LBC.EtherCat).SlavesChanged += OnEtherCatSlaveCollectionChanged;
                }
            }
            // Reset and LoadFile run even when the new value is null, so clearing the project also
            // rebuilds the tree for the empty state.
            Reset();
            LoadFile();
        }

        /// <summary>
        /// 2D-CAD 项目。
        /// </summary>
        public ICAD CADProject {
            // The getter casts the stored object back to ICAD. A null value is returned as null.
            get { return (ICAD)GetValue(CADProjectProperty); }
            set { SetValue(CADProjectProperty, value); }
        }

        /// <summary>
        /// The callback forwards to the instance in the same way as the project callback.
        /// </summary>
        private static void OnPropertyChanged_CADProject(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is ProjTree tree) {
                tree.OnCADProjectChanged(e);
            }
        }

        /// <summary>
        /// 2D-CAD 项目改变时调用。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected virtual void OnCADProjectChanged(DependencyPropertyChangedEventArgs e) {
            // No events are wired for the CAD model in this method. The folder state is captured
            // before the structure is rebuilt and is put back only after Reset, so the rebuild
            // does not discard it.
            SaveFolders();
            InitializeStructure();
            Reset();
            RestoreFolders();
        }

        /// <summary>
        /// 上位界面项目。
        /// </summary>
        public IUDVProject UDVProject {
            // The getter casts the stored object back to IUDVProject. A null value is returned as
            // null.
            get { return (IUDVProject)GetValue(UDVProjectProperty); }
            set { SetValue(UDVProjectProperty, value); }
        }

        /// <summary>
        /// The callback forwards to the instance in the same way as the project callback.
        /// </summary>
        private static void OnPropertyChanged_UDVProject(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is ProjTree tree) {
                tree.OnUDVProjectChanged(e);
            }
        }

        /// <summary>
        /// 上位界面项目改变时调用。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected virtual void OnUDVProjectChanged(DependencyPropertyChangedEventArgs e) {
            // The same detach-then-attach pattern as the main project, applied to the screen,
            // window, history and alert collections.
            if (e.OldValue is IUDVProject oldProject) {
                oldProject.PropertyChanged -= OnUDVProjectPropertyChanged;
                oldProject.ScreensChanged -= OnUDVScreensCollectionChanged;
                oldProject.WindowsChanged -= OnUDVWindowsCollectionChanged;
                oldProject.HistoriesChanged -= OnUDVHistoriesCollectionChanged;
                oldProject.AlertsChanged -= OnUDVAlertsCollectionChanged;
            }
            if (e.NewValue is IUDVProject newProject) {
                newProject.PropertyChanged += OnUDVProjectPropertyChanged;
                newProject.ScreensChanged += OnUDVScreensCollectionChanged;
                newProject.WindowsChanged += OnUDVWindowsCollectionChanged;
                newProject.HistoriesChanged += OnUDVHistoriesCollectionChanged;
                newProject.AlertsChanged += OnUDVAlertsCollectionChanged;
            }
            // The structure is rebuilt and reset, but unlike the CAD path there is no folder save
            // and restore around it, and LoadFile is not called.
            InitializeStructure();
            Reset();
        }

        /// <summary>
        /// 是否冻结。
        /// </summary>
        public bool IsFreeze {
            // The getter unboxes the stored bool.
            get { return (bool)GetValue(IsFreezeProperty); }
            set { SetValue(IsFreezeProperty, value); }
        }

        /// <summary>
        /// The callback forwards to the instance in the same way as the other properties.
        /// </summary>
        private static void OnPropertyChanged_IsFreeze(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is ProjTree tree) {
                tree.OnIsFreezeChanged(e);
            }
        }

        /// <summary>
        /// 冻结状态改变时调用。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected virtual void OnIsFreezeChanged(DependencyPropertyChangedEventArgs e) {
            // The freeze state is pushed into both the main tree and the search tree, so they
            // always agree on it.
            UI_Tree.IsFreeze = IsFreeze;
            UI_FindTree.IsFreeze = IsFreeze;
        }

        /// <summary>
        /// 是否正在查询。
        /// </summary>
        public bool IsFinding {
            // The getter unboxes the stored bool.
            get { return (bool)GetValue(IsFindingProperty); }
            set { SetValue(IsFindingProperty, value); }
        }

        private static void OnPropertyChanged_IsFinding(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is ProjTree tree) {
                tree.OnIsFindingChanged(e);
            }
        }

        /// <summary>
        /// 查询状态改变时调用。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected virtual void OnIsFindingChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// 选中项目。
        /// </summary>
        public object SelectedItem {
            // The value is stored untyped, so any object can be assigned. The change handler acts
            // only when that object is an MTreeCore whose Data is an IProjTreeItem.
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// The callback forwards to the instance in the same way as the other properties.
        /// </summary>
        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is ProjTree tree) {
                tree.OnSelectedItemChanged(e);
            }
        }

        /// <summary>
        /// 选中项目改变时调用，根据项目类型设置右键菜单。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e) {
            // Checks run in order and the first match wins. The folder kind is tested before the
            // entry kind, so a library folder always gets the library-folder menu. The library,
            // EtherCAT and Inst checks come before the reference-ancestor test, so those entries
            // keep their menus even inside a referenced subtree.
            // The tree hands over its selected node (the XAML binds it); its data is the entry.
            if ((SelectedItem as MTreeCore)?.Data is IProjTreeItem item) {
                if (item.F == Enum_ProjTreeFolder.Reference) {
                    UI_Tree.ContextMenu = ctxmenu_libraryfolder;
                    return;
                }
                if (item.E == Enum_ProjTreeItem.Reference) {
                    UI_Tree.ContextMenu = ctxmenu_library;
                    return;
                }
                if (item.E == Enum_ProjTreeItem.MC_EtherCatMaster) {
                    UI_Tree.ContextMenu = ctxmenu_ethercatmaste;
                    return;
                }
                if (item.E == Enum_ProjTreeItem.MC_EtherCatSlave) {
                    UI_Tree.ContextMenu = ctxmenu_ethercatslave;
                    return;
                }
                if (item.E == Enum_ProjTreeItem.Inst) {
                    UI_Tree.ContextMenu = ctxmenu_inst;
                    return;
                }
                // Example: a program entry inside a referenced library has folder kind other than
                // Reference and none of the four entry kinds tested above. HasReferenceAncestor is
                // true, so the context menu becomes null and right-clicking shows nothing, rather
                // than the default menu.
                if (item.HasReferenceAncestor()) {
                    UI_Tree.ContextMenu = null;
                    return;
                }
                // An ordinary entry outside any referenced subtree gets the default menu.
                UI_Tree.ContextMenu = ctxmenu_default;
                return;
            }
            // The default menu is also used when nothing is selected, or when the selection is not
            // a tree node carrying an IProjTreeItem.
            UI_Tree.ContextMenu = ctxmenu_default;
        }

        /// <summary>
        /// 搜索文本。
        /// </summary>
        public string FindText {
            // The getter casts the stored object back to string.
            get { return (string)GetValue(FindTextProperty); }
            set { SetValue(FindTextProperty, value); }
        }

        /// <summary>
        /// The callback forwards to the instance in the same way as the other properties.
        /// </summary>
        private static void OnPropertyChanged_FindText(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is ProjTree tree) {
                tree.OnFindTextChanged(e);
            }
        }

        /// <summary>
        /// 搜索文本改变时调用。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected virtual void OnFindTextChanged(DependencyPropertyChangedEventArgs e) {
        }
        #endregion

        #region 停靠内容

        /// <summary>
        /// The interface is implemented explicitly, so Header and Icon are reachable only through
        /// IMDockContent. The header text comes from the shared localized resources.
        /// </summary>
        object Draverio.Dock.IMDockContent.Header {
            get { return Draverio.Common.Properties.Resources.Window_ProjTree; }
        }

        /// <summary>
        /// Every panel returns the same static frozen icon built in the static constructor.
        /// </summary>
        System.Windows.Media.ImageSource Draverio.Dock.IMDockContent.Icon {
            get { return DockIcon; }
        }
        #endregion

        #region 树释放

        /// <summary>
        /// 释放树及其所有子节点。
        /// </summary>
        /// <param name="tree">树节点。</param>
        protected void DisposeTree(MTreeCore tree) {
            // Teardown is post-order for the node's own data: its Data is disposed first and then
            // set to null so the node no longer holds a disposed object. After that each child
            // subtree is torn down recursively, and the node itself is disposed last.
            if (tree.Data is IDisposable disposable) {
                disposable.Dispose();
            }
            tree.Data = null;
            // The recursion walks the child collection without removing anything from it.
            // Detaching the children from their parent is left to the caller, as
            // ClearAndDisposeChildren does.
            foreach (MTreeCore child in tree.Children) {
                DisposeTree(child);
            }
            tree.Dispose();
        }

        /// <summary>
        /// 清空并释放所有子节点。
        /// </summary>
        /// <param name="tree">树节点。</param>
        protected void ClearAndDisposeChildren(MTreeCore tree) {
            // A null node is ignored, so callers can pass an entry field that was never built.
            if (tree == null) {
                return;
            }
            // The children are copied to a list before Clear empties the node. Without the copy
            // they could not be reached for disposal. Example: a node with three children yields a
            // three-item list, the node drops to zero children, and each of the three subtrees is
            // then disposed.
            List<MTreeCore> children = tree.Children.ToList();
            tree.Clear();
            foreach (MTreeCore child in children) {
                DisposeTree(child);
            }
        }
        #endregion
    }
}
