/*
 * Hosts the whole editor shell: the constructor creates every docked tool window and overlay
 * control up front, stacks ten transparent canvas layers over UI_MainCanvas, and wires this window
 * to app-wide singletons reached through Common.App. The type of the item selected in the main tab
 * is turned into a MainViewState by MainViewState_Update, and the change callback of that property
 * swaps the toolbar, the menu bar and the zoom Scale before calling UpdateDock. Closing goes
 * through Close, which first ends a running simulation or monitor session or asks about saving,
 * and only then closes the underlying Window.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.Collection;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.Printers;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Threads;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UI;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UI.Windows;
using Draverio.Dialogs;
using Draverio.Dialogs.Configs.Keys;
using Draverio.Extensions;
using Draverio.Extensions.Interfaces;
using Draverio.MarkDown;
using Draverio.Simulate.View;
using Draverio.View.CAD;
using Draverio.View.CodeSys.Mains;
using Draverio.View.GXWorks3;
using Draverio.View.Mains.Compares;
using Draverio.View.Mains.ErrorLists;
using Draverio.View.Mains.Finds;
using Draverio.View.Mains.HelpTrees;
using Draverio.View.Mains.Ladders;
using Draverio.View.Mains.MainTabs;
using Draverio.View.Mains.MenuBars;
using Draverio.View.Mains.Outputs;
using Draverio.View.Mains.ProjTrees;
using Draverio.View.Mains.Singles;
using Draverio.View.Mains.Startup;
using Draverio.View.Mains.ValLists;
using Draverio.View.Mains.Windows;
using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.Ladders.Lines;
using Draverio.View.Programs.SFCs;
using Draverio.View.UDVs.Editors;

namespace Draverio
{
    /// <summary>
    /// Main window of the application.
    /// </summary>
    public partial class MainWindow : CustomWindow, IMainWindow, IQList<Canvas>
    {
        #region Field
        /// <summary>
        /// Static, so one value is shared by every instance of the window.
        /// </summary>
        public static MenuBarTree MenuBar_DefaultTree;

        /// <summary>
        /// Set to true on entry to OnMainViewStateChanged and back to false after UpdateDock, so it
        /// reads true while the toolbar, menu bar and dock layout are being swapped.
        /// </summary>
        private bool ismainviewstatechanging;
        private int datagriddashtick;

        /// <summary>
        /// Overlay controls that the constructor places on the canvas layers: widget on layer 9
        /// (topmost), filebutton and topleftmask on 2, filepopup on 3, datagridexpand and backanim
        /// on 0.
        /// </summary>
        internal MainWindowWidget widget;
        internal SingleUsedWidget suwidget;
        private TopLeftButton filebutton;
        private TopLeftMask topleftmask;
        private FilePopup filepopup;
        private LadTextLinePopup ladvalpopup;
        private MDataGridDragExpandView datagridexpand;
        private BackworkAnimationView backanim;

        /// <summary>
        /// All three timers are left null by the constructor.
        /// </summary>
        private DispatcherTimer timer;
        private DispatcherTimer slowtimer;
        private DispatcherTimer minutetimer;

        /// <summary>
        /// Docked tool windows, all created eagerly in the constructor so they exist before any
        /// binding or event handler refers to them.
        /// </summary>
        internal MainTab maintab;
        internal ProjTree projtree;
        internal ValElemWindow valelem;
        internal ValInitWindow valinit;
        internal ValMoniWindow valmoni;
        internal InteractionWindow iaview;
        internal ErrorListWindow errorlist;
        internal LadArgsWindow ladargs;
        internal BreakpointListView breakpoint;
        internal FindWindow find;
        internal ReplaceWindow replace;
        internal OutputWindow output;
        internal Draverio.View.Programs.SFCs.SfcView sfcview;
        internal HelpTree helptree;
        internal PousTreeView poustree;
        internal CsDeviceTreeView csdevicetree;
        internal CsStructTreeView csstructtree;
        internal CsVisualTreeView csvisualtree;
        internal CsResourcesTreeView csresourcestree;
        internal CsToolBoxTreeView cstoolboxtree;
        internal CompareWindow compare;
        internal UDVToolBox udvtoolbox;
        internal Draverio.View.Mains.ValLists.CommDebuggerWindow comdbg;
        internal ScrollBarMouseEventHandler scrollmouseh;

        private bool reseting_exec;
        private List<IValElemList> reseting_elemlists = new List<IValElemList>();
        private Futex reseting_elemlists_futex = new Futex();

        private int minrem_save;
        private int minrem_autobackup;
        private int minrem_compile;
        /// <summary>
        /// Set to true by both closing paths (the save callback in Close, and ForceClose) just
        /// before the base Window.Close runs.
        /// </summary>
        private bool isclosed;

        /// <summary>
        /// cvs and cvticks are parallel lists with one entry per overlay layer; the layer number
        /// passed to Add is an index into both, so valid layers are 0 to 9.
        /// </summary>
        private List<Canvas> cvs;
        private List<int> cvticks;
        private List<DialogContext> dialogcontexts;
        private List<Window> dialogs;
        private MMessageBox msgbox;

        /// <summary>
        /// SpinLock is a mutable struct, so it must stay a field and be used in place; a copy would
        /// have its own separate lock state.
        /// </summary>
        private SpinLock underspinlock;
        private List<MUnderBox> unders;
        private List<MUnderBox> underfrees;
        private int undercount;

        private List<DockStatus> dockstatus;
        private Dictionary<IExtensionDockLayout, ExtensionDockStatus> ext_dockstatus;
        private bool _fbk_textchanged;

        internal MainWindow This;
        /// <summary>
        /// Parent of the ten overlay layers; it is read only after InitializeComponent, so it has
        /// to be non-null by then.
        /// </summary>
        internal Canvas UI_MainCanvas;
        #endregion

        #region Constructor
        /// <summary>
        /// The order matters: controls and tool windows are created first, then InitializeComponent
        /// runs, then the layers are built on UI_MainCanvas, and only then are overlays added and
        /// bindings made that point at those already-created objects.
        /// </summary>
        public MainWindow()
        {
            cvs = new List<Canvas>();
            cvticks = new List<int>();
            widget = new MainWindowWidget();
            suwidget = new SingleUsedWidget();
            filebutton = new TopLeftButton();
            topleftmask = new TopLeftMask();
            filepopup = new FilePopup();
            ladvalpopup = new LadTextLinePopup();
            datagridexpand = new MDataGridDragExpandView();
            backanim = new BackworkAnimationView();
            dialogs = new List<Window>();
            dialogcontexts = new List<DialogContext>();
            unders = new List<MUnderBox>();
            underfrees = new List<MUnderBox>();
            undercount = 0;
            timer = null;
            slowtimer = null;
            minutetimer = null;

            maintab = new MainTab();
            projtree = new ProjTree();
            valelem = new ValElemWindow();
            valinit = new ValInitWindow();
            valmoni = new ValMoniWindow();
            iaview = new InteractionWindow();
            errorlist = new ErrorListWindow();
            ladargs = new LadArgsWindow();
            breakpoint = new BreakpointListView();
            find = new FindWindow();
            replace = new ReplaceWindow();
            output = new OutputWindow();
            sfcview = new Draverio.View.Programs.SFCs.SfcView();
            helptree = new HelpTree();
            poustree = new PousTreeView();
            csdevicetree = new CsDeviceTreeView();
            csstructtree = new CsStructTreeView();
            csvisualtree = new CsVisualTreeView();
            csresourcestree = new CsResourcesTreeView();
            cstoolboxtree = new CsToolBoxTreeView();
            compare = new CompareWindow();
            udvtoolbox = new UDVToolBox();
            comdbg = new Draverio.View.Mains.ValLists.CommDebuggerWindow();
            scrollmouseh = new ScrollBarMouseEventHandler(this);

            // Publishes this window's SFC view app-wide, so code outside the window reaches this
            // same instance.
            Common.App.SV = sfcview;

            // Five commanders are registered in a fixed order: main, ladder, GX Works 3 ladder,
            // CAD and extension.
            Commanders = new ObservableCollection<IMCommander>();
            Commanders.Add(new MainCommander());
            Commanders.Add(new LadCommander());
            Commanders.Add(new GXW3LadCommander());
            Commanders.Add(new CADCommander());
            Commanders.Add(new ExtensionCommander());

            SourceInitialized += MainWindow_SourceInitialized;
            InitializeComponent();
            InitializeCommands();
            Title = Common.App.Name;
            // SystemParameters.PrimaryScreenWidth and PrimaryScreenHeight are in
            // device-independent units, so the maximized size follows the primary screen as WPF
            // measures it, not in raw pixels.
            MaximizeSize = new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);

            // Builds the ten overlay layers, indexes 0 to 9, each with a tick count of 0. One-way
            // bindings to the ActualWidth and ActualHeight of UI_MainCanvas make every layer
            // resize with the window. InvalidateCanvasOrder then runs once after all ten layers
            // exist.
            for (int i = 0; i < 10; i++)
            {
                Canvas layer = new Canvas();
                cvs.Add(layer);
                cvticks.Add(0);
                UI_MainCanvas.Children.Add(layer);
                layer.SetBinding(FrameworkElement.WidthProperty, new Binding("ActualWidth") { Source = UI_MainCanvas, Mode = BindingMode.OneWay });
                layer.SetBinding(FrameworkElement.HeightProperty, new Binding("ActualHeight") { Source = UI_MainCanvas, Mode = BindingMode.OneWay });
            }
            InvalidateCanvasOrder();
            InitializeUnder();

            widget.LocationChanged += Widget_LocationChanged;
            widget.MainWindow = this;
            suwidget.MainWindow = this;
            filebutton.Click += FileButton_Click;
            filepopup.LeftClick += Filepopup_LeftClick;
            filepopup.RecentOpened += Filepopup_RecentOpened;
            // The file popup and the data-grid drag view start collapsed and are shown later on
            // demand.
            filepopup.Visibility = Visibility.Collapsed;
            datagridexpand.Visibility = Visibility.Collapsed;

            maintab.SelectionChanged += Maintab_SelectionChanged;
            maintab.HomeClick += Maintab_HomeClick;
            maintab.HomeOpened += MainTab_HomeOpened;
            maintab.ItemShowing += MainTab_ItemShowing;
            maintab.ItemHiding += MainTab_ItemHiding;
            maintab.MarkDownProvider = new MMarkDownProvider();

            // Subscribes to app-wide sources so that plugin command changes and CAD editor
            // property changes reach this window.
            Common.App.MC.Plugins.PluginCommandsChanged += OnUDVPluginCommandsChanged;
            Common.App.CADEditor.PropertyChanging += OnCADEditorActivableCollectionPropertyChanging;
            Common.App.CADEditor.PropertyChanged += OnCADEditorActivableCollectionPropertyChanged;

            // Places each overlay on its layer by index; for example filepopup on layer 3 draws
            // above filebutton on layer 2, and widget on layer 9 is above everything.
            // FileButton_Follow runs only after filebutton has been added.
            Add(9, widget);
            Add(2, filebutton);
            Add(2, topleftmask);
            Add(3, filepopup);
            Add(0, datagridexpand);
            Add(0, backanim);
            FileButton_Follow();

            widget.SetBinding(MainWindowWidget.TitleProperty, new Binding("Title") { Source = this, Mode = BindingMode.OneWay });
            widget.SetBinding(MainWindowWidget.IsMonitorProperty, new Binding("IsMonitor") { Source = this, Mode = BindingMode.OneWay });
            widget.SetBinding(MainWindowWidget.IsSimulatingProperty, new Binding("IsSimulating") { Source = this, Mode = BindingMode.OneWay });
            // Nested paths on Common.App.LV: while ActivedItem is null the path cannot resolve,
            // and WPF gives the target its fallback value instead of throwing.
            sfcview.SetBinding(Draverio.View.Programs.SFCs.SfcView.SfcProperty, new Binding("ActivedItem.Lad.Sfc") { Source = Common.App.LV, Mode = BindingMode.OneWay });
            ladargs.SetBinding(LadArgsWindow.CoreProperty, new Binding("ActivedItem.Lad") { Source = Common.App.LV, Mode = BindingMode.OneWay });
            suwidget.SetBinding(SingleUsedWidget.ProjectProperty, new Binding("Project") { Source = this, Mode = BindingMode.OneWay });
            poustree.SetBinding(PousTreeView.ProjectProperty, new Binding("Project.CodeSys") { Source = this, Mode = BindingMode.OneWay });
            csdevicetree.SetBinding(CsDeviceTreeView.ProjectProperty, new Binding("Project.CodeSys") { Source = this, Mode = BindingMode.OneWay });
            cstoolboxtree.SetBinding(CsToolBoxTreeView.ProjectProperty, new Binding("Project.CodeSys") { Source = this, Mode = BindingMode.OneWay });
            cstoolboxtree.SetBinding(CsToolBoxTreeView.PouProperty, new Binding("ActivedItem.Core") { Source = Common.App.PV, Mode = BindingMode.OneWay });
            // TwoWay, so a command chosen in the toolbox tree flows back into CfcCommand, just as
            // the compare window can write back into Comparer.
            cstoolboxtree.SetBinding(CsToolBoxTreeView.CfcCommandProperty, new Binding("CfcCommand") { Source = this, Mode = BindingMode.TwoWay });
            compare.SetBinding(CompareWindow.CoreProperty, new Binding("Comparer") { Source = this, Mode = BindingMode.TwoWay });

            // One Binding object is reused for two targets; WPF seals it on first use and lets
            // several targets share it.
            Binding windowStateBinding = new Binding("WindowState") { Source = this, Mode = BindingMode.OneWay };
            widget.SetBinding(MainWindowWidget.WindowStateProperty, windowStateBinding);
            suwidget.SetBinding(SingleUsedWidget.WindowStateProperty, windowStateBinding);

            maintab.SetBinding(Draverio.View.Mains.MainTabs.MainTab.ExtensionProperty, new Binding("Extension") { Source = this, Mode = BindingMode.OneWay });
        }
        #endregion

        #region Close
        /// <summary>
        /// Declared with new, so it hides Window.Close without overriding it: only calls made
        /// through a MainWindow-typed reference land here. It first stops UDV execution and every
        /// running plugin. If a simulation or a monitor session is alive, it marks the project to
        /// close the app when that session ends, starts finalizing it, and returns without closing
        /// now. A full-screen extension forces the close with no save prompt; otherwise the save
        /// question decides.
        /// </summary>
        public new void Close()
        {
            Common.App.MC.Execute(Enum_MUICommand.UDVStopExecute);
            Common.App.MC.UDVStopAllExecutingPlugins();
            // Simulation is checked before monitoring, so if both are alive only the simulation is
            // finalized on this call.
            if (Common.App.MC.Sim.IsAlive)
            {
                if (Common.App.MC.Pro != null)
                    Common.App.MC.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.CloseApp;
                Common.App.MC.Pro?.SimulateFinalize();
                return;
            }
            // The cast to IMThread is what gives access to IsAlive on the communication object.
            if (((IMThread)Common.App.MC.Com).IsAlive)
            {
                if (Common.App.MC.Pro != null)
                    Common.App.MC.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.CloseApp;
                Common.App.MC.Pro?.MonitorFinalize();
                return;
            }
            // A full-screen extension skips the save prompt entirely.
            if (FullExecutedEXT != null)
            {
                ForceClose();
                return;
            }
            // A false answer from QuestSave leaves the window open. On true, the window is marked
            // closed, the backup file path is removed, the UDV project is force-closed, dialogs
            // and window hosts are closed, and then ((Window)this).Close() calls the base
            // Window.Close; because this method hides it rather than overriding it, that cast does
            // not call back into this method.
            Common.App.MC.QuestSave(isSave =>
            {
                if (!isSave) return;
                isclosed = true;
                ((MainCore)Common.App.MC).RemoveProjectBackupFilePath();
                ((MainCore)Common.App.MC).UDVProjectCloseForce();
                DialogCloseAll();
                widget.CloseAllWndHost();
                ((Window)this).Close();
            });
        }

        /// <summary>
        /// Skips every session check and the save prompt; the cast reaches Window.Close for the
        /// same reason as in Close.
        /// </summary>
        public void ForceClose()
        {
            isclosed = true;
            ((Window)this).Close();
        }
        #endregion

        #region MainViewState
        /// <summary>
        /// Dependency property; WPF calls the change callback only when the value actually changes,
        /// so setting the same state again does not rebuild the toolbar or the menu bar.
        /// </summary>
        public Enum_MainViewState MainViewState
        {
            get { return (Enum_MainViewState)GetValue(MainViewStateProperty); }
            set { SetValue(MainViewStateProperty, value); }
        }

        private static void OnPropertyChanged_MainViewState(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow window)
                window.OnMainViewStateChanged(e);
        }

        /// <summary>
        /// Scale comes from the static LadViewItem.Scale for Ladder. For the FuncBlock, ST, STB and
        /// GCode states it comes from the active item, or is 1 when no item is active. Every other
        /// state leaves Scale as it was. The UDV state swaps only the toolbar and keeps the current
        /// menu bar. Extension changes both bars only when preload info and Extension are both set.
        /// States with no case, such as Default, ValPath and UDVExecution, go straight to
        /// UpdateDock.
        /// </summary>
        protected virtual void OnMainViewStateChanged(DependencyPropertyChangedEventArgs e)
        {
            ismainviewstatechanging = true;
            switch (MainViewState)
            {
                case Enum_MainViewState.Ladder:
                    Scale = LadViewItem.Scale;
                    maintab.ToolBar_Ladder();
                    widget.MenuBar_Default();
                    break;
                case Enum_MainViewState.FuncBlock:
                    Scale = Common.App.FV.ActivedItem?.Scale ?? 1d;
                    maintab.ToolBar_FuncBlock();
                    widget.MenuBar_Default();
                    break;
                case Enum_MainViewState.ST:
                    Scale = Common.App.STV.ActivedItem?.Scale ?? 1d;
                    maintab.ToolBar_FuncBlock();
                    widget.MenuBar_Default();
                    break;
                case Enum_MainViewState.STB:
                    Scale = Common.App.STBV.ActivedItem?.Scale ?? 1d;
                    maintab.ToolBar_FuncBlock();
                    widget.MenuBar_Default();
                    break;
                case Enum_MainViewState.Modbus:
                case Enum_MainViewState.SDOModbus:
                    maintab.ToolBar_Modbus();
                    widget.MenuBar_Default();
                    break;
                case Enum_MainViewState.HelpWeb:
                    maintab.ToolBar_HelpWeb();
                    widget.MenuBar_Default();
                    break;
                case Enum_MainViewState.Preview:
                    maintab.ToolBar_Preview();
                    widget.MenuBar_Default();
                    break;
                case Enum_MainViewState.CodeSysLibraryManager:
                    maintab.ToolBar_CodeSys_LibraryManager();
                    widget.MenuBar_Default();
                    break;
                case Enum_MainViewState.CAD:
                    maintab.ToolBar_CAD();
                    widget.MenuBar_CAD();
                    break;
                case Enum_MainViewState.CADRoute:
                    maintab.ToolBar_CAD_Route();
                    widget.MenuBar_CAD_Route();
                    break;
                case Enum_MainViewState.CADRouteSelect:
                    maintab.ToolBar_CAD_Route_Select();
                    widget.MenuBar_CAD_Route();
                    break;
                case Enum_MainViewState.CADRouteHandle:
                    maintab.ToolBar_CAD_Route_Handle();
                    widget.MenuBar_CAD_Route();
                    break;
                case Enum_MainViewState.GCode:
                    Scale = Common.App.GCV.ActivedItem?.Scale ?? 1d;
                    maintab.ToolBar_GCode();
                    widget.MenuBar_Default();
                    break;
                case Enum_MainViewState.UDV:
                    maintab.ToolBar_UDV();
                    break;
                case Enum_MainViewState.Extension:
                    if (Common.App.MC.Exts.CurrentPreloadInfo != null && Extension != null)
                    {
                        widget.MenuBar_Extension(Common.App.MC.Exts.CurrentPreloadInfo, Extension);
                        maintab.ToolBar_Extension(Common.App.MC.Exts.CurrentPreloadInfo, Extension);
                    }
                    break;
            }
            // Runs for every state, including ones with no case, so the dock layout always follows
            // the new state.
            UpdateDock();
            ismainviewstatechanging = false;
        }

        /// <summary>
        /// An Extension, when set, wins over whatever tab is selected. Otherwise the selected item
        /// is tested against the interfaces in a fixed order and the first match wins, so an item
        /// that implements several of them gets the earliest state. If maintab is null or nothing
        /// matches, the state becomes Default.
        /// </summary>
        public void MainViewState_Update()
        {
            if (Extension != null)
            {
                MainViewState = Enum_MainViewState.Extension;
                return;
            }
            object selected = maintab?.SelectedItem;
            if (selected is ILad)
            {
                MainViewState = Enum_MainViewState.Ladder;
                return;
            }
            if (selected is IFuncBlock)
            {
                MainViewState = Enum_MainViewState.FuncBlock;
                return;
            }
            if (selected is ISt)
            {
                MainViewState = Enum_MainViewState.ST;
                return;
            }
            if (selected is ISTB)
            {
                MainViewState = Enum_MainViewState.STB;
                return;
            }
            if (selected is IModbusSystem)
            {
                MainViewState = Enum_MainViewState.Modbus;
                return;
            }
            if (selected is ISDOModbusSystem)
            {
                MainViewState = Enum_MainViewState.SDOModbus;
                return;
            }
            if (selected is IHelpPage)
            {
                MainViewState = Enum_MainViewState.HelpWeb;
                return;
            }
            if (selected is IValPathSystem)
            {
                MainViewState = Enum_MainViewState.ValPath;
                return;
            }
            if (selected is IPrinterPreviewTabItem)
            {
                MainViewState = Enum_MainViewState.Preview;
                return;
            }
            if (selected is ICsLibraryManager)
            {
                MainViewState = Enum_MainViewState.CodeSysLibraryManager;
                return;
            }
            // CAD sub-modes are checked in order: RouteSelect, then RouteHandle, then IsRouteMode.
            // For example, a GlobalMode of RouteHandle gives CADRouteHandle. A null editor or a
            // null active item falls through to plain CAD.
            if (selected is ICAD)
            {
                if (Common.App.CADEditor?.ActivedItem?.GlobalMode == CADGlobalMode.RouteSelect)
                {
                    MainViewState = Enum_MainViewState.CADRouteSelect;
                    return;
                }
                if (Common.App.CADEditor?.ActivedItem?.GlobalMode == CADGlobalMode.RouteHandle)
                {
                    MainViewState = Enum_MainViewState.CADRouteHandle;
                    return;
                }
                if (Common.App.CADEditor?.ActivedItem?.IsRouteMode == true)
                {
                    MainViewState = Enum_MainViewState.CADRoute;
                    return;
                }
                MainViewState = Enum_MainViewState.CAD;
                return;
            }
            if (selected is IGFile)
            {
                MainViewState = Enum_MainViewState.GCode;
                return;
            }
            if (selected is IUDVScreen)
            {
                MainViewState = Enum_MainViewState.UDV;
                return;
            }
            if (selected is IUDVExecutionCore)
            {
                MainViewState = Enum_MainViewState.UDVExecution;
                return;
            }
            MainViewState = Enum_MainViewState.Default;
        }
        #endregion

        #region FullScreen
        /// <summary>
        /// Leaving full screen while a UDV runs full screen only executes the UDVStopExecute
        /// command and returns, so the base value stays true. Entering full screen first shows a
        /// hint naming the key currently bound to the FullScreen command.
        /// </summary>
        public override bool IsFullScreenMaximize
        {
            get { return base.IsFullScreenMaximize; }
            set
            {
                if (IsFullScreenMaximize && !value && FullExecutedUDV != null)
                {
                    IMCommand stopCommand = Common.App.MC.GetCommand(Enum_MUICommand.UDVStopExecute);
                    Common.App.MC.Execute((ICommand)stopCommand);
                    return;
                }
                if (!IsFullScreenMaximize && value)
                {
                    ConfigKeyItem keyItem = new ConfigKeyItem(Common.App.MC.GetCommand(Enum_MUICommand.FullScreen));
                    ShowUnder(string.Format(Common.Properties.Resources.Format_PressKeyExitFullScreen, keyItem.KeyText));
                }
                base.IsFullScreenMaximize = value;
            }
        }

        /// <summary>
        /// A non-null value changes how leaving full screen behaves in IsFullScreenMaximize.
        /// </summary>
        public IUDVProject FullExecutedUDV
        {
            get { return (IUDVProject)GetValue(FullExecutedUDVProperty); }
            set { SetValue(FullExecutedUDVProperty, value); }
        }

        private static void OnPropertyChanged_FullExecutedUDV(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow window)
                window.OnFullExecutedUDVChanged(e);
        }

        /// <summary>
        /// Does nothing here; derived classes can override it to react to the change.
        /// </summary>
        protected virtual void OnFullExecutedUDVChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// A non-null value makes Close skip the save prompt and call ForceClose.
        /// </summary>
        public IExtensionObject FullExecutedEXT
        {
            get { return (IExtensionObject)GetValue(FullExecutedEXTProperty); }
            set { SetValue(FullExecutedEXTProperty, value); }
        }

        private static void OnPropertyChanged_FullExecutedEXT(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow window)
                window.OnFullExecutedEXTChanged(e);
        }

        /// <summary>
        /// Does nothing here; derived classes can override it to react to the change.
        /// </summary>
        protected virtual void OnFullExecutedEXTChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Scale
        /// <summary>
        /// Set by OnMainViewStateChanged from the ladder view or the active editor item, with 1 as
        /// the default when no item is active.
        /// </summary>
        public double Scale
        {
            get { return (double)GetValue(ScaleProperty); }
            set { SetValue(ScaleProperty, value); }
        }

        /// <summary>
        /// Forwards the change to the instance method OnScaleChanged.
        /// </summary>
        private static void OnPropertyChanged_Scale(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainWindow window)
                window.OnScaleChanged(e);
        }
        #endregion
    }
}
