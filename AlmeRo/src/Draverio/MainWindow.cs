/*
 * The main application window's constructor builds every tool view and overlay, stacks ten
 * full-size canvases on UI_MainCanvas, and wires events and bindings to the window's own
 * properties and the App-level editors. Close runs a staged shutdown: it stops simulation and
 * plugins, defers while a simulator or monitor link is alive, and asks about saving before really
 * closing. MainViewState_Update maps the selected tab item to a view state. OnMainViewStateChanged
 * then swaps the toolbar, menu bar and zoom scale, and refreshes docking. The cvs and cvticks
 * lists are kept in step, one tick per canvas.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Draverio.Common;
using Draverio.Common.IO;
using Draverio.View;
using Draverio.View.Mains.MainTabs;
using Draverio.Dialogs;
using System.Threading;
using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.Ladders.Lines;
using Draverio.Simulate.View;
using Draverio.Common.UI;
using Draverio.Common.UI.Windows;
using Draverio.Common.UI.DataGrids;
using Draverio.Dialogs.Configs.Keys;
using Draverio.Common.Properties;
using Draverio.View.Mains.Compares;
using Draverio.View.Mains.Windows;
using Draverio.View.Mains.Singles;
using Draverio.View.UDVs.Editors;
using Draverio.UDVs.Executes;
using Draverio.Common.Mains.MainTabs;
using Draverio.Common.UDVs;
using Draverio.Common.Programs.Values;
using Draverio.Extensions.Interfaces;
using Draverio.Common.CAD;
using System.Windows.Threading;
using Draverio.UDVs;
using Draverio.Translators;
using Draverio.Common.Programs.Ladders;

namespace Draverio
{
	public partial class MainWindow : CustomWindow, IMainWindow, Common.Collection.IQList<Canvas>
	{
		public static View.Mains.MenuBars.MenuBarTree MenuBar_DefaultTree;

		/// <summary>
		/// True only while OnMainViewStateChanged is running, including its UpdateDock call, so
		/// code reached during a state switch can tell it is mid-transition.
		/// </summary>
		bool ismainviewstatechanging;

		int datagriddashtick;

		internal MainWindowWidget widget;

		internal SingleUsedWidget suwidget;

		TopLeftButton filebutton;

		TopLeftMask topleftmask;

		FilePopup filepopup;

		LadTextLinePopup ladvalpopup;

		MDataGridDragExpandView datagridexpand;

		BackworkAnimationView backanim;

		DispatcherTimer timer;

		DispatcherTimer slowtimer;

		DispatcherTimer minutetimer;

		internal View.Mains.MainTabs.MainTab maintab;

		internal View.Mains.ProjTrees.ProjTree projtree;

		internal View.Mains.ValLists.ValElemWindow valelem;

		internal View.Mains.ValLists.ValInitWindow valinit;

		internal View.Mains.ValLists.ValMoniWindow valmoni;

		internal View.Mains.ValLists.InteractionWindow iaview;

		internal View.Mains.ErrorLists.ErrorListWindow errorlist;

		internal View.Mains.Ladders.LadArgsWindow ladargs;

		internal BreakpointListView breakpoint;

		internal View.Mains.Finds.FindWindow find;

		internal View.Mains.Finds.ReplaceWindow replace;

		internal View.Mains.Outputs.OutputWindow output;

		internal View.Programs.SFCs.SfcView sfcview;

		internal View.Mains.HelpTrees.HelpTree helptree;

		internal View.CodeSys.Mains.PousTreeView poustree;

		internal View.CodeSys.Mains.CsDeviceTreeView csdevicetree;

		internal View.CodeSys.Mains.CsStructTreeView csstructtree;

		internal View.CodeSys.Mains.CsVisualTreeView csvisualtree;

		internal View.CodeSys.Mains.CsResourcesTreeView csresourcestree;

		internal View.CodeSys.Mains.CsToolBoxTreeView cstoolboxtree;

		internal CompareWindow compare;

		internal UDVToolBox udvtoolbox;

		internal View.Mains.ValLists.CommDebuggerWindow comdbg;

		internal ScrollBarMouseEventHandler scrollmouseh;

		bool reseting_exec;

		int minrem_save;

		int minrem_autobackup;

		int minrem_compile;

		/// <summary>
		/// Set true just before the real WPF close happens, both on the save-confirmed path of
		/// Close and in ForceClose.
		/// </summary>
		bool isclosed;

		/// <summary>
		/// Holds the overlay canvases, parallel to cvticks: the constructor fills both lists
		/// together, ten canvases with a tick of 0 each, so index i in one matches index i in the
		/// other.
		/// </summary>
		List<Canvas> cvs;

		List<int> cvticks;

		SpinLock underspinlock;

		List<MUnderBox> unders;

		List<MUnderBox> underfrees;

		int undercount;

		/// <summary>
		/// Dock status for built-in panes, with extension dock layouts kept separately in
		/// ext_dockstatus below.
		/// </summary>
		List<DockStatus> dockstatus;

		Dictionary<IExtensionDockLayout, ExtensionDockStatus> ext_dockstatus;

		bool _fbk_textchanged;

		/// <summary>
		/// Child views are all created before InitializeComponent and the bindings, so every field
		/// the bindings and Add calls touch is already non-null.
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

			// Dialog and under-box lists are created here although dialogs and dialogcontexts are
			// declared further down; InitializeUnder later relies on unders and underfrees
			// existing.
			dialogs = new List<Window>();
			dialogcontexts = new List<DialogContext>();
			unders = new List<MUnderBox>();
			underfrees = new List<MUnderBox>();
			undercount = 0;

			// The three dispatcher timers start as null; nothing in this constructor creates or
			// starts them.
			timer = null;

			slowtimer = null;

			minutetimer = null;

			maintab = new View.Mains.MainTabs.MainTab();

			projtree = new View.Mains.ProjTrees.ProjTree();

			valelem = new View.Mains.ValLists.ValElemWindow();

			valinit = new View.Mains.ValLists.ValInitWindow();

			valmoni = new View.Mains.ValLists.ValMoniWindow();

			iaview = new View.Mains.ValLists.InteractionWindow();

			errorlist = new View.Mains.ErrorLists.ErrorListWindow();

			ladargs = new View.Mains.Ladders.LadArgsWindow();

			breakpoint = new BreakpointListView();

			find = new View.Mains.Finds.FindWindow();

			replace = new View.Mains.Finds.ReplaceWindow();

			output = new View.Mains.Outputs.OutputWindow();

			sfcview = new View.Programs.SFCs.SfcView();

			helptree = new View.Mains.HelpTrees.HelpTree();

			poustree = new View.CodeSys.Mains.PousTreeView();

			csdevicetree = new View.CodeSys.Mains.CsDeviceTreeView();

			csstructtree = new View.CodeSys.Mains.CsStructTreeView();

			csvisualtree = new View.CodeSys.Mains.CsVisualTreeView();

			csresourcestree = new View.CodeSys.Mains.CsResourcesTreeView();

			cstoolboxtree = new View.CodeSys.Mains.CsToolBoxTreeView();

			compare = new CompareWindow();

			udvtoolbox = new UDVToolBox();

			comdbg = new Draverio.View.Mains.ValLists.CommDebuggerWindow();

			scrollmouseh = new ScrollBarMouseEventHandler(this);

			// Publishes this window's SFC view as the app-wide App.SV before any binding targets
			// it.
			App.SV = sfcview;


			// Five commanders are registered in a fixed order: main, ladder, GX Works3 ladder, CAD
			// and extension.
			Commanders = new System.Collections.ObjectModel.ObservableCollection<IMCommander>();
			Commanders.Add(new MainCommander());
			Commanders.Add(new View.Programs.Ladders.LadCommander());
			Commanders.Add(new View.GXWorks3.GXW3LadCommander());
			Commanders.Add(new View.CAD.CADCommander());
			Commanders.Add(new Draverio.Extensions.ExtensionCommander());


			// Subscribed before InitializeComponent, so the handler is already attached when the
			// window's native source is created.
			SourceInitialized += kn;
			InitializeComponent();


			InitializeCommands();


			Title = App.Name;


			// The maximize size comes from the primary screen only, whichever monitor the window
			// is on.
			double wid = SystemParameters.PrimaryScreenWidth;
			double hit = SystemParameters.PrimaryScreenHeight;
			MaximizeSize = new Size(wid, hit);


			// Ten canvases are stacked as children of UI_MainCanvas in index order. Each one's
			// Width and Height are bound one-way to the host's ActualWidth and ActualHeight, so
			// every layer keeps covering the whole host as the window resizes.
			for (int i = 0; i < 10; i++)
			{
				Canvas cv = new Canvas();
				cvs.Add(cv);
				cvticks.Add(0);
				UI_MainCanvas.Children.Add(cv);

				Binding fgh = new Binding("ActualWidth")
				{
					Source = UI_MainCanvas,
					Mode = BindingMode.OneWay
				};
				cv.SetBinding(Canvas.WidthProperty, fgh);

				Binding fghz = new Binding("ActualHeight")
				{
					Source = UI_MainCanvas,
					Mode = BindingMode.OneWay
				};
				cv.SetBinding(Canvas.HeightProperty, fghz);
			}


			// Runs only after all ten canvases exist, so the ordering pass sees the complete list.
			InvalidateCanvasOrder();


			// Relies on unders, underfrees and undercount set earlier in this constructor.
			InitializeUnder();


			// The widget gets its MainWindow back-reference here, before it is added as an overlay
			// below.
			widget.LocationChanged += Widget_LocationChanged;
			widget.MainWindow = this;
			suwidget.MainWindow = this;

			filebutton.Click += FileButton_Click;
			filepopup.LeftClick += Filepopup_LeftClick;
			filepopup.RecentOpened += Filepopup_RecentOpened;
			// The file popup and the data-grid expander start collapsed and stay hidden until
			// something shows them.
			filepopup.Visibility = Visibility.Collapsed;

			datagridexpand.Visibility = Visibility.Collapsed;


			maintab.SelectionChanged += Maintab_SelectionChanged;

			maintab.HomeClick += Maintab_HomeClick;

			maintab.HomeOpened += MainTab_HomeOpened;

			maintab.ItemShowing += MainTab_ItemShowing;

			maintab.ItemHiding += MainTab_ItemHiding;

			maintab.MarkDownProvider = new Draverio.MarkDown.MMarkDownProvider();


			// These handlers attach to app-wide objects, so they stay subscribed for as long as
			// those objects reference this window.
			App.MC.Plugins.PluginCommandsChanged += OnUDVPluginCommandsChanged;


			App.CADEditor.PropertyChanging += OnCADEditorActivableCollectionPropertyChanging;
			App.CADEditor.PropertyChanged += OnCADEditorActivableCollectionPropertyChanged;


			// Overlays are placed with Add only after the canvases and their order are set up;
			// each call pairs an index with an element.
			Add(9, widget);

			Add(2, filebutton);
			Add(2, topleftmask);
			Add(3, filepopup);

			Add(0, datagridexpand);

			Add(0, backanim);



			// Called after filebutton has been added, so it positions a button that is already in
			// the overlay.
			FileButton_Follow();

			Binding bdg0 = new Binding("Title") { Source = this, Mode = BindingMode.OneWay };
			widget.SetBinding(MainWindowWidget.TitleProperty, bdg0);

			Binding bdg1 = new Binding("IsMonitor") { Source = this, Mode = BindingMode.OneWay };
			widget.SetBinding(MainWindowWidget.IsMonitorProperty, bdg1);

			Binding bdg2 = new Binding("IsSimulating") { Source = this, Mode = BindingMode.OneWay };
			widget.SetBinding(MainWindowWidget.IsSimulatingProperty, bdg2);



			// The SFC view and the ladder argument window follow the ladder editor's active item
			// through App.LV rather than through this window.
			Binding bdg3 = new Binding("ActivedItem.Lad.Sfc")
			{
				Source = App.LV,
				Mode = BindingMode.OneWay
			};
			sfcview.SetBinding(View.Programs.SFCs.SfcView.SfcProperty, bdg3);

			Binding bdg4 = new Binding("ActivedItem.Lad")
			{
				Source = App.LV,
				Mode = BindingMode.OneWay
			};
			ladargs.SetBinding(View.Mains.Ladders.LadArgsWindow.CoreProperty, bdg4);

			Binding bdg5 = new Binding("Project") { Source = this, Mode = BindingMode.OneWay };
			suwidget.SetBinding(SingleUsedWidget.ProjectProperty, bdg5);

			Binding bdg6 = new Binding("Project.CodeSys") { Source = this, Mode = BindingMode.OneWay };
			poustree.SetBinding(View.CodeSys.Mains.PousTreeView.ProjectProperty, bdg6);

			Binding bdg7 = new Binding("Project.CodeSys") { Source = this, Mode = BindingMode.OneWay };
			csdevicetree.SetBinding(View.CodeSys.Mains.CsDeviceTreeView.ProjectProperty, bdg7);

			Binding bdg17 = new Binding("Project.CodeSys") { Source = this, Mode = BindingMode.OneWay };
			cstoolboxtree.SetBinding(View.CodeSys.Mains.CsToolBoxTreeView.ProjectProperty, bdg17);

			Binding bdg18 = new Binding("ActivedItem.Core") { Source = App.PV, Mode = BindingMode.OneWay };
			cstoolboxtree.SetBinding(View.CodeSys.Mains.CsToolBoxTreeView.PouProperty, bdg18);

			// CfcCommand and Comparer are two-way, so a change in the toolbox or compare window is
			// written back to this window's property.
			Binding bdg18a = new Binding("CfcCommand") { Source = this, Mode = BindingMode.TwoWay };
			cstoolboxtree.SetBinding(View.CodeSys.Mains.CsToolBoxTreeView.CfcCommandProperty, bdg18a);

			Binding bdg19 = new Binding("Comparer") { Source = this, Mode = BindingMode.TwoWay };
			compare.SetBinding(CompareWindow.CoreProperty, bdg19);

			// One Binding object is applied to both widgets, so both always follow the same window
			// state.
			Binding bdg23 = new Binding("WindowState") { Source = this, Mode = BindingMode.OneWay };
			widget.SetBinding(MainWindowWidget.WindowStateProperty, bdg23);
			suwidget.SetBinding(SingleUsedWidget.WindowStateProperty, bdg23);

			Binding bdg26 = new Binding("Extension") { Source = this, Mode = BindingMode.OneWay };
			maintab.SetBinding(View.Mains.MainTabs.MainTab.ExtensionProperty, bdg26);
		}
		List<IValElemList> reseting_elemlists = new List<IValElemList>();

		Draverio.Common.Threads.Futex reseting_elemlists_futex = new Common.Threads.Futex();

		/// <summary>
		/// Order matters. The simulation stop and plugin stop always run first. If the simulator or
		/// the monitor link is still alive, the project is told to close when its progress ends,
		/// the matching finalize runs, and the method returns with the window open. A full-screen
		/// extension goes straight to ForceClose with no save prompt. Otherwise QuestSave asks, and
		/// a false answer leaves the window open.
		/// </summary>
		public void Close()
		{

			App.MC.Execute(Enum_MUICommand.SimulateStop);
			App.MC.UDVStopAllExecutingPlugins();
			if (App.MC.Sim.IsAlive)
			{
				if (App.MC.Pro != null)
				{
					App.MC.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.Close;
				}
				App.MC.Pro?.SimulateFinalize();
				return;
			}
			if (App.MC.Com.IsAlive)
			{
				if (App.MC.Pro != null)
				{
					App.MC.Pro.ProgEndToDo = Enum_ProjectProgressEndToDo.Close;
				}
				App.MC.Pro?.MonitorFinalize();
				return;
			}
			if (FullExecutedEXT != null)
			{
				ForceClose();
				return;
			}
			App.MC.QuestSave(
				delegate (bool isSave)
				{
					if (!isSave)
					{
						return;
					}
					// Cleanup runs in this order: flag, backup path, forced UDV project close,
					// dialogs, hosted windows. The cast to Window reaches WPF's own Close instead
					// of re-entering this method.
					isclosed = true;
					((MainCore)App.MC).RemoveProjectBackupFilePath();
					((MainCore)App.MC).UDVProjectCloseForce();
					DialogCloseAll();
					widget.CloseAllWndHost();
					((Window)this).Close();
				});
		}

		/// <summary>
		/// Skips the simulation, monitor and save checks; the cast to Window reaches the framework
		/// close rather than this class's Close.
		/// </summary>
		public void ForceClose()
		{
			isclosed = true;
			((Window)this).Close();
		}



		/// <summary>
		/// Writes go through the dependency property, whose change callback drives the toolbar and
		/// menu switch in OnMainViewStateChanged.
		/// </summary>
		public Enum_MainViewState MainViewState
		{
			get { return (Enum_MainViewState)GetValue(MainViewStateProperty); }
			set { SetValue(MainViewStateProperty, value); }
		}


		/// <summary>
		/// The static callback only forwards to the instance hook when the sender is a MainWindow.
		/// </summary>
		private static void OnPropertyChanged_MainViewState(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MainWindow)
			{
				((MainWindow)d).OnMainViewStateChanged(e);
			}
		}


		/// <summary>
		/// Ladder takes its scale from the static LadViewItem.Scale. Function block, ST, ST block
		/// and G-code use the active item's scale or 1 when nothing is active. Modbus and SDO
		/// Modbus share one branch. UDV changes only the toolbar and keeps the previous menu bar.
		/// Extension changes nothing unless both the preload info and Extension are set. States
		/// with no case, such as Chart, Empty and UDV_Executing, only get UpdateDock.
		/// </summary>
		protected virtual void OnMainViewStateChanged(DependencyPropertyChangedEventArgs e)
		{
			ismainviewstatechanging = true;
			switch (MainViewState)
			{
				case Enum_MainViewState.Ladder:
					Scale =
						Draverio.View.Programs.Ladders.LadViewItem.Scale;
					maintab.ToolBar_Ladder();
					widget.MenuBar_Default();
					break;
				case Enum_MainViewState.Funcblock:
					Scale = App.FV.ActivedItem?.Scale ?? 1;
					maintab.ToolBar_FuncBlock();
					widget.MenuBar_Default();
					break;
				case Enum_MainViewState.St:
					Scale = App.STV.ActivedItem?.Scale ?? 1;
					maintab.ToolBar_FuncBlock();
					widget.MenuBar_Default();
					break;
				case Enum_MainViewState.STBlock:
					Scale = App.STBV.ActivedItem?.Scale ?? 1;
					maintab.ToolBar_FuncBlock();
					widget.MenuBar_Default();
					break;
				case Enum_MainViewState.Modbus:
				case Enum_MainViewState.SDOModbus:
					maintab.ToolBar_Modbus();
					widget.MenuBar_Default();
					break;
				case Enum_MainViewState.Help:
					maintab.ToolBar_HelpWeb();
					widget.MenuBar_Default();
					break;
				case Enum_MainViewState.PrinterPreview:
					maintab.ToolBar_Preview();
					widget.MenuBar_Default();
					break;
				case Enum_MainViewState.CodeSys_LibraryManager:
					maintab.ToolBar_CodeSys_LibraryManager();
					widget.MenuBar_Default();
					break;
				case Enum_MainViewState.CAD:
					maintab.ToolBar_CAD();
					widget.MenuBar_CAD();
					break;
				case Enum_MainViewState.CAD_Route:
					maintab.ToolBar_CAD_Route();
					widget.MenuBar_CAD_Route();
					break;
				case Enum_MainViewState.CAD_Route_Select:
					maintab.ToolBar_CAD_Route_Select();
					widget.MenuBar_CAD_Route();
					break;
				case Enum_MainViewState.CAD_Route_Handle:
					maintab.ToolBar_CAD_Route_Handle();
					widget.MenuBar_CAD_Route();
					break;
				case Enum_MainViewState.GCode:
					Scale = App.GCV.ActivedItem?.Scale ?? 1;
					maintab.ToolBar_GCode();
					widget.MenuBar_Default();
					break;
				case Enum_MainViewState.UDV:
					maintab.ToolBar_UDV();
					break;
				case Enum_MainViewState.Extension:
					if (App.MC.Exts.CurrentPreloadInfo != null && Extension != null)
					{
						this.widget.MenuBar_Extension(App.MC.Exts.CurrentPreloadInfo, Extension);
						this.maintab.ToolBar_Extension(App.MC.Exts.CurrentPreloadInfo, Extension);
					}
					break;
			}
			UpdateDock();
			ismainviewstatechanging = false;
		}

		/// <summary>
		/// The first matching test wins, so order is precedence. An active Extension overrides
		/// whatever tab is selected. With a null maintab every "is" test is false and the state
		/// falls through to Empty. For example, a selected CAD item whose editor is in
		/// RouteSelecting mode yields CAD_Route_Select even if IsRouteMode is also true.
		/// </summary>
		public void MainViewState_Update()
		{
			if (Extension != null)
			{
				MainViewState = Enum_MainViewState.Extension;
				return;
			}
			if (maintab?.SelectedItem is ILad)
			{
				MainViewState = Enum_MainViewState.Ladder;
				return;
			}
			if (maintab?.SelectedItem is Draverio.Common.Programs.FuncBlocks.IFuncBlock)
			{
				MainViewState = Enum_MainViewState.Funcblock;
				return;
			}
			if (maintab?.SelectedItem is Draverio.Common.Programs.STs.ISt)
			{
				MainViewState = Enum_MainViewState.St;
				return;
			}
			if (maintab?.SelectedItem is Common.Programs.Ladders.ISTB)
			{
				MainViewState = Enum_MainViewState.STBlock;
				return;
			}
			if (maintab?.SelectedItem is Draverio.Common.Programs.Modbuses.IModbusSystem)
			{
				MainViewState = Enum_MainViewState.Modbus;
				return;
			}
			if (maintab?.SelectedItem is Draverio.Common.Programs.Modbuses.ISDOModbusSystem)
			{
				MainViewState = Enum_MainViewState.SDOModbus;
				return;
			}
			if (maintab?.SelectedItem is Draverio.Common.Mains.HelpTrees.IHelpPage)
			{
				MainViewState = Enum_MainViewState.Help;
				return;
			}
			if (maintab?.SelectedItem is Draverio.Common.Programs.Values.IValPathSystem)
			{
				MainViewState = Enum_MainViewState.Chart;
				return;
			}
			if (maintab?.SelectedItem is Draverio.Common.Printers.IPrinterPreviewTabItem)
			{
				MainViewState = Enum_MainViewState.PrinterPreview;
				return;
			}
			if (maintab?.SelectedItem is Draverio.Common.Programs.CodeSys.Libraries.Compiled.ICsLibraryManager)
			{
				MainViewState = Enum_MainViewState.CodeSys_LibraryManager;
				return;
			}
			// Inside CAD, route selecting and route handling are checked before route mode, so they
			// take precedence over it.
			if (maintab?.SelectedItem is Draverio.Common.CAD.ICAD)
			{
				if (App.CADEditor?.ActivedItem?.GlobalMode == Common.CAD.CADGlobalMode.RouteSelecting)
				{
					MainViewState = Enum_MainViewState.CAD_Route_Select;
					return;
				}
				else if (App.CADEditor?.ActivedItem?.GlobalMode == Common.CAD.CADGlobalMode.RouteHandle)
				{
					MainViewState = Enum_MainViewState.CAD_Route_Handle;
					return;
				}
				else if (App.CADEditor?.ActivedItem?.IsRouteMode == true)
				{
					MainViewState = Enum_MainViewState.CAD_Route;
					return;
				}
				else
				{
					MainViewState = Enum_MainViewState.CAD;
					return;
				}
			}
			if (maintab?.SelectedItem is Draverio.Common.MotionControls.GCode.IGFile)
			{
				MainViewState = Enum_MainViewState.GCode;
				return;
			}
			if (maintab?.SelectedItem is IUDVScreen)
			{
				MainViewState = Enum_MainViewState.UDV;
				return;
			}
			if (maintab?.SelectedItem is Common.UDVs.Executes.IUDVExecutionCore)
			{
				MainViewState = Enum_MainViewState.UDV_Executing;
				return;
			}
			MainViewState = Enum_MainViewState.Empty;
		}

		List<Window> dialogs;
		List<DialogContext> dialogcontexts;

		MMessageBox msgbox;

		/// <summary>
		/// Leaving full screen while a UDV runs full-screen only issues SimulateStop and returns,
		/// so the base flag stays set. Entering full screen first shows an under-box message with
		/// the key bound to the FullScreen command.
		/// </summary>
		public override bool IsFullScreenMaximize
		{
			get
			{
				return base.IsFullScreenMaximize;
			}
			set
			{
				if (IsFullScreenMaximize && !value)
				{
					if (FullExecutedUDV != null)
					{
						var mic = App.MC.GetCommand(Enum_MUICommand.SimulateStop);
						App.MC.Execute(mic);
						return;
					}
				}
				else if (!IsFullScreenMaximize && value)
				{
					ConfigKeyItem ckit = new ConfigKeyItem(App.MC.GetCommand(Enum_MUICommand.FullScreen));
					ShowUnder(string.Format(Common.Properties.Resources.Format_PressKeyExitFullScreen, ckit.KeyText));
				}
				base.IsFullScreenMaximize = value;
			}
		}


		/// <summary>
		/// Its change hook is empty in this class; a derived window can override it.
		/// </summary>
		public IUDVProject FullExecutedUDV
		{
			get { return (IUDVProject)GetValue(FullExecutedUDVProperty); }
			set { SetValue(FullExecutedUDVProperty, value); }
		}


		private static void OnPropertyChanged_FullExecutedUDV(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MainWindow)
			{
				((MainWindow)d).OnFullExecutedUDVChanged(e);
			}
		}


		protected virtual void OnFullExecutedUDVChanged(DependencyPropertyChangedEventArgs e)
		{

		}


		/// <summary>
		/// When this is non-null, Close skips the simulator, monitor and save handling and calls
		/// ForceClose.
		/// </summary>
		public IExtensionObject FullExecutedEXT
		{
			get { return (IExtensionObject)GetValue(FullExecutedEXTProperty); }
			set { SetValue(FullExecutedEXTProperty, value); }
		}


		private static void OnPropertyChanged_FullExecutedEXT(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MainWindow)
			{
				((MainWindow)d).OnFullExecutedEXTChanged(e);
			}
		}


		protected virtual void OnFullExecutedEXTChanged(DependencyPropertyChangedEventArgs e)
		{

		}


		/// <summary>
		/// Set by OnMainViewStateChanged from the active editor's zoom when the view state changes.
		/// </summary>
		public double Scale
		{
			get { return (double)GetValue(ScaleProperty); }
			set { SetValue(ScaleProperty, value); }
		}


		/// <summary>
		/// Forwards to OnScaleChanged only when the sender is a MainWindow.
		/// </summary>
		private static void OnPropertyChanged_Scale(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is MainWindow)
			{
				((MainWindow)d).OnScaleChanged(e);
			}
		}
	}
}
