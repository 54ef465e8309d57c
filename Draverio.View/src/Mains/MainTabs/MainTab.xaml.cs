/*
 * Hosts a tabbed work area in which the items collection holds the open objects and SelectedItem
 * decides which view is shown in row 2 of GD_Main. Each view is created the first time its kind is
 * needed and is then reused. Objects come in through Item_Show or Item_Add, which may pass through
 * App.MW.CheckPassword. The CollectionChanged handler on items then creates or removes
 * MainTabHeader entries in SP_Header (tracked in dict), keeps historystack in order and moves the
 * selection. Setting Project, CAD, UDV or Extension rewires their change events and picks the
 * first tab, while IsHomePage and IsFullScreenMode decide whether the start view, header strip and
 * toolbar are visible. Objects can also be moved into floating windows (floatings) and brought
 * back by dropping them on the areas that the Drop_* methods manage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Mains.MainTabs;
using Draverio.Common.MotionControls;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.CNCs;
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.MotionControls.Hardwares;
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Common.Printers;
using Draverio.Common.Programs.CodeSys.Libraries.Compiled;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UI;
using Draverio.Common.UI.Colors;
using Draverio.Common.UI.ToolBars;
using Draverio.Extensions.Interfaces;
using Draverio.MarkDown;
using Draverio.View.CAD;
using Draverio.View.CodeSys;
using Draverio.View.CodeSys.Libraries;
using Draverio.View.GXWorks3;
using Draverio.View.Mains.HelpTrees;
using Draverio.View.Mains.LLM;
using Draverio.View.Mains.Printers;
using Draverio.View.Mains.Startup;
using Draverio.View.Mains.ValLists;
using Draverio.View.MotionControls.Axis;
using Draverio.View.MotionControls.CNCs;
using Draverio.View.MotionControls.Configs;
using Draverio.View.MotionControls.EtherCats.Slaves;
using Draverio.View.Programs.FuncBlocks;
using Draverio.View.Programs.Ladders;
using Draverio.View.Programs.Modbuses;
using Draverio.View.Programs.STs;
using Draverio.View.UDVs.Editors;
using Draverio.View.UDVs.Executors;
using Draverio.View.GCode;

namespace Draverio.View.Mains.MainTabs
{
    /// <summary>
    /// MainTab.xaml 的交互逻辑。
    /// 
    /// 支持的对象：
    /// 
    /// 	项目，Project
    /// 	梯形程序，Ladder
    /// 	CAD
    /// 	UDV
    /// 	GCode
    /// 	工程体验扩展件
    /// 	帮助主页
    /// </summary>
    public partial class MainTab : UserControl, IMainTab, IDisposable
    {
        /// <summary>
        /// Size of the single drop target that Drop_Begin places at the control's top-left corner.
        /// Drop_Update hit-tests the pointer against this rectangle in the control's own
        /// coordinates.
        /// </summary>
        public static readonly double DropArea_Width = 120;
        public static readonly double DropArea_Height = 32;

        #region IMainTab
        /// <summary>
        /// 当前工程。
        /// </summary>
        public IProject Project
        {
            get { return (IProject)GetValue(ProjectProperty); }
            set { SetValue(ProjectProperty, value); }
        }
        /// <summary>
        /// Registered with a change callback, so assigning a project runs OnProjectChanged. The
        /// default is null, so a new tab starts with no project and IsHomePage keeps its default of
        /// true.
        /// </summary>
        public static readonly DependencyProperty ProjectProperty = DependencyProperty.Register("Project", typeof(IProject), typeof(MainTab),
                                                                                                new PropertyMetadata(
                                                                                                    null,
                                                                                                    OnPropertyChanged_Project));
        /// <summary>
        /// Every property callback in this class follows this shape: the static callback forwards
        /// to a protected virtual instance method, which derived classes may override.
        /// </summary>
        private static void OnPropertyChanged_Project(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnProjectChanged(e);
        }
        /// <summary>
        /// Moves the event subscriptions from the old project to the new one, then rebuilds the tab
        /// list. Only one seed is added, in this order of precedence: an independent CAD, then an
        /// independent UDV that has a start-point screen, then the project's main program. For
        /// example, with CAD null and UDV.Independent true plus a screen flagged IsStartPoint, that
        /// screen becomes the only item. IsHomePage ends up true only when both Project and
        /// Extension are null.
        /// </summary>
        protected virtual void OnProjectChanged(DependencyPropertyChangedEventArgs e)
        {
            // 卸载上一个工程。
            if (e.OldValue is IProject)
            {
                // Detaching first stops a replaced project's LadChanged, FbkChanged and StChanged
                // events from closing tabs in this control.
                var _old_pro = (IProject)e.OldValue;
                _old_pro.PropertyChanging -= OnProjectPropertyChanging;
                _old_pro.PropertyChanged -= OnProjectPropertyChanged;
                _old_pro.LadChanged -= OnLadChanged;
                _old_pro.FbkChanged -= OnFbkChanged;
                _old_pro.StChanged -= OnStChanged;
            }
            // 绑定当前工程。
            if (e.NewValue is IProject)
            {
                var _new_pro = (IProject)e.NewValue;
                _new_pro.PropertyChanging += OnProjectPropertyChanging;
                _new_pro.PropertyChanged += OnProjectPropertyChanged;
                _new_pro.LadChanged += OnLadChanged;
                _new_pro.FbkChanged += OnFbkChanged;
                _new_pro.StChanged += OnStChanged;
            }
            // Item_Clear closes the floating windows and empties items. The resulting Reset
            // notification drops every header and the history, so the seed below starts from an
            // empty strip.
            Item_Clear();
            // This is the first screen flagged IsStartPoint. It is null when UDV or its Screens is
            // null, or when no screen is flagged.
            var _screen = UDV?.Screens?.FirstOrDefault(_s => _s.IsStartPoint);
            if (CAD?.Independent ?? false)
            {
                // Item_Add waits for the App.MW.CheckPassword callback unless comparison is being
                // prepared, so the seed may not appear during this call.
                Item_Add(CAD);
            }
            else if ((UDV?.Independent ?? false) && _screen != null)
            {
                Item_Add(_screen);
            }
            else if (Project?.Main != null)
            {
                Item_Add(Project.Main);
            }
            IsHomePage = Project == null && Extension == null;
        }
        #endregion
        #region ICADView
        /// <summary>
        /// CAD图。
        /// </summary>
        public ICAD CAD
        {
            get { return (ICAD)GetValue(CADProperty); }
            set { SetValue(CADProperty, value); }
        }
        /// <summary>
        /// Registered with a change callback, so assigning a CAD runs OnCADChanged on this
        /// instance.
        /// </summary>
        public static readonly DependencyProperty CADProperty = DependencyProperty.Register("CAD", typeof(ICAD), typeof(MainTab),
                                                                                            new PropertyMetadata(
                                                                                                null,
                                                                                                OnPropertyChanged_CAD));
        private static void OnPropertyChanged_CAD(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnCADChanged(e);
        }
        /// <summary>
        /// Unlike OnProjectChanged, this leaves the other tabs in place. The old CAD tab is
        /// removed, and a new independent CAD takes first position in place of the main program. A
        /// CAD that is not independent only makes sure the main program is open; the CAD itself is
        /// not added here.
        /// </summary>
        protected virtual void OnCADChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ICAD)
            {
                var _old_cad = (ICAD)e.OldValue;
                Item_Remove(_old_cad);
            }
            if (e.NewValue is ICAD)
            {
                var _new_cad = (ICAD)e.NewValue;
                if (_new_cad != null && _new_cad.Independent) // 单独视图。
                {
                    if (Project?.Main != null)
                        Item_Remove(Project.Main);
                    // Item_Insert also waits for the password callback. The inserted CAD becomes
                    // selected only if nothing is selected yet.
                    Item_Insert(0, _new_cad);
                }
                else // 不是单独视图。
                {
                    if (Project?.Main != null)
                        Item_Add(Project.Main);
                }
            }
        }
        #endregion
        #region IUDVView
        /// <summary>
        /// UDV系统。
        /// </summary>
        public IUDVProject UDV
        {
            get { return (IUDVProject)GetValue(UDVProperty); }
            set { SetValue(UDVProperty, value); }
        }
        /// <summary>
        /// Registered with a change callback, so assigning a UDV project runs OnUDVChanged.
        /// </summary>
        public static readonly DependencyProperty UDVProperty = DependencyProperty.Register("UDV", typeof(IUDVProject), typeof(MainTab),
                                                                                            new PropertyMetadata(
                                                                                                null,
                                                                                                OnPropertyChanged_UDV));
        private static void OnPropertyChanged_UDV(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnUDVChanged(e);
        }
        /// <summary>
        /// Rewires ScreensChanged and WindowsChanged to the new UDV project. If the project is
        /// independent and has a start screen, the main program is removed and that screen is
        /// inserted first; otherwise the main program is made sure to be open. Screens of the old
        /// UDV project are not removed here; they leave through the screen handlers or through the
        /// next Project change.
        /// </summary>
        protected virtual void OnUDVChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IUDVProject)
            {
                var _old_udv = (IUDVProject)e.OldValue;
                _old_udv.ScreensChanged -= OnUDVScreensChanged;
                _old_udv.WindowsChanged -= OnUDVWindowsChanged;
            }
            // 绑定当前工程。
            if (e.NewValue is IUDVProject)
            {
                var _new_udv = (IUDVProject)e.NewValue;
                _new_udv.ScreensChanged += OnUDVScreensChanged;
                _new_udv.WindowsChanged += OnUDVWindowsChanged;
            }
            // Reads the UDV property again instead of e.NewValue; inside this callback both refer
            // to the same object.
            var _screen = UDV?.Screens?.FirstOrDefault(_s => _s.IsStartPoint);
            if ((UDV?.Independent ?? false) && _screen != null) // 单独视图。
            {
                if (Project?.Main != null)
                    Item_Remove(Project.Main);
                Item_Insert(0, _screen);
            }
            else // 不是单独视图。
            {
                if (Project?.Main != null)
                    Item_Add(Project.Main);
            }
        }
        #endregion

        #region IMainTabView
        /// <summary>
        /// 是否为在主页。
        /// </summary>
        public bool IsHomePage
        {
            get { return (bool)GetValue(IsHomePageProperty); }
            set { SetValue(IsHomePageProperty, value); }
        }
        /// <summary>
        /// Defaults to true, so the start page shows until a project or an extension is assigned.
        /// </summary>
        public static readonly DependencyProperty IsHomePageProperty = DependencyProperty.Register("IsHomePage", typeof(bool), typeof(MainTab),
                                                                                                   new PropertyMetadata(
                                                                                                       true,
                                                                                                       OnPropertyChanged_IsHomePage));
        private static void OnPropertyChanged_IsHomePage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnIsHomePageChanged(e);
        }
        /// <summary>
        /// The start view shows only on the home page with nothing selected. The header strip shows
        /// only outside full screen and off the home page. The toolbar shows outside full screen
        /// when either the tab is off the home page or something is selected. Clearing SelectedItem
        /// at the end re-enters OnSelectedItemChanged, which works out the start view and toolbar
        /// again for the null selection.
        /// </summary>
        protected virtual void OnIsHomePageChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Start.Visibility = IsHomePage && SelectedItem == null ? Visibility.Visible : Visibility.Collapsed;
            SP_Header.Visibility = IsFullScreenMode == false && IsHomePage == false ? Visibility.Visible : Visibility.Collapsed;
            UI_ToolBar.Visibility = IsFullScreenMode == false && (IsHomePage == false || SelectedItem != null) ? Visibility.Visible : Visibility.Collapsed;
            if (IsHomePage)
            {
                SelectedItem = null;
            }
        }
        /// <summary>
        /// 是否为全屏幕。
        /// </summary>
        public bool IsFullScreenMode
        {
            get { return (bool)GetValue(IsFullScreenModeProperty); }
            set { SetValue(IsFullScreenModeProperty, value); }
        }
        /// <summary>
        /// Defaults to false. EnterFullScreenMode and LeaveFullScreenMode only set this property;
        /// its callback does the layout work.
        /// </summary>
        public static readonly DependencyProperty IsFullScreenModeProperty = DependencyProperty.Register("IsFullScreenMode", typeof(bool), typeof(MainTab),
                                                                                                         new PropertyMetadata(
                                                                                                             false,
                                                                                                             OnPropertyChanged_IsFullScreenMode));
        private static void OnPropertyChanged_IsFullScreenMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnIsFullScreenModeChanged(e);
        }
        /// <summary>
        /// Applies the same header and toolbar rules as OnIsHomePageChanged. The toolbar border
        /// BD_ToolBar depends on full-screen mode alone. The start view is not changed here.
        /// </summary>
        protected virtual void OnIsFullScreenModeChanged(DependencyPropertyChangedEventArgs e)
        {
            SP_Header.Visibility = IsFullScreenMode == false && IsHomePage == false ? Visibility.Visible : Visibility.Collapsed;
            BD_ToolBar.Visibility = IsFullScreenMode == false ? Visibility.Visible : Visibility.Collapsed;
            UI_ToolBar.Visibility = IsFullScreenMode == false && (IsHomePage == false || SelectedItem != null) ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// 当前选择对象。
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        /// <summary>
        /// Typed as object so that any supported kind, or an ExtensionObjectHandle wrapper, can be
        /// selected. Item_Remove compares it with the removed item by reference.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(MainTab),
                                                                                                     new PropertyMetadata(
                                                                                                         null,
                                                                                                         OnPropertyChanged_SelectedItem));
        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnSelectedItemChanged(e);
        }
        /// <summary>
        /// Shows the view of the selected object in the content row and collapses the others.
        /// Each kind gets its view (made on first use) with the object as its content, as
        /// Floating_CreateView and MainTabFloating.Binding pair them; an extension object goes to
        /// the first of the extension's panels that accepts it. The start view and the toolbar
        /// follow the rules of OnIsHomePageChanged. SelectionChanged is raised last, once the view
        /// is active, so the headers and the main window see the new selection.
        /// </summary>
        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            object item = e.NewValue;
            // Hides every row-2 child except the start view, extension panels included, so that
            // afterwards at most the view chosen below is visible.
            foreach (UIElement _ui in GD_Main.Children)
                if (_ui != UI_Start && Grid.GetRow(_ui) == 2)
                    _ui.Visibility = Visibility.Collapsed;
            FrameworkElement _view = null;
            if (item is ILad _lad)
            {
                // A ladder with a Pou goes to the Pou view. Only when it has none is
                // App.MC.GXW3Pro checked, and the plain ladder view is the last choice.
                // Floating_CreateView uses the same precedence.
                if (_lad.Pou != null) { UI_Pou_MakeSureNotNull(); ui_pou.Core = _lad.Pou; _view = ui_pou; }
                else if (App.MC.GXW3Pro != null)
                {
                    UI_GXW3Lad_MakeSureNotNull();
                    // Finds the wrapper whose Lad is this ladder. Core becomes null when Lads is
                    // null or no wrapper matches.
                    ui_gxw3lad.Core = (GXW3LadCore)App.MC.GXW3Pro.Lads?.FirstOrDefault(_gxwlad => _gxwlad.Lad == _lad);
                    _view = ui_gxw3lad;
                }
                else
                {
                    UI_Lad_MakeSureNotNull();
                    // Under the Siemens style the ladder's S7 core takes the view's edit commands.
                    ui_lad.S7Lad = App.MC.S7Pro?.Lads?.FirstOrDefault(_s7lad => _s7lad.Lad == _lad);
                    ui_lad.Lad = _lad; _view = ui_lad;
                }
            }
            else if (item is IFuncBlock _fbk) { UI_Fbk_MakeSureNotNull(); ui_fbk.Fbk = _fbk; _view = ui_fbk; }
            else if (item is ISt _st) { UI_St_MakeSureNotNull(); ui_st.Core = _st; _view = ui_st; }
            else if (item is ISTB _stb) { UI_STB_MakeSureNotNull(); ui_stb.Core = _stb; _view = ui_stb; }
            else if (item is IModbusSystem _mbs) { UI_Mbs_MakeSureNotNull(); ui_mbs.Core = _mbs; _view = ui_mbs; }
            else if (item is ISDOModbusSystem _sdo) { UI_Mbs_SDO_MakeSureNotNull(); ui_mbs_sdo.Core = _sdo; _view = ui_mbs_sdo; }
            else if (item is IHelpPage _page)
            {
                UI_Help_MakeSureNotNull();
                ui_help.Provider = MarkDownProvider;
                // The help view is pointed at the page's current file, so a help page must have a
                // Current entry before it is selected. Provider is set here as well as in
                // OnMarkDownProviderChanged.
                ui_help.Url = _page.Current.Filename;
                _view = ui_help;
            }
            else if (item is IValPathSystem _path) { UI_Path_MakeSureNotNull(); ui_path.Core = _path; _view = ui_path; }
            else if (item is IPrinterPreviewTabItem) { UI_Preview_MakeSureNotNull(); _view = ui_preview; }
            else if (item is ICsLibraryManager _cslib) { UI_CsLib_MakeSureNotNull(); ui_cslib.LibraryManager = _cslib; _view = ui_cslib; }
            else if (item is ICAD) { UI_CAD_MakeSureNotNull(); _view = ui_cad; }
            else if (item is IGFile _gfile) { UI_GCode_MakeSureNotNull(); ui_gcode.Core = _gfile.Core; _view = ui_gcode; }
            else if (item is IUDVScreen _screen) { UI_UDV_MakeSureNotNull(); ui_udv.Core = _screen; _view = ui_udv; }
            else if (item is IUDVExecutionCore _exec) { UI_UDVExec_MakeSureNotNull(); ui_udvexec.Core = _exec; _view = ui_udvexec; }
            else if (item is ILadderAxis _axis) { UI_PlcAxis_MakeSureNotNull(); ui_plcaxis.Core = _axis; _view = ui_plcaxis; }
            else if (item is ICNCConfig _cnc) { UI_CNC_MakeSureNotNull(); ui_cnc.Core = _cnc; _view = ui_cnc; }
            else if (item is IMCSystemConfigHandle _sys) { UI_MC_SystemConfig_MakeSureNotNull(); ui_mc_systemconfig.Core = _sys.Project; _view = ui_mc_systemconfig; }
            else if (item is IHardwareConfig _hwc) { UI_MC_HardwareConfig_MakeSureNotNull(); ui_mc_hardwareconfig.Core = _hwc; _view = ui_mc_hardwareconfig; }
            else if (item is IEtherCatSlave _slave)
            {
                // Built here rather than by a MakeSureNotNull helper, and placed in row 2 like the
                // other views. It is made visible just below in either case.
                if (ui_ethercar_slave == null)
                {
                    ui_ethercar_slave = new EtherCatSlaveView();
                    ui_ethercar_slave.SetValue(Grid.RowProperty, 2);
                    GD_Main.Children.Add(ui_ethercar_slave);
                }
                ui_ethercar_slave.Core = _slave;
                _view = ui_ethercar_slave;
            }
            else if (item is Draverio.LLM.Gens.LLM_ChatsCore _chats) { UI_Chats_MakeSureNotNull(); ui_chats.Core = _chats; _view = ui_chats; }
            else if (item is ExtensionObjectHandle _handle)
            {
                // Extension panels were added to GD_Main by OnExtensionChanged. The first panel
                // whose AssertObject accepts the wrapped object receives it. If no panel accepts
                // it, no view is shown and only the start view and toolbar rules apply.
                foreach (UIElement _ui in GD_Main.Children)
                    if (_ui is IExtensionPanel _panel && _panel.AssertObject(_handle.Object))
                    {
                        _panel.SetObject(_handle.Object);
                        _view = _ui as FrameworkElement;
                        break;
                    }
            }
            // _view stays null for a null selection or a kind not listed above, which leaves row 2
            // empty.
            if (_view != null)
                _view.Visibility = Visibility.Visible;
            UI_Start.Visibility = IsHomePage && SelectedItem == null ? Visibility.Visible : Visibility.Collapsed;
            UI_ToolBar.Visibility = IsFullScreenMode == false && (IsHomePage == false || SelectedItem != null) ? Visibility.Visible : Visibility.Collapsed;
            // Activite hands the views that now have content to the App-level ActivedItem slots
            // before SelectionChanged listeners run.
            Activite();
            SelectionChanged?.Invoke(this, e);
        }
        #endregion
        #region IHelpView
        /// <summary>
        /// MarkDown翻译服务。
        /// </summary>
        public IMMarkDownProvider MarkDownProvider
        {
            get { return (IMMarkDownProvider)GetValue(MarkDownProviderProperty); }
            set { SetValue(MarkDownProviderProperty, value); }
        }
        public static readonly DependencyProperty MarkDownProviderProperty = DependencyProperty.Register("MarkDownProvider", typeof(IMMarkDownProvider), typeof(MainTab),
                                                                                                         new PropertyMetadata(
                                                                                                             null,
                                                                                                             OnPropertyChanged_MarkDownProvider));
        private static void OnPropertyChanged_MarkDownProvider(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnMarkDownProviderChanged(e);
        }
        /// <summary>
        /// Creates the help view if needed just to hand it the provider, so that view exists even
        /// before any help page is opened.
        /// </summary>
        protected virtual void OnMarkDownProviderChanged(DependencyPropertyChangedEventArgs e)
        {
            UI_Help_MakeSureNotNull();
            ui_help.Provider = MarkDownProvider;
        }
        #endregion
        #region IExtensionView
        /// <summary>
        /// 当前显示的扩展件。
        /// </summary>
        public IExtension Extension
        {
            get { return (IExtension)GetValue(ExtensionProperty); }
            set { SetValue(ExtensionProperty, value); }
        }
        /// <summary>
        /// Registered with a change callback, so assigning an extension runs OnExtensionChanged,
        /// which also updates IsHomePage.
        /// </summary>
        public static readonly DependencyProperty ExtensionProperty = DependencyProperty.Register("Extension", typeof(IExtension), typeof(MainTab),
                                                                                                         new PropertyMetadata(
                                                                                                             null,
                                                                                                             OnPropertyChanged_Extension));
        private static void OnPropertyChanged_Extension(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnExtensionChanged(e);
        }
        /// <summary>
        /// For the old extension, PropertyChanged is unhooked and every IExtensionPanel is removed
        /// from GD_Main, walking backwards so that RemoveAt does not shift indices still to be
        /// visited. ExtensionMainObject is then cleared, which closes its tab. For the new
        /// extension, its panels that are UIElements are added to row 2, collapsed; other panels
        /// are skipped. ExtensionMainObject is then set, which opens the main object.
        /// </summary>
        protected virtual void OnExtensionChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IExtension)
            {
                var _old = (IExtension)e.OldValue;
                _old.PropertyChanged -= OnExtensionPropertyChanged;
                // 停用扩展位置。
                for (int i = GD_Main.Children.Count - 1; i >= 0; i--)
                {
                    if (GD_Main.Children[i] is IExtensionPanel)
                        GD_Main.Children.RemoveAt(i);
                }
                ExtensionMainObject = null;
            }
            if (e.NewValue is IExtension)
            {
                // Panels are added collapsed and stay hidden until OnSelectedItemChanged finds one
                // whose AssertObject accepts a selected extension object.
                var _new = (IExtension)e.NewValue;
                _new.PropertyChanged += OnExtensionPropertyChanged;
                // 添加扩展视图。
                foreach (var _panel in _new.GetPanels())
                {
                    if (_panel is UIElement)
                    {
                        var _ui = (UIElement)_panel;
                        _ui.SetValue(Grid.RowProperty, 2);
                        _ui.Visibility = System.Windows.Visibility.Collapsed;
                        GD_Main.Children.Add(_ui);
                    }
                }
                // Setting this runs OnExtensionMainObjectChanged, which passes the object to
                // Item_Show, so the AI activity and password checks apply.
                ExtensionMainObject = _new.MainTabObject;
            }
            IsHomePage = Project == null && Extension == null;
        }
        /// <summary>
        /// 扩展件主标签对象。
        /// </summary>
        public IExtensionObject ExtensionMainObject
        {
            get { return (IExtensionObject)GetValue(ExtensionMainObjectProperty); }
            set { SetValue(ExtensionMainObjectProperty, value); }
        }
        /// <summary>
        /// Registered with a change callback, so replacing the main object swaps its tab through
        /// OnExtensionMainObjectChanged.
        /// </summary>
        public static readonly DependencyProperty ExtensionMainObjectProperty = DependencyProperty.Register("ExtensionMainObject", typeof(IExtensionObject), typeof(MainTab),
                                                                                                         new PropertyMetadata(
                                                                                                             null,
                                                                                                             OnPropertyChanged_ExtensionMainObject));
        private static void OnPropertyChanged_ExtensionMainObject(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnExtensionMainObjectChanged(e);
        }
        /// <summary>
        /// Item_Remove wraps the old object with Item_Boxing before looking it up, which is the
        /// same wrapping applied when it was shown.
        /// </summary>
        protected virtual void OnExtensionMainObjectChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IExtensionObject)
            {
                var _old = (IExtensionObject)e.OldValue;
                Item_Remove(_old);
            }
            if (e.NewValue is IExtensionObject)
            {
                var _new = (IExtensionObject)e.NewValue;
                // Unlike the seeds in OnProjectChanged, this goes through Item_Show and so through
                // the AI activity guard.
                Item_Show(_new);
            }
        }
        #endregion
        #region IPW1714HContentView
        /// <summary>
        /// 已经被执行的对象。
        /// </summary>
        public object ExecutedItem
        {
            get { return GetValue(ExecutedItemProperty); }
            set { SetValue(ExecutedItemProperty, value); }
        }
        public static readonly DependencyProperty ExecutedItemProperty = DependencyProperty.Register("ExecutedItem", typeof(object), typeof(MainTab),
                                                                                                     new PropertyMetadata(
                                                                                                         null,
                                                                                                         OnPropertyChanged_ExecutedItem));
        private static void OnPropertyChanged_ExecutedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MainTab)
                ((MainTab)d).OnExecutedItemChanged(e);
        }
        private void OnExecutedItemChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Event
        /// <summary>
        /// 选择对象改变的事件。
        /// </summary>
        public event DependencyPropertyChangedEventHandler SelectionChanged;
        /// <summary>
        /// 当执行一个开始页面的命令的时候。
        /// </summary>
        public event StartupClickEventHandler HomeClick;
        /// <summary>
        /// 当开始一个开始页面的文件打开事件。
        /// </summary>
        public event StartupRecentFileClickEventHandler HomeOpened;
        /// <summary>
        /// 当项目<see cref="IProject"/>要进行显示的时候。
        /// </summary>
        public event RoutedEventHandler ItemShowing;
        /// <summary>
        /// 当项目<see cref="IProject"/>要进行隐藏的时候。
        /// </summary>
        public event RoutedEventHandler ItemHiding;
        /// <summary>
        /// 当主标签页的某个对象<see cref="IProject"/>要进行关闭的时候。
        /// </summary>
        public event RoutedEventHandler ItemClosing;
        #endregion
        #region Method
        /// <summary>
        /// When keyboard focus enters the tab, its views are re-registered with focued set to true.
        /// In that mode the ladder, GXW3 ladder and STB slots are filled only when they are empty;
        /// the other slots are overwritten.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Activite(true);
        }

        /// <summary>
        /// Forwards the start view's command with this tab as the sender. The handler for opening
        /// recent files below works the same way.
        /// </summary>
        private void UI_Start_Click(object sender, StartupClickEventArgs e)
        {
            if (HomeClick != null)
                HomeClick(this, e);
        }
        private void UI_Start_Opened(object sender, StartupRecentFileClickEventArgs e)
        {
            if (HomeOpened != null)
                HomeOpened(this, e);
        }

        /// <summary>
        /// A header strip narrower than the control means there is room for another header. This
        /// creates the header for the first item in items that has none, and stops there. Further
        /// missing headers wait for the next size change, or for Item_Show_IgnorePassword, which
        /// calls Header_Create directly.
        /// </summary>
        private void SP_Header_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Width < ActualWidth)
            {
                /* 存在未显示的header？ */
                foreach (object item in items)
                {
                    MainTabHeader _header = null;
                    dict.TryGetValue(item, out _header);
                    if (_header == null)
                    {
                        Header_Create(item);
                        break;
                    }
                }
            }
        }
        #endregion

        #region Inner
        /// <summary>
        /// The ordered list of open objects, held after Item_Boxing. Its CollectionChanged handler
        /// keeps the headers, the history and the selection in step with it.
        /// </summary>
        private ObservableCollection<object> items = new ObservableCollection<object>();
        /// <summary>
        /// Maps each item that has a visible header to that header. An item missing here may be
        /// floating or may be waiting for room in the strip.
        /// </summary>
        private Dictionary<object, MainTabHeader> dict = new Dictionary<object, MainTabHeader>();
        /// <summary>
        /// Objects moved into floating windows, keyed by the object. Floating_Set removes the
        /// header of any object it adds here.
        /// </summary>
        private Dictionary<object, MainTabFloating> floatings = new Dictionary<object, MainTabFloating>();
        /// <summary>
        /// Drop target controls kept across drags. Only the first one is placed and shown, in
        /// Drop_Begin.
        /// </summary>
        private List<MainTabDropArea> dropareas = new List<MainTabDropArea>();
        /// <summary>
        /// Index into dropareas of the area under the pointer during a drag, or -1 when the pointer
        /// is over none.
        /// </summary>
        private int dropindex = -1;
        /// <summary>
        /// Selection history, oldest first. Item_SelectedAndRecordHistory moves an item to the end,
        /// and removing the selected item reselects the last remaining entry.
        /// </summary>
        private List<object> historystack = new List<object>();
        /// <summary>
        /// One view per kind, each created on first use by its MakeSureNotNull helper (the EtherCAT
        /// slave view is created in OnSelectedItemChanged). Each is placed in row 2 of GD_Main and
        /// reused for every object of its kind.
        /// </summary>
        private HelpView ui_help = null;
        private LadView ui_lad = null;
        private FuncBlockEditor ui_fbk = null;
        private StView ui_st = null;
        private STBIndepView ui_stb = null;
        private ModbusView ui_mbs = null;
        private SDOModbusView ui_mbs_sdo = null;
        private ValPathWindow ui_path = null;
        private PouView ui_pou = null;
        private CsLibraryManagerView ui_cslib = null;
        private PrinterPreview ui_preview = null;
        private GXW3LadView ui_gxw3lad = null;
        private CADEditor ui_cad = null;
        private GCodeTextEditor ui_gcode = null;
        private UDVEditor ui_udv = null;
        private UDVExecutor ui_udvexec = null;
        private MCAxisView ui_plcaxis = null;
        private CNCConfigView ui_cnc = null;
        private MCSystemConfigView ui_mc_systemconfig = null;
        private MCHardwareConfigView ui_mc_hardwareconfig = null;
        private EtherCatSlaveView ui_ethercar_slave = null;
        private LLM_ChatsBox ui_chats = null;
        /// <summary>
        /// Cached toolbar trees for the kinds whose ToolBar_* method builds its tree once. The
        /// help, preview, library manager, CAD, GCode, UDV and extension toolbars are built fresh
        /// on every call instead.
        /// </summary>
        MToolBarTree tbt_lad = null;         // Ladder
        MToolBarTree tbt_stl = null;         // Stl
        MToolBarTree tbt_fbd = null;         // Fbd
        MToolBarTree tbt_funcblock = null;   // FuncBlock
        MToolBarTree tbt_modbus = null;      // Modbus

        /// <summary>
        /// The collection handler is attached before InitializeComponent, so every later item
        /// change reaches the headers. The start view stays hidden when the app is started with
        /// MitarixDrawStartInfo.
        /// </summary>
        public MainTab()
        {
            items.CollectionChanged += OnItemCollectionChanged;
            InitializeComponent();
            if (App.MitarixDrawStartInfo != null)
                UI_Start.Visibility = Visibility.Collapsed;
        }
        public void Dispose()
        {
        }
        /// <summary>
        /// Reapplies the main page colour; Background becomes null when the lookup yields null. The
        /// configuration is then passed on to the start view and, if they have been created, to the
        /// two Modbus views.
        /// </summary>
        public void ApplyConfig()
        {
            var _color = App.RS[Enum_ColorUsage.MainPage, Enum_ColorStatus.Normal];
            Background = _color?.Brush;
            UI_Start.ApplyConfig();
            ui_mbs?.ApplyConfig();
            ui_mbs_sdo?.ApplyConfig();
        }
        #region FromCommand
        /// <summary>
        /// Setting the property runs OnIsFullScreenModeChanged, which collapses the header strip,
        /// the toolbar border and the toolbar.
        /// </summary>
        public void EnterFullScreenMode()
        {
            IsFullScreenMode = true;
        }
        public void LeaveFullScreenMode()
        {
            IsFullScreenMode = false;
        }
        #endregion
        #region Events

        /// <summary>
        /// Every view created so far that currently has content is written into its App-level
        /// ActivedItem slot. A view keeps the content it last received, so it is registered again
        /// even after another kind has been selected. With focued set to true, the ladder, GXW3
        /// ladder and STB slots are filled only when empty.
        /// </summary>
        protected void Activite(bool focued = false)
        {
            if (ui_lad?.Lad != null)
            {
                if (!focued || App.LV.ActivedItem == null)
                {
                    App.LV.ActivedItem = ui_lad;
                }
            }
            if (ui_fbk?.Fbk != null)
            {
                App.FV.ActivedItem = ui_fbk;
            }
            if (ui_mbs?.Core != null)
            {
                App.MV.ActivedItem = ui_mbs;
            }
            if (ui_mbs_sdo?.Core != null)
            {
                App.SDO_MV.ActivedItem = ui_mbs_sdo;
            }
            if (ui_pou?.Core != null)
            {
                App.PV.ActivedItem = ui_pou;
            }
            if (ui_gxw3lad?.Core != null)
            {
                if (!focued || App.GXW3LV.ActivedItem == null)
                {
                    App.GXW3LV.ActivedItem = ui_gxw3lad;
                }
            }
            if (ui_stb?.Core != null)
            {
                if (!focued || App.STBV.ActivedItem == null)
                {
                    App.STBV.ActivedItem = ui_stb;
                }
            }
            if (ui_cslib?.LibraryManager != null)
            {
                App.CsLMV.ActivedItem = ui_cslib;
            }
            // The CAD slot depends on the current selection being a CAD, not on ui_cad having
            // content, because ui_cad always holds the same core.
            if (SelectedItem is ICAD)
            {
                App.CADEditor.ActivedItem = ui_cad;
            }

            if (ui_udv?.Core != null)
            {
                App.UDVEditor.ActivedItem = ui_udv;
            }
            if (ui_udvexec?.Core != null)
            {
                App.UDVExec.ActivedItem = ui_udvexec;
            }
            if (ui_gcode?.Core != null)
            {
                App.GCV.ActivedItem = ui_gcode;
            }
        }
        #endregion

        #region UI_Make
        /// <summary>
        /// Creates the ladder view once, collapsed and in row 2, and adds it to App.LV before
        /// adding it to the grid. LadViewItem.InvalidateWidthAndHeight runs after each creation.
        /// </summary>
        protected void UI_Lad_MakeSureNotNull()
        {
            if (ui_lad == null)
            {
                ui_lad = new LadView();
                ui_lad.Visibility = Visibility.Collapsed;
                ui_lad.SetValue(Grid.RowProperty, 2);
                App.LV.Add(ui_lad);
                GD_Main.Children.Add(ui_lad);
                // 刷新一下程序。
                LadViewItem.InvalidateWidthAndHeight();
            }
        }
        /// <summary>
        /// Creates the GXW3 ladder view once, in the same way as the ladder view, and adds it to
        /// App.GXW3LV.
        /// </summary>
        protected void UI_GXW3Lad_MakeSureNotNull()
        {
            if (ui_gxw3lad == null)
            {
                ui_gxw3lad = new GXW3LadView();
                ui_gxw3lad.Visibility = Visibility.Collapsed;
                ui_gxw3lad.SetValue(Grid.RowProperty, 2);
                // A one-way binding of SfcUnit taken from the ladder view. Its Source is whatever
                // ui_lad holds at the moment this view is created.
                ui_gxw3lad.SetBinding(GXW3LadView.SfcUnitProperty, new Binding("SfcUnit")
                {
                    Source = ui_lad,
                    Mode = BindingMode.OneWay,
                });
                App.GXW3LV.Add(ui_gxw3lad);
                GD_Main.Children.Add(ui_gxw3lad);
            }
        }
        /// <summary>
        /// ApplyFontAndColor runs before the view is added to App.PV and to the grid. The function
        /// block editor and the GCode editor do the same.
        /// </summary>
        protected void UI_Pou_MakeSureNotNull()
        {
            if (ui_pou == null)
            {
                ui_pou = new PouView();
                ui_pou.Visibility = Visibility.Collapsed;
                ui_pou.ApplyFontAndColor();
                ui_pou.SetValue(Grid.RowProperty, 2);
                App.PV.Add(ui_pou);
                GD_Main.Children.Add(ui_pou);
            }
        }
        protected void UI_Fbk_MakeSureNotNull()
        {
            if (ui_fbk == null)
            {
                ui_fbk = new FuncBlockEditor();
                ui_fbk.Visibility = Visibility.Collapsed;
                ui_fbk.ApplyFontAndColor();
                ui_fbk.SetValue(Grid.RowProperty, 2);
                App.FV.Add(ui_fbk);
                GD_Main.Children.Add(ui_fbk);
            }
        }
        protected void UI_St_MakeSureNotNull()
        {
            if (ui_st == null)
            {
                ui_st = new StView();
                ui_st.Visibility = Visibility.Collapsed;
                ui_st.SetValue(Grid.RowProperty, 2);
                App.STV.Add(ui_st);
                GD_Main.Children.Add(ui_st);
            }
        }
        protected void UI_STB_MakeSureNotNull()
        {
            if (ui_stb == null)
            {
                ui_stb = new STBIndepView();
                ui_stb.Visibility = Visibility.Collapsed;
                ui_stb.SetValue(Grid.RowProperty, 2);
                App.STBV.Add(ui_stb);
                GD_Main.Children.Add(ui_stb);
            }
        }
        /// <summary>
        /// Unlike most views, the two Modbus views are not collapsed when they are created. The
        /// row-2 loop in OnSelectedItemChanged hides them when something else is selected.
        /// </summary>
        protected void UI_Mbs_MakeSureNotNull()
        {
            if (ui_mbs == null)
            {
                ui_mbs = new ModbusView();
                ui_mbs.SetValue(Grid.RowProperty, 2);
                App.MV.Add(ui_mbs);
                GD_Main.Children.Add(ui_mbs);
            }
        }
        protected void UI_Mbs_SDO_MakeSureNotNull()
        {
            if (ui_mbs_sdo == null)
            {
                ui_mbs_sdo = new SDOModbusView();
                ui_mbs_sdo.SetValue(Grid.RowProperty, 2);
                App.SDO_MV.Add(ui_mbs_sdo);
                GD_Main.Children.Add(ui_mbs_sdo);
            }
        }
        /// <summary>
        /// The help view is not added to any App-level list. Help navigation goes through the
        /// Help_* methods further down.
        /// </summary>
        protected void UI_Help_MakeSureNotNull()
        {
            if (ui_help == null)
            {
                ui_help = new HelpView();
                ui_help.Visibility = Visibility.Collapsed;
                ui_help.SetValue(Grid.RowProperty, 2);
                GD_Main.Children.Add(ui_help);
            }
        }
        protected void UI_Path_MakeSureNotNull()
        {
            if (ui_path == null)
            {
                ui_path = new ValPathWindow();
                ui_path.Visibility = Visibility.Collapsed;
                ui_path.SetValue(Grid.RowProperty, 2);
                GD_Main.Children.Add(ui_path);
            }
        }
        /// <summary>
        /// The preview stretches to fill row 2. Its Document is bound one-way to
        /// SelectedItem.Document on this control, so it follows whichever preview item is selected.
        /// When the selection has no Document property, the path cannot resolve.
        /// </summary>
        protected void UI_Preview_MakeSureNotNull()
        {
            if (ui_preview == null)
            {
                ui_preview = new PrinterPreview();
                ui_preview.Visibility = Visibility.Collapsed;
                ui_preview.VerticalAlignment = VerticalAlignment.Stretch;
                ui_preview.HorizontalAlignment = HorizontalAlignment.Stretch;
                ui_preview.SetBinding(PrinterPreview.DocumentProperty, new Binding("SelectedItem.Document")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                });
                ui_preview.SetValue(Grid.RowProperty, 2);
                GD_Main.Children.Add(ui_preview);
            }
        }
        protected void UI_CsLib_MakeSureNotNull()
        {
            if (ui_cslib == null)
            {
                ui_cslib = new CsLibraryManagerView();
                ui_cslib.Visibility = Visibility.Collapsed;
                ui_cslib.SetValue(Grid.RowProperty, 2);
                App.CsLMV.Add(ui_cslib);
                GD_Main.Children.Add(ui_cslib);
            }
        }
        /// <summary>
        /// Core is taken once from App.MW.CAD and cast to the concrete CAD type; the cast gives
        /// null for any other implementation. Every CAD selection then shows this same core.
        /// </summary>
        protected void UI_CAD_MakeSureNotNull()
        {
            if (ui_cad == null)
            {
                ui_cad = new CADEditor();
                ui_cad.Visibility = Visibility.Collapsed;
                ui_cad.Core = App.MW.CAD as Draverio.Core.CAD.CAD;
                ui_cad.SetValue(Grid.RowProperty, 2);
                App.CADEditor.Add(ui_cad);
                GD_Main.Children.Add(ui_cad);
            }
        }
        /// <summary>
        /// The GCode editor is not added to any App-level list when it is created. Activite still
        /// assigns it to App.GCV once it has a Core.
        /// </summary>
        protected void UI_GCode_MakeSureNotNull()
        {
            if (ui_gcode == null)
            {
                ui_gcode = new GCodeTextEditor();
                ui_gcode.Visibility = Visibility.Collapsed;
                ui_gcode.ApplyFontAndColor();
                ui_gcode.SetValue(Grid.RowProperty, 2);
                GD_Main.Children.Add(ui_gcode);
            }
        }
        protected void UI_UDV_MakeSureNotNull()
        {
            if (ui_udv == null)
            {
                ui_udv = new UDVEditor();
                ui_udv.Visibility = Visibility.Collapsed;
                ui_udv.SetValue(Grid.RowProperty, 2);
                App.UDVEditor.Add(ui_udv);
                GD_Main.Children.Add(ui_udv);
            }
        }
        protected void UI_UDVExec_MakeSureNotNull()
        {
            if (ui_udvexec == null)
            {
                ui_udvexec = new UDVExecutor();
                ui_udvexec.Visibility = Visibility.Collapsed;
                ui_udvexec.SetValue(Grid.RowProperty, 2);
                App.UDVExec.Add(ui_udvexec);
                GD_Main.Children.Add(ui_udvexec);
            }
        }
        /// <summary>
        /// The axis view, the CNC, system and hardware config views and the chat box are not added
        /// to any App-level list, and Activite does not touch them.
        /// </summary>
        protected void UI_PlcAxis_MakeSureNotNull()
        {
            if (ui_plcaxis == null)
            {
                ui_plcaxis = new MCAxisView();
                ui_plcaxis.Visibility = Visibility.Collapsed;
                ui_plcaxis.SetValue(Grid.RowProperty, 2);
                GD_Main.Children.Add(ui_plcaxis);
            }
        }
        protected void UI_CNC_MakeSureNotNull()
        {
            if (ui_cnc == null)
            {
                ui_cnc = new CNCConfigView();
                ui_cnc.Visibility = Visibility.Collapsed;
                ui_cnc.SetValue(Grid.RowProperty, 2);
                GD_Main.Children.Add(ui_cnc);
            }
        }
        protected void UI_MC_SystemConfig_MakeSureNotNull()
        {
            if (ui_mc_systemconfig == null)
            {
                ui_mc_systemconfig = new MCSystemConfigView();
                ui_mc_systemconfig.Visibility = Visibility.Collapsed;
                ui_mc_systemconfig.SetValue(Grid.RowProperty, 2);
                GD_Main.Children.Add(ui_mc_systemconfig);
            }
        }
        protected void UI_MC_HardwareConfig_MakeSureNotNull()
        {
            if (ui_mc_hardwareconfig == null)
            {
                ui_mc_hardwareconfig = new MCHardwareConfigView();
                ui_mc_hardwareconfig.Visibility = Visibility.Collapsed;
                ui_mc_hardwareconfig.SetValue(Grid.RowProperty, 2);
                GD_Main.Children.Add(ui_mc_hardwareconfig);
            }
        }
        protected void UI_Chats_MakeSureNotNull()
        {
            if (ui_chats == null)
            {
                ui_chats = new LLM_ChatsBox();
                ui_chats.Visibility = Visibility.Collapsed;
                ui_chats.SetValue(Grid.RowProperty, 2);
                GD_Main.Children.Add(ui_chats);
            }
        }
        #endregion
        #region ToolBar
        /// <summary>
        /// 获取所有的工具栏。
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, MToolBarTree> GetToolBars()
        {
            // Only trees that have already been built or set are returned. The keys are the same
            // ones that SetToolBar accepts.
            var _result = new Dictionary<string, MToolBarTree>();
            if (tbt_lad != null) _result.Add("Lad", tbt_lad);
            if (tbt_stl != null) _result.Add("Stl", tbt_stl);
            if (tbt_fbd != null) _result.Add("Fbd", tbt_fbd);
            if (tbt_funcblock != null) _result.Add("FuncBlock", tbt_funcblock);
            if (tbt_modbus != null) _result.Add("Modbus", tbt_modbus);
            return _result;
        }
        /// <summary>
        /// 设置工具栏。
        /// </summary>
        /// <param name="key">工具栏键值。</param>
        /// <param name="tree">新的工具栏。</param>
        public void SetToolBar(string key, MToolBarTree tree)
        {
            // Unknown keys are ignored. Passing null clears that cache entry, so the next matching
            // ToolBar_* call builds a fresh default tree.
            if (key == "Lad") tbt_lad = tree;
            else if (key == "Stl") tbt_stl = tree;
            else if (key == "Fbd") tbt_fbd = tree;
            else if (key == "FuncBlock") tbt_funcblock = tree;
            else if (key == "Modbus") tbt_modbus = tree;
        }
        /// <summary>
        /// 显示LAD的工具栏。
        /// </summary>
        public void ToolBar_Ladder()
        {
            // A ladder whose ProgType is STL or FBD is sent to its own toolbar. Any other program
            // type, or a selection that is not a ladder, gets the ladder tree.
            if (SelectedItem is ILad)
            {
                var _lad = (ILad)SelectedItem;
                switch (_lad.ProgType)
                {
                    case Enum_ProgramType.STL:
                        ToolBar_Stl();
                        return;
                    case Enum_ProgramType.FBD:
                        ToolBar_Fbd();
                        return;
                }
            }
            // Built once and cached in tbt_lad. Later calls reuse it as it is, including a tree
            // supplied through SetToolBar or ToolBarTree_Lad.
            if (tbt_lad == null)
            {
                var _tree = new MToolBarTree();
                // 开始。
                var _start = _tree.AddG();
                // Commands are looked up through App.MC.GetCommand when the tree is built, so the
                // cached tree keeps the command objects returned at that time.
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramPrevious);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramNext);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.历史_返回上一个对象);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.历史_到首个对象);
                // 添加删除。
                var _edit = _tree.AddG();
                var _insert = _edit.AddO();
                _insert.Command = App.MC.GetCommand(Enum_MUICommand.GI_Insert);
                _insert.IsShowName = true;
                // The label comes from App.LS under the resource key. The labelled node carries
                // GI_Insert itself and also repeats it as its first child. The removal node below
                // is built the same way around GI_Remove.
                _insert.Name = App.LS["Command.Edit.Insert"];
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.GI_Insert);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertLD);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertLDI);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertOUT);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.CMD_LAD_CREATEUNIT_BOX);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.CMD_LAD_CREATE_NETREMARK);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.编辑_插入自动脚本);
                var _remove = _edit.AddO();
                _remove.Command = App.MC.GetCommand(Enum_MUICommand.GI_Remove);
                _remove.IsShowName = true;
                _remove.Name = App.LS["Command.Edit.Remove"];
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.GI_Remove);
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.编辑_切断左路);
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.编辑_切断上边);
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.About);
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Find);
                // 回退前进。
                var _history = _tree.AddG();
                // These are the standard WPF ApplicationCommands, which are routed to the focused
                // element instead of being looked up through GetCommand.
                _history.AddO().Command = ApplicationCommands.Undo;
                _history.AddO().Command = ApplicationCommands.Redo;
                _history.AddO().Command = ApplicationCommands.Cut;
                _history.AddO().Command = ApplicationCommands.Copy;
                _history.AddO().Command = ApplicationCommands.Paste;
                // 打开保存和打印。
                var _oc = _tree.AddG();
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Open);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Save);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.文件_保存到所有);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.PageSetting);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.PrintPreview);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SaveAs);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ImportProject);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.文件_使用AI打开项目);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Download);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SimulateStart);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Monitor);
                tbt_lad = _tree;
            }
            // Showing any toolbar forces UI_ToolBar and BD_Top to be visible, whatever the value
            // of IsFullScreenMode.
            UI_ToolBar.Tree = tbt_lad;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示STL的工具栏。
        /// </summary>
        public void ToolBar_Stl()
        {
            // Holds only the navigation group and is cached like the ladder tree. The FuncBlock
            // tree below has the same shape.
            if (tbt_stl == null)
            {
                var _tree = new MToolBarTree();
                // 开始。
                var _start = _tree.AddG();
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramPrevious);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramNext);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.历史_返回上一个对象);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.历史_到首个对象);
                tbt_stl = _tree;
            }
            UI_ToolBar.Tree = tbt_stl;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示FBD的工具栏。
        /// </summary>
        public void ToolBar_Fbd()
        {
            // The first three groups match the ladder tree. The last group holds the FBD commands
            // instead of the file commands.
            if (tbt_fbd == null)
            {
                var _tree = new MToolBarTree();
                // 开始。
                var _start = _tree.AddG();
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramPrevious);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramNext);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.历史_返回上一个对象);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.历史_到首个对象);
                // 添加删除。
                var _edit = _tree.AddG();
                var _insert = _edit.AddO();
                _insert.Command = App.MC.GetCommand(Enum_MUICommand.GI_Insert);
                _insert.IsShowName = true;
                _insert.Name = App.LS["Command.Edit.Insert"];
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.GI_Insert);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertLD);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertLDI);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.InsertOUT);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.CMD_LAD_CREATEUNIT_BOX);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.CMD_LAD_CREATE_NETREMARK);
                _insert.AddO().Command = App.MC.GetCommand(Enum_MUICommand.编辑_插入自动脚本);

                var _remove = _edit.AddO();
                _remove.Command = App.MC.GetCommand(Enum_MUICommand.GI_Remove);
                _remove.IsShowName = true;
                _remove.Name = App.LS["Command.Edit.Remove"];
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.GI_Remove);
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.编辑_切断左路);
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.编辑_切断上边);
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.About);
                _remove.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Find);
                // 回退前进。
                var _history = _tree.AddG();
                _history.AddO().Command = ApplicationCommands.Undo;
                _history.AddO().Command = ApplicationCommands.Redo;
                _history.AddO().Command = ApplicationCommands.Cut;
                _history.AddO().Command = ApplicationCommands.Copy;
                _history.AddO().Command = ApplicationCommands.Paste;
                // 信号线和条件支线。
                var _oc = _tree.AddG();
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FBD_连接统一信号线_未选项方式);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FBD_连接统一信号线_水平方式);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FBD_解除统一信号线);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FBD_插入条件支线);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FBD_修改条件支线);
                _oc.AddO().Command = App.MC.GetCommand(Enum_MUICommand.FBD_删除条件支线);
                tbt_fbd = _tree;
            }
            UI_ToolBar.Tree = tbt_fbd;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示FuncBlock的工具栏。
        /// </summary>
        public void ToolBar_FuncBlock()
        {
            if (tbt_funcblock == null)
            {
                var _tree = new MToolBarTree();
                // 开始。
                var _start = _tree.AddG();
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramPrevious);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramNext);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.历史_返回上一个对象);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.历史_到首个对象);
                tbt_funcblock = _tree;
            }
            UI_ToolBar.Tree = tbt_funcblock;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示Modbus的工具栏。
        /// </summary>
        public void ToolBar_Modbus()
        {
            // Holds three navigation commands (without the jump to the first object) and a group
            // of commands that create, remove, move and switch Modbus items.
            if (tbt_modbus == null)
            {
                var _tree = new MToolBarTree();
                // 开始。
                var _start = _tree.AddG();
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramPrevious);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ProgramNext);
                _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.历史_返回上一个对象);
                // 添加删除。
                var _edit = _tree.AddG();
                _edit.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ModbusItemCreate);
                _edit.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ModbusItemRemove);
                _edit.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ModbusItemFirst);
                _edit.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ModbusItemLast);
                _edit.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ModbusItemUp);
                _edit.AddO().Command = App.MC.GetCommand(Enum_MUICommand.ModbusItemDown);
                _edit.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Modbus_切换地址类型);
                _edit.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Modbus_切换数据格式);
                tbt_modbus = _tree;
            }
            UI_ToolBar.Tree = tbt_modbus;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示帮助的工具栏。
        /// </summary>
        public void ToolBar_HelpWeb()
        {
            // Built fresh on every call and not cached, unlike the program toolbars above.
            var _tree = new MToolBarTree();
            // 开始。
            var _start = _tree.AddG();
            _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.HelpWeb_Next);
            _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.HelpWeb_Back);
            _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.HelpWeb_Home);
            _start.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Find);
            UI_ToolBar.Tree = _tree;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示预览的工具栏。
        /// </summary>
        public void ToolBar_Preview()
        {
            var _tree = new MToolBarTree();
            // 开始。
            var _print = _tree.AddG();
            _print.AddO().Command = App.MC.GetCommand(Enum_MUICommand.Print);
            _print.AddO().Command = App.MC.GetCommand(Enum_MUICommand.文件_打印预览窗口关闭);
            UI_ToolBar.Tree = _tree;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示CodeSys库管理器的工具栏。
        /// </summary>
        public void ToolBar_CodeSys_LibraryManager()
        {
            // Built fresh on every call. It has four groups of labelled buttons: save, adding
            // libraries, updating placeholders and compiling.
            var _tree = new MToolBarTree();
            // 保存。
            var _save = _tree.AddG();
            var _save_now = _save.AddO();
            _save_now.IsShowName = true;
            _save_now.Command = App.MC.GetCommand(Enum_MUICommand.Save);
            var _save_as = _save.AddO();
            _save_as.IsShowName = true;
            _save_as.Command = App.MC.GetCommand(Enum_MUICommand.SaveAs);
            var _add = _tree.AddG();
            var _add_exist = _add.AddO();
            _add_exist.IsShowName = true;
            _add_exist.Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_AddLibrary);
            var _add_calc = _add.AddO();
            _add_calc.IsShowName = true;
            _add_calc.Command = App.MC.GetCommand(Enum_MUICommand.PackLibrary);
            // 更新占位符。
            var _sp = _tree.AddG().AddO();
            _sp.IsShowName = true;
            _sp.Command = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_PlaceFolder);
            // 编译。
            var _compile = _tree.AddG().AddO();
            _compile.IsShowName = true;
            _compile.Command = App.MC.GetCommand(Enum_MUICommand.Compile);
            UI_ToolBar.Tree = _tree;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示CAD的工具栏。
        /// </summary>
        public void ToolBar_CAD()
        {
            // The CAD, CAD route, GCode and UDV variants each install an empty tree and collapse
            // both the toolbar and BD_Top.
            var _tree = new MToolBarTree();
            UI_ToolBar.Tree = _tree;
            UI_ToolBar.Visibility = Visibility.Collapsed;
            BD_Top.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 显示CAD.路由工具栏。
        /// </summary>
        public void ToolBar_CAD_Route()
        {
            var _tree = new MToolBarTree();
            UI_ToolBar.Tree = _tree;
            UI_ToolBar.Visibility = Visibility.Collapsed;
            BD_Top.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 显示CAD.路由.选择工具栏。
        /// </summary>
        public void ToolBar_CAD_Route_Select()
        {
            // Three labelled buttons in one group. The last command also appears in
            // ToolBar_CAD_Route_Handle.
            var _tree = new MToolBarTree();
            var _group = _tree.AddG();
            var _alignment_top = _group.AddO();
            _alignment_top.Command = App.MC.GetCommand(Enum_MUICommand.CAD_路由_选择工具_顶部对齐);
            _alignment_top.IsShowName = true;
            var _alignment_down = _group.AddO();
            _alignment_down.Command = App.MC.GetCommand(Enum_MUICommand.CAD_路由_选择工具_底部对齐);
            _alignment_down.IsShowName = true;
            var _linewrap = _group.AddO();
            _linewrap.Command = App.MC.GetCommand(Enum_MUICommand.CAD_路由_选择工具_导线回路);
            _linewrap.IsShowName = true;
            UI_ToolBar.Tree = _tree;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示CAD.路由.操作工具栏。
        /// </summary>
        public void ToolBar_CAD_Route_Handle()
        {
            var _tree = new MToolBarTree();
            var _group = _tree.AddG();
            var _head_top = _group.AddO();
            _head_top.Command = App.MC.GetCommand(Enum_MUICommand.CAD_路由_操作工具_跳高);
            _head_top.IsShowName = true;
            var _head_down = _group.AddO();
            _head_down.Command = App.MC.GetCommand(Enum_MUICommand.CAD_路由_操作工具_跳深);
            _head_down.IsShowName = true;
            var _exchange = _group.AddO();
            _exchange.Command = App.MC.GetCommand(Enum_MUICommand.CAD_路由_操作工具_交换);
            _exchange.IsShowName = true;
            var _linewrap = _group.AddO();
            _linewrap.Command = App.MC.GetCommand(Enum_MUICommand.CAD_路由_选择工具_导线回路);
            _linewrap.IsShowName = true;
            UI_ToolBar.Tree = _tree;
            UI_ToolBar.Visibility = Visibility.Visible;
            BD_Top.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示GCode的工具栏。
        /// </summary>
        public void ToolBar_GCode()
        {
            var _tree = new MToolBarTree();
            UI_ToolBar.Tree = _tree;
            UI_ToolBar.Visibility = Visibility.Collapsed;
            BD_Top.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 显示UDV的工具栏。
        /// </summary>
        public void ToolBar_UDV()
        {
            var _tree = new MToolBarTree();
            UI_ToolBar.Tree = _tree;
            UI_ToolBar.Visibility = Visibility.Collapsed;
            BD_Top.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 显示扩展件的工具栏。
        /// </summary>
        /// <param name="_preloadinfo">要加载的扩展件预加载信息。</param>
        /// <param name="_extension">当前扩展件。</param>
        public void ToolBar_Extension(IExtensionPreloadInfo _preloadinfo, IExtension _extension)
        {
            // A new tree is built from the extension's GetTools on every call. _extension must not
            // be null.
            var _tree = new MToolBarTree();
            foreach (var _item in _extension.GetTools())
            {
                ToolBar_Extension_Build(_tree, _item);
            }
            UI_ToolBar.Tree = _tree;
            // Both the bar and its border collapse when none of the extension's top-level tools
            // produces a node, for example when all of them are of a kind that
            // ToolBar_Extension_Build skips.
            BD_Top.Visibility = UI_ToolBar.Visibility = _tree.Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// Builds the extension tool tree recursively. A tool of any kind other than Group or
        /// Button is skipped together with all its children. Names are taken in the current
        /// resource culture.
        /// </summary>
        protected void ToolBar_Extension_Build(MToolBarTree tree_parent, IExtensionTool tool)
        {
            MToolBarTree _build = null;
            // _build stays null for a kind other than Group or Button, and that ends the recursion
            // for this branch.
            switch (tool.E)
            {
                case Enum_ExtensionTool.Group:
                    _build = tree_parent.AddG();
                    break;
                case Enum_ExtensionTool.Button:
                    _build = tree_parent.AddO();
                    _build.Command = tool.Command;
                    _build.IsShowName = tool.IsShowName;
                    // The display name is taken for the culture in Properties.Resources.Culture
                    // and wrapped in a LangText.
                    _build.Name = new Draverio.Common.Langs.LangText(tool.GetShowName(Draverio.Common.Properties.Resources.Culture));
                    break;
            }
            if (_build != null)
            {
                foreach (var _item in tool.Children)
                {
                    ToolBar_Extension_Build(_build, _item);
                }
            }
        }
        #endregion
        #region Header
        /// <summary>
        /// 刷新标题。
        /// </summary>
        protected void Header_Refresh()
        {
            // Renumbers the headers by position, so that each header's ID equals its index in
            // SP_Header.
            for (int i = 0; i < SP_Header.Children.Count; i++)
            {
                UIElement _ui = SP_Header.Children[i];
                if (_ui is MainTabHeader)
                {
                    MainTabHeader _mth = (MainTabHeader)_ui;
                    _mth.ID = i;
                }
            }
        }
        /// <summary>
        /// Removes every header that has a DataContext and raises ItemHiding with the item as the
        /// sender. The items themselves stay in items.
        /// </summary>
        public void Header_Clear()
        {
            // This guard, like the one in the other Header_* methods, covers calls made before
            // InitializeComponent has assigned SP_Header; the items handler is attached before
            // InitializeComponent runs.
            if (SP_Header == null || dict == null)
                return;
            // Iterates over a snapshot array, because Header_Remove changes SP_Header.Children
            // during the loop.
            foreach (var _item in SP_Header.Children.Cast<UIElement>().ToArray())
            {
                if (_item is MainTabHeader)
                {
                    MainTabHeader _header = (MainTabHeader)_item;
                    if (_header.DataContext != null)
                    {
                        var _tag = _header.DataContext;
                        Header_Remove(_tag);
                        // 触发程序隐藏。
                        ItemHiding?.Invoke(_tag, new RoutedEventArgs());
                    }
                }
            }
        }
        /// <summary>
        /// Appends a header for the item, with ID set to its position, and raises ItemShowing with
        /// this control as the sender. ItemHiding, by contrast, passes the item as the sender.
        /// </summary>
        public void Header_Create(object item)
        {
            if (SP_Header == null || dict == null)
                return;
            // An item that already has a header is ignored, so calling this repeatedly for the
            // same item is harmless.
            if (dict.ContainsKey(item))
                return;
            // 创建标题。
            var _header = new MainTabHeader()
            {
                DataContext = item,
                ID = SP_Header.Children.Count,
            };
            _header.Closing += OnItemClosing;
            dict.Add(item, _header);
            SP_Header.Children.Add(_header);
            // 触发程序显示。
            ItemShowing?.Invoke(this, new RoutedEventArgs());
        }
        /// <summary>
        /// Inserts the header at the given position. It sets no ID, does not renumber the headers
        /// and does not raise ItemShowing.
        /// </summary>
        public void Header_Insert(int index, object item)
        {
            if (SP_Header == null || dict == null)
                return;
            if (dict.ContainsKey(item))
                return;
            // 创建标题。
            var _header = new MainTabHeader()
            {
                DataContext = item,
            };
            _header.Closing += OnItemClosing;
            dict.Add(item, _header);
            SP_Header.Children.Insert(index, _header);
        }
        /// <summary>
        /// Items without a header are ignored. Clearing DataContext detaches the header from its
        /// item before the header is dropped.
        /// </summary>
        public void Header_Remove(object item)
        {
            if (SP_Header == null || dict == null)
                return;
            // 移除标题。
            MainTabHeader _header = null;
            dict.TryGetValue(item, out _header);
            if (_header == null)
                return;
            _header.Closing -= OnItemClosing;
            _header.DataContext = null;
            dict.Remove(item);
            SP_Header.Children.Remove(_header);
            // Closes the gap in the IDs; for example, removing the header with ID 1 from IDs 0, 1,
            // 2 leaves 0 and 1.
            Header_Refresh();
        }
        #endregion
        #region Item
        /// <summary>
        /// Returns the live collection. Adding or removing through it triggers the same header and
        /// selection updates, but skips Item_Boxing and the password check.
        /// </summary>
        public IList<object> Items { get { return items; } }
        IEnumerable<object> IMainTab.Items { get { return Items; } }
        /// <summary>
        /// 可见的程序集合。
        /// </summary>
        public IEnumerable<object> VisibleItems { get { return dict.Keys; } }
        /// <summary>
        /// Each of these view properties creates its view on first access, so reading one adds the
        /// view to GD_Main even when nothing of that kind is open.
        /// </summary>
        public LadView LadView
        {
            get
            {
                UI_Lad_MakeSureNotNull();
                return ui_lad;
            }
        }
        public FuncBlockEditor FbkView
        {
            get
            {
                UI_Fbk_MakeSureNotNull();
                return ui_fbk;
            }
        }
        public StView StView
        {
            get
            {
                UI_St_MakeSureNotNull();
                return ui_st;
            }
        }
        public STBIndepView STBView
        {
            get
            {
                UI_STB_MakeSureNotNull();
                return ui_stb;
            }
        }
        public ModbusView MbsView
        {
            get
            {
                UI_Mbs_MakeSureNotNull();
                return ui_mbs;
            }
        }
        public SDOModbusView SDOMbsView
        {
            get
            {
                UI_Mbs_SDO_MakeSureNotNull();
                return ui_mbs_sdo;
            }
        }
        public ValPathWindow VphView
        {
            get
            {
                UI_Path_MakeSureNotNull();
                return ui_path;
            }
        }
        /// <summary>
        /// The explicit IMainTab members return the same instances as the public properties, so
        /// they create the views in the same way.
        /// </summary>
        ILadView IMainTab.LadView { get { return LadView; } }
        IFuncBlockView IMainTab.FbkView { get { return FbkView; } }
        IModbusView IMainTab.MbsView { get { return MbsView; } }
        ISDOModbusView IMainTab.SDOMbsView { get { return SDOMbsView; } }
        /// <summary>
        /// Direct access to the cached toolbar trees. Each property matches the GetToolBars and
        /// SetToolBar entry for its key.
        /// </summary>
        public MToolBarTree ToolBarTree_Lad
        {
            get { return tbt_lad; }
            set { tbt_lad = value; }
        }
        public MToolBarTree ToolBarTree_Stl
        {
            get { return tbt_stl; }
            set { tbt_stl = value; }
        }
        public MToolBarTree ToolBarTree_Fbd
        {
            get { return tbt_fbd; }
            set { tbt_fbd = value; }
        }
        public MToolBarTree ToolBarTree_FuncBlock
        {
            get { return tbt_funcblock; }
            set { tbt_funcblock = value; }
        }
        public MToolBarTree ToolBarTree_Modbus
        {
            get { return tbt_modbus; }
            set { tbt_modbus = value; }
        }
        public LLM_ChatsBox ChatsBox
        {
            get
            {
                UI_Chats_MakeSureNotNull();
                return ui_chats;
            }
        }
        ILLM_ChatsBox IMainTab.ChatsBox
        {
            get
            {
                return ChatsBox;
            }
        }
        /// <summary>
        /// When true, Item_Show refuses to switch while the active ladder or function block view
        /// reports IsAIActiving, unless the requested object is the one that view holds. Defaults
        /// to true.
        /// </summary>
        bool ai_activitychecking = true;
        public bool AI_ActivityChecking
        {
            get { return ai_activitychecking; }
            set { ai_activitychecking = value; }
        }
        /// <summary>
        /// Floating windows are closed from a snapshot of floatings, so the loop does not depend on
        /// the dictionary staying unchanged while windows close. items.Clear then raises Reset,
        /// which clears the headers and the history, and the selection is cleared last.
        /// </summary>
        public void Item_Clear()
        {
            // 关闭所有的浮动窗。
            foreach (var _floating in floatings.Values.ToArray())
            {
                Floating_Close(_floating.Core);
            }
            // 清除数据。
            items.Clear();
            SelectedItem = null;
        }
        /// <summary>
        /// Wraps the object with Item_Boxing, ignores objects that are not open, closes any
        /// floating window for it, then removes it. The Remove notification has already reselected
        /// the newest remaining history entry, or the first item, so the check below applies only
        /// if the removed item is somehow still selected.
        /// </summary>
        public void Item_Remove(object item)
        {
            item = Item_Boxing(item);
            // 触发关闭事件。
            if (!items.Contains(item))
                return;
            Floating_Close(item);
            items.Remove(item);
            if (SelectedItem == item)
                SelectedItem = items.FirstOrDefault();
        }
        /// <summary>
        /// Tests a snapshot of items, so that removals do not disturb the iteration. A null
        /// predicate does nothing.
        /// </summary>
        public void Item_Remove(Func<object, bool> assert)
        {
            if (assert == null)
                return;
            foreach (var _item in items.ToArray())
            {
                if (assert(_item))
                    Item_Remove(_item);
            }
        }
        /// <summary>
        /// Checks run in this order: the AI activity guard, then the compare-preparation bypass,
        /// then the password rules. A main ladder whose folder password has not been accepted
        /// always goes through the password callback, even when it is already open. Any other
        /// object already in items is simply selected and moved to the end of the history. A new
        /// object goes through the callback, which ends in Item_Show_IgnorePassword.
        /// </summary>
        public void Item_Show(object item)
        {
            if (AI_ActivityChecking)
            {
                // The comparison with true turns a null ActivedItem into false.
                var _ai_lad = App.LV.ActivedItem?.IsAIActiving() == true;
                var _ai_fbk = App.FV.ActivedItem?.IsAIActiving() == true;
                if (_ai_lad || _ai_fbk)
                {
                    // The only object allowed through while a view is busy is the ladder or
                    // function block that the busy view holds, and in that case the method returns
                    // without changing the selection.
                    if (item is ILad)
                    {
                        if (_ai_lad && item == App.LV.ActivedItem.Lad)
                        {
                            return;
                        }
                    }
                    else if (item is IFuncBlock)
                    {
                        if (_ai_fbk && item == App.FV.ActivedItem.Fbk)
                        {
                            return;
                        }
                    }
                    // Any other object requested while a view is busy shows the LLM_Busy message
                    // and is not opened.
                    App.MW.ShowUnder(Draverio.Common.Properties.Resources.LLM_Busy);
                    return;
                }
            }
            // 如果正在比较，那么就不检查密码。
            if (App.MC.IsComparePrepare)
            {
                Item_Show_IgnorePassword(item);
                return;
            }
            // 如果是主程序的情况下。
            if (item is ILad)
            {
                ILad _lad = (ILad)item;
                if (_lad.IsMain && !_lad.Parent.IsMainProgramFolderPasswordAccepted)
                {
                    App.MW.CheckPassword(item, delegate ()
                    {
                        Item_Show_IgnorePassword(item);
                    });
                }
                // 如果内存中不存在，那么视为要检查密码，执行密码检查之前的动作。
                else if (!items.Any(x => x == item))
                {
                    App.MW.CheckPassword(item, delegate ()
                    {
                        Item_Show_IgnorePassword(item);
                    });
                }
                // 如果内存中存在，那么就切换当前对象。
                else
                {
                    Item_SelectedAndRecordHistory(item);
                }
            }
            else
            {
                // 如果内存中不存在，那么视为要检查密码，执行密码检查之前的动作。
                if (!items.Any(x => x == item))
                {
                    App.MW.CheckPassword(item, delegate ()
                    {
                        Item_Show_IgnorePassword(item);
                    });
                }
                // 如果内存中存在，那么就切换当前对象。
                else
                {
                    Item_SelectedAndRecordHistory(item);
                }
            }
        }
        /// <summary>
        /// Returns true when the object has a header or a floating window. An object that is in
        /// items but still waits for a header returns false.
        /// </summary>
        public bool Item_IsShowing(object item)
        {
            if (dict.ContainsKey(item) && dict[item] != null)
            {
                return true;
            }
            if (floatings.ContainsKey(item) && floatings[item] != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 请注意：使用该方法添加，可能会弹出密码框，而非直接添加。
        /// </summary>
        /// <param name="item"></param>
        public void Item_Add(object item)
        {
            // 如果正在比较，那么就不检查密码。
            if (App.MC.IsComparePrepare)
            {
                Item_Add_IgnorePassword(item);
                return;
            }
            // 检查密码完成之后，才添加。
            App.MW.CheckPassword(item, delegate ()
            {
                // The add happens only when App.MW.CheckPassword invokes this delegate.
                Item_Add_IgnorePassword(item);
            });
        }
        /// <summary>
        /// Unlike Item_Add, this has no compare-preparation bypass. The index is passed on to
        /// Item_Insert_IgnorePassword.
        /// </summary>
        public void Item_Insert(int index, object item)
        {
            App.MW.CheckPassword(item, delegate ()
            {
                Item_Insert_IgnorePassword(index, item);
            });
        }
        /// <summary>
        /// Each call wraps an extension object in a new ExtensionObjectHandle. That wrapper is what
        /// lives in items, history and headers, and it is what OnSelectedItemChanged unwraps. All
        /// other objects pass through unchanged.
        /// </summary>
        protected object Item_Boxing(object item)
        {
            if (item is IExtensionObject)
                return new ExtensionObjectHandle((IExtensionObject)item);
            return item;
        }
        /// <summary>
        /// 显示程序，不检查密码。
        /// </summary>
        /// <param name="item"></param>
        public void Item_Show_IgnorePassword(object item)
        {
            // Outside the automatic open in OnProjectPropertyChanged, showing a main ladder
            // records on App.MC.Pro that the main program folder password is accepted, and
            // App.LV.ForEach calls UpdateUnvisCover on each element.
            if (item is ILad)
            {
                if (!_not_asserted_main)
                {
                    var _lad = (ILad)item;
                    if (_lad.IsMain)
                    {
                        App.MC.Pro.IsMainProgramFolderPasswordAccepted = true;
                        App.LV.ForEach(_lv => _lv.UpdateUnvisCover());
                    }
                }
            }
            // Boxing comes after the ladder check because that check needs the raw object.
            item = Item_Boxing(item);
            // 检查是否已经浮出窗外。
            if (floatings.ContainsKey(item))
                Floating_Show(item);
            // 否则就放在主窗口界面。
            else
            {
                // The Add notification already creates the header and selects a newly added item,
                // so Header_Create does nothing for it and the last call moves it to the end of
                // the history. For an item that was already open but had no header because the
                // strip was full, Header_Create is what brings the header back.
                Item_Add_IgnorePassword(item);
                // 添加一个标题。
                Header_Create(item);
                // 切换当前对象。
                Item_SelectedAndRecordHistory(item);
            }
        }
        /// <summary>
        /// 添加程序，不检查密码。
        /// </summary>
        /// <param name="item"></param>
        public void Item_Add_IgnorePassword(object item)
        {
            // Duplicates are ignored. The Add notification already selects the new item, so the
            // check below normally finds SelectedItem set.
            item = Item_Boxing(item);
            // 如果内存中存在，那么就不重新添加。
            if (items.Contains(item))
                return;
            items.Add(item);
            if (SelectedItem == null)
                Item_SelectedAndRecordHistory(item);
        }
        /// <summary>
        /// Duplicates are ignored. The new item is placed at the head of items, ahead of all the
        /// others, and the Add notification selects it.
        /// </summary>
        public void Item_Insert_IgnorePassword(int index, object item)
        {
            item = Item_Boxing(item);
            // 如果内存中存在，那么就不重新添加。
            if (items.Contains(item))
                return;
            items.Insert(0, item);
            if (SelectedItem == null)
                Item_SelectedAndRecordHistory(item);
        }
        /// <summary>
        /// Any earlier history entry for the item is removed before appending, so the newest
        /// selection is always last; setting SelectedItem then switches the view. The LadView
        /// getter creates the ladder view if needed, so the null check always passes and
        /// App.LV.ActivedItem is always set to the ladder view.
        /// </summary>
        public void Item_SelectedAndRecordHistory(object item)
        {
            item = Item_Boxing(item);
            historystack.Remove(item);
            historystack.Add(item);
            SelectedItem = item;
            // 切换当前梯形程序。
            if (LadView != null)
                App.LV.ActivedItem = LadView;
        }
        #region Help
        /// <summary>
        /// 尝试获取第一个帮助页，如果获取不到返回空。
        /// </summary>
        /// <returns></returns>
        public IHelpPage Help_First()
        {
            // Returns the first help page in items order, or null when no help page is open.
            return (IHelpPage)items.FirstOrDefault(item => item is IHelpPage);
        }
        /// <summary>
        /// 打开超链接。
        /// </summary>
        /// <param name="url">超链接。</param>
        public void Help_Enter(string url)
        {
            // Acts only when the selection is of the concrete HelpPage type, not any IHelpPage.
            // The other Help_* methods apply the same test.
            if (!(SelectedItem is HelpPage))
                return;
            HelpPage _help = (HelpPage)SelectedItem;
            if (_help.Current == null)
                return;
            // A link that does not exist as given is tried again relative to the directory of the
            // current page. If that fails too, an error is shown and nothing changes.
            string _basename = Path.GetDirectoryName(_help.Current.Filename);
            if (!File.Exists(url))
            {
                url = Path.Combine(_basename, url);
            }
            if (!File.Exists(url))
            {
                App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_CannotFonudFile_0File, url), Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Error);
                return;
            }
            // 跳页删除跳过的记录。
            HelpTreeItem _next = new HelpTreeItem(null) { Filename = url };
            // Forward entries after the current index are dropped before the new entry is
            // appended. For example, with entries [a, b, c] at index 0, entering d leaves [a, d]
            // at index 1.
            if (_help.Index + 1 < _help.Items.Count())
            {
                _help.Items.RemoveRange(_help.Index + 1, _help.Items.Count() - _help.Index - 1);
            }
            _help.Items.Add(_next);
            _help.Index++;
            UI_Help_MakeSureNotNull();
            ui_help.OpenUrl(_help.Current?.Filename);
        }
        /// <summary>
        /// 帮助，后退。
        /// </summary>
        public void Help_Back()
        {
            if (!(SelectedItem is HelpPage))
                return;
            HelpPage _help = (HelpPage)SelectedItem;
            // Going back from index 0 does nothing. Help_Next likewise does nothing at the last
            // entry.
            if (_help.Index <= 0)
                return;
            _help.Index--;
            UI_Help_MakeSureNotNull();
            ui_help.OpenUrl(_help.Current?.Filename);
        }
        /// <summary>
        /// 帮助，前进。
        /// </summary>
        public void Help_Next()
        {
            if (!(SelectedItem is HelpPage))
                return;
            HelpPage _help = (HelpPage)SelectedItem;
            // With three entries, index 2 is the last one, because 2 + 1 >= 3; index 1 can still
            // move forward.
            if (_help.Index + 1 >= _help.Items.Count())
                return;
            _help.Index++;
            UI_Help_MakeSureNotNull();
            ui_help.OpenUrl(_help.Current?.Filename);
        }
        /// <summary>
        /// 帮助，当前可否后退。
        /// </summary>
        /// <returns></returns>
        public bool Help_CanBack()
        {
            if (!(SelectedItem is HelpPage))
                return false;
            if (((HelpPage)SelectedItem).Index <= 0)
                return false;
            return true;
        }
        /// <summary>
        /// 帮助，当前可否前进。
        /// </summary>
        /// <returns></returns>
        public bool Help_CanNext()
        {
            if (!(SelectedItem is HelpPage))
                return false;
            HelpPage _help = (HelpPage)SelectedItem;
            if (_help.Index + 1 >= _help.Items.Count())
                return false;
            return true;
        }
        /// <summary>
        /// 帮助，首页。
        /// </summary>
        public void Help_Home()
        {
            if (!(SelectedItem is HelpPage))
                return;
            HelpPage _help = (HelpPage)SelectedItem;
            // Jumps to the first entry but keeps the forward entries, so Help_Next can still move
            // on from there.
            _help.Index = 0;
            UI_Help_MakeSureNotNull();
            ui_help.OpenUrl(_help.Current?.Filename);
        }
        /// <summary>
        /// 帮助，查找关键字。
        /// </summary>
        public void Help_FindStart(string url, string findtext)
        {
            // Opens or reuses a help page through Item_Show, so the AI and password checks apply.
            // Help_Enter then proceeds only if that page ended up selected, while FindStart runs
            // on the help view in every case.
            IHelpPage _item = Help_First();
            if (_item == null)
                _item = App.MW.GetHelpHomePage();
            Item_Show(_item);
            Help_Enter(url);
            UI_Help_MakeSureNotNull();
            ui_help.FindStart(findtext);
        }
        #endregion
        #region Preview
        /// <summary>
        /// 尝试获取第一个预览页，如果获取不到返回空。
        /// </summary>
        /// <returns></returns>
        public IPrinterPreviewTabItem Preview_First()
        {
            // Returns the first preview item in items order, or null when none is open.
            return (IPrinterPreviewTabItem)items.FirstOrDefault(item => item is IPrinterPreviewTabItem);
        }
        /// <summary>
        /// 预览，打印。
        /// </summary>
        public void Preview_Print()
        {
            // Prints through the shared preview view, creating it first if it does not exist yet.
            UI_Preview_MakeSureNotNull();
            ui_preview.UI_Viewer.Print();
        }
        #endregion
        #endregion
        #region Floating
        /// <summary>
        /// Returns a new view for the object's kind, which differs from the shared row-2 views. No
        /// content is set here except for help pages, which get their URL and provider directly.
        /// For any kind not listed, such as ST, SDO Modbus, chats or extension handles, it throws,
        /// and Floating_Set catches that and shows the message.
        /// </summary>
        protected FrameworkElement Floating_CreateView(object obj)
        {
            // Uses the same order of precedence as OnSelectedItemChanged: the Pou view, then the
            // GXW3 ladder view, then the ladder view.
            if (obj is ILad)
            {
                //协议栈？
                if (((ILad)obj).Pou != null)
                    return new PouView();
                // 能量对象被指定。
                if (App.MC.GXW3Pro != null)
                    return new GXW3LadView();
                return new LadView();
            }
            else if (obj is IFuncBlock)
            {
                return new FuncBlockEditor();
            }
            else if (obj is ISTB)
            {
                return new STBIndepView();
            }
            else if (obj is IModbusSystem)
            {
                return new ModbusView();
            }
            else if (obj is IHelpPage)
            {
                // IsFloating is set only on the help view, and Current must not be null because
                // its Filename is read here.
                return new HelpView()
                {
                    IsFloating = true,
                    Url = (obj as IHelpPage).Current.Filename,
                    Provider = MarkDownProvider,
                };
            }
            else if (obj is IValPathSystem)
            {
                return new ValPathWindow();
            }
            else if (obj is IPrinterPreviewTabItem)
            {
                return new PrinterPreview();
            }
            else if (obj is ICsLibraryManager)
            {
                return new CsLibraryManagerView();
            }
            else if (obj is ICAD)
            {
                return new CADEditor();
            }
            else if (obj is IGFile)
            {
                return new GCodeTextEditor();
            }
            else if (obj is IUDVScreen)
            {
                return new UDVEditor();
            }
            else if (obj is IUDVExecutionCore)
            {
                return new UDVExecutor();
            }
            else if (obj is ILadderAxis)
            {
                return new MCAxisView();
            }
            else if (obj is ICNCConfig)
            {
                return new CNCConfigView();
            }
            else if (obj is IMCSystemConfigHandle)
            {
                return new MCSystemConfigView();
            }
            else if (obj is IHardwareConfig)
            {
                return new MCHardwareConfigView();
            }
            else if (obj is IEtherCatSlave)
            {
                return new EtherCatSlaveView();
            }
            // The message names the object's runtime type.
            throw new Exception(String.Format("对象{0}不支持建立浮动窗。", obj.GetType()));
        }
        /// <summary>
        /// Creates a resizable window owned by the window that contains this control, placed at
        /// this control's top-left corner. For example, a tab 200 px to the right of a window whose
        /// Left is 100 gives the new window a Left of 300.
        /// </summary>
        protected Window Floating_CreateWindow()
        {
            Window _window_parent = Window.GetWindow(this), _window = new Window();
            // TranslatePoint gives this control's offset inside its parent window, which is then
            // added to the window's Left and Top.
            Point _offset = TranslatePoint(new Point(), _window_parent);
            _window.Left = _window_parent.Left + _offset.X;
            _window.Top = _window_parent.Top + _offset.Y;
            _window.ResizeMode = ResizeMode.CanResize;
            _window.Owner = _window_parent;
            _window.WindowStartupLocation = WindowStartupLocation.Manual;
            return _window;
        }
        /// <summary>
        /// Does nothing for an object that is already floating. Other objects get a MainTabFloating
        /// with a new view and window, lose their header and history entry, and stay in items. Help
        /// pages instead open a plain window near the mouse and start a drag, without being tracked
        /// in floatings. After the non-help path, ItemShowing is raised with the object as the
        /// sender and Item_Show runs for it.
        /// </summary>
        public void Floating_Set(object obj)
        {
            MainTabFloating _floating = null;
            if (floatings.TryGetValue(obj, out _floating))
            {
                return;
            }
            try
            {
                // Help pages return early from inside the try block, so neither ItemShowing nor
                // Item_Show runs for them.
                if (!(obj is IHelpPage))
                {
                    _floating = new MainTabFloating(this, obj, Floating_CreateView(obj), Floating_CreateWindow());
                    if (dict.ContainsKey(obj))
                        Header_Remove(obj);
                    floatings.Add(obj, _floating);
                    historystack.Remove(obj);
                }
                else
                {
                    // Left is half of the mouse X and Top is the mouse Y, both as returned by
                    // Mouse.GetPosition(null). For example, a position of (800, 300) gives Left
                    // 400 and Top 300.
                    var _position = Mouse.GetPosition(null);
                    var _window = new Window()
                    {
                        Content = Floating_CreateView(obj),
                        Title = obj.ToString(),
                        Left = _position.X / 2,
                        Top = _position.Y,
                    };
                    _window.Show();
                    // DragMove throws unless the left mouse button is pressed, and the catch below
                    // shows that as a message.
                    _window.DragMove();
                    historystack.Remove(obj);
                    return;
                }
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Draverio.Common.MessageBoxs.Enum_MessageBoxIcon.Error);
            }
            // 触发程序显示。
            ItemShowing?.Invoke(obj, new RoutedEventArgs());
            Item_Show(obj);
        }
        /// <summary>
        /// Floating_Show, Floating_Hide and Floating_Close do nothing for an object that has no
        /// floating window.
        /// </summary>
        protected void Floating_Show(object obj)
        {
            MainTabFloating _floating = null;
            if (!floatings.TryGetValue(obj, out _floating))
                return;
            _floating.Show();
        }
        public void Floating_Hide(object obj)
        {
            MainTabFloating _floating = null;
            if (!floatings.TryGetValue(obj, out _floating))
                return;
            _floating.Hide();
        }
        public void Floating_Close(object obj)
        {
            MainTabFloating _floating = null;
            if (!floatings.TryGetValue(obj, out _floating))
                return;
            _floating.Close();
        }
        /// <summary>
        /// Works from a snapshot of the values, for the same reason as Item_Clear.
        /// </summary>
        public void Floating_CloseAll()
        {
            foreach (var _floating in floatings.Values.ToArray())
            {
                Floating_Close(_floating.Core);
            }
        }
        /// <summary>
        /// Moves the floating window so that its Left and Top equal MouseLocation, shows it and
        /// starts a window drag. Objects without a floating window are ignored.
        /// </summary>
        public void Drag_FloatingShow(object obj, Point MouseLocation)
        {
            MainTabFloating _floating = null;
            if (!floatings.TryGetValue(obj, out _floating))
                return;
            _floating.Window.Left = MouseLocation.X;
            _floating.Window.Top = MouseLocation.Y;
            _floating.Window.Show();
            _floating.Window.DragMove();
        }
        /// <summary>
        /// Drops the entry from floatings, disposes the floating window and raises ItemHiding with
        /// the object as the sender. The object itself stays in items.
        /// </summary>
        internal void Floating_Remove(MainTabFloating floating)
        {
            if (floating == null || floating.Core == null)
                return;
            object _obj = floating.Core;
            if (floatings.ContainsKey(_obj))
                floatings.Remove(_obj);
            floating.Dispose();
            // 触发程序隐藏。
            ItemHiding?.Invoke(_obj, new RoutedEventArgs());
        }
        #endregion
        #region Drop
        /// <summary>
        /// Shows the drop canvas and makes sure at least one drop area exists. The first area is
        /// placed at (0, 0) with size DropArea_Width by DropArea_Height, and any further areas are
        /// collapsed. The highlighted index is reset to -1.
        /// </summary>
        public void Drop_Begin()
        {
            int _index = 0;
            CV_Drops.Visibility = Visibility.Visible;
            dropindex = -1;
            MainTabDropArea _mtda = null;
            // Because _index is 0 here, this loop creates an area only on the first drag; later
            // drags reuse dropareas[0].
            while (dropareas.Count <= _index)
            {
                _mtda = new MainTabDropArea();
                dropareas.Add(_mtda);
                CV_Drops.Children.Add(_mtda);
            }
            _mtda = dropareas[_index++];
            _mtda.Area = new Rect(0, 0, DropArea_Width, DropArea_Height);
            _mtda.Visibility = Visibility.Visible;
            while (_index < dropareas.Count)
            {
                _mtda = dropareas[_index++];
                _mtda.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Finds the first drop area containing the pointer and moves the highlight to it. For
        /// example, with the control at screen position (500, 200) and the pointer at (560, 215),
        /// the local point is (60, 15), which lies inside the 120 by 32 area, so index 0 gets
        /// IsDropDown.
        /// </summary>
        public void Drop_Update(Point wp, object item)
        {
            int _index = -1;
            // Subtracting the control's screen origin turns the screen point into this control's
            // coordinates, which are the coordinates the drop areas use.
            wp -= (Vector)PointToScreen(new Point());
            for (int i = 0; i < dropareas.Count; i++)
            {
                if (dropareas[i].Area.Contains(wp))
                {
                    _index = i;
                    break;
                }
            }
            // The highlight is toggled only when the index changes, so moving within one area does
            // nothing.
            if (_index != dropindex)
            {
                if (dropindex >= 0 && dropindex < dropareas.Count)
                    dropareas[dropindex].IsDropDown = false;
                dropindex = _index;
                if (dropindex >= 0 && dropindex < dropareas.Count)
                    dropareas[dropindex].IsDropDown = true;
            }
        }
        /// <summary>
        /// When the drop lands on an area, the floating window is closed and the item is shown
        /// again in the tab after a 200 ms pause. The canvas is hidden and the highlight cleared at
        /// once, without waiting for that pause.
        /// </summary>
        public void Drop_End(Point wp, object item)
        {
            if (dropindex >= 0 && dropindex < dropareas.Count)
            {
                // The pause runs on a worker thread, and Dispatcher.Invoke brings the close and
                // show back to this control's thread.
                Task.Factory.StartNew(delegate ()
                {
                    System.Threading.Thread.Sleep(200);
                    Dispatcher.Invoke(delegate ()
                    {
                        Floating_Close(item);
                        Item_Show(item);
                    });
                });
            }
            // The highlight state is reset whether or not the drop landed on an area.
            CV_Drops.Visibility = Visibility.Collapsed;
            if (dropindex >= 0 && dropindex < dropareas.Count)
                dropareas[dropindex].IsDropDown = false;
            dropindex = -1;
        }
        #endregion
        /// <summary>
        /// Keeps headers, history and selection in step with items. Reset clears the headers and
        /// the history. Remove drops headers, raises ItemHiding, removes the items from the history
        /// and reselects. Add creates headers, appends to the history and selects the last added
        /// item. Move and Replace change nothing.
        /// </summary>
        private void OnItemCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    {
                        // The selection is not touched on Reset; Item_Clear clears it right after
                        // calling items.Clear.
                        Header_Clear();
                        historystack.Clear();
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        if (e.OldItems != null)
                        {
                            foreach (object _item in e.OldItems)
                            {
                                Header_Remove(_item);
                                // 触发程序隐藏。
                                ItemHiding?.Invoke(_item, new RoutedEventArgs());
                            }
                            // For example, with history [A, B, C] and C removed, the history
                            // becomes [A, B] and B is selected. With an empty history, the first
                            // remaining item is selected, or null when none remain.
                            historystack = new List<object>(from x in historystack where !(e.OldItems.Contains(x)) select x);
                            SelectedItem = historystack.LastOrDefault() ?? Items.FirstOrDefault();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Add:
                    {
                        if (e.NewItems != null)
                        {
                            foreach (object _item in e.NewItems)
                            {
                                Header_Create(_item);
                            }
                            if (e.NewItems.Count > 0)
                            {
                                foreach (var item in e.NewItems)
                                {
                                    historystack.Add(item);
                                }
                                // Setting SelectedItem here is what shows the view on every add
                                // path, including adds made directly through Items.
                                SelectedItem = e.NewItems[e.NewItems.Count - 1];
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// ItemClosing subscribers, which receive the item as the sender, can set Handled to keep
        /// the tab open. Otherwise the item is removed, which also closes its floating window and
        /// its header.
        /// </summary>
        private void OnItemClosing(object sender, RoutedEventArgs e)
        {
            if (!(sender is MainTabHeader))
                return;
            MainTabHeader _header = (MainTabHeader)sender;
            if (_header.DataContext == null)
                return;
            // The same event arguments object is passed on, so a Handled flag set by a subscriber
            // is visible on the next line.
            ItemClosing?.Invoke(_header.DataContext, e);
            if (e.Handled)
                return;
            Item_Remove(_header.DataContext);
        }
        #region ProjectEvent
        private void OnProjectPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
        }
        /// <summary>
        /// A property named Main opens the main program. Dispatcher.Invoke runs the block on this
        /// control's thread whichever thread raised the event. _not_asserted_main is raised around
        /// the call so that Item_Show_IgnorePassword does not record the folder password as
        /// accepted.
        /// </summary>
        private void OnProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // 项目完成加载以后，就加载主程序。
            if (e.PropertyName.Equals("Main"))
            {
                this.Dispatcher.Invoke(delegate ()
                {
                    if (Project.Main != null)
                    {
                        _not_asserted_main = true;
                        Item_Show(Project.Main);
                        _not_asserted_main = false;
                    }
                });
            }
        }
        /// <summary>
        /// True only around the automatic open in OnProjectPropertyChanged.
        /// </summary>
        bool _not_asserted_main = false;
        /// <summary>
        /// On Reset, every open ladder tab is closed; on Remove, each removed ladder that is open
        /// is closed. Adds are ignored, so new ladders wait for Item_Show. The ToArray snapshot
        /// lets Item_Remove change items during the loop.
        /// </summary>
        private void OnLadChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var _item in items.Where(item => item is ILad).ToArray())
                {
                    ILad _lad = (ILad)_item;
                    if (items.Contains(_lad))
                        Item_Remove(_lad);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (ILad _lad_remove in e.OldItems)
                {
                    if (items.Contains(_lad_remove))
                        Item_Remove(_lad_remove);
                }
            }
        }
        /// <summary>
        /// Same pattern for function blocks: Reset closes every open function block tab and Remove
        /// closes the removed ones.
        /// </summary>
        private void OnFbkChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var _item in items.Where(item => item is IFuncBlock).ToArray())
                {
                    IFuncBlock _fbk = (IFuncBlock)_item;
                    if (items.Contains(_fbk))
                        Item_Remove(_fbk);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (IFuncBlock _fbk_remove in e.OldItems)
                {
                    if (items.Contains(_fbk_remove))
                        Item_Remove(_fbk_remove);
                }
            }
        }
        /// <summary>
        /// Same pattern for ST objects.
        /// </summary>
        private void OnStChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var _item in items.Where(item => item is ISt).ToArray())
                {
                    ISt _st = (ISt)_item;
                    if (items.Contains(_st))
                        Item_Remove(_st);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (ISt _st_remove in e.OldItems)
                {
                    if (items.Contains(_st_remove))
                        Item_Remove(_st_remove);
                }
            }
        }
        /// <summary>
        /// Screens follow the same Reset and Remove pattern and also react to Add.
        /// </summary>
        private void OnUDVScreensChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var _item in items.Where(item => item is IUDVScreen).ToArray())
                {
                    IUDVScreen _screen = (IUDVScreen)_item;
                    if (items.Contains(_screen))
                        Item_Remove(_screen);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (IUDVScreen _screen in e.OldItems)
                {
                    if (items.Contains(_screen))
                        Item_Remove(_screen);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // A new screen flagged IsStartPoint that is not open yet is shown at once through
                // Item_Show.
                foreach (IUDVScreen _screen in e.NewItems)
                {
                    if (_screen.IsStartPoint && !items.Contains(_screen))
                        Item_Show(_screen);
                }
            }
        }
        /// <summary>
        /// UDV windows react only to Reset and Remove, closing their open tabs.
        /// </summary>
        private void OnUDVWindowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var _item in items.Where(item => item is IUDVWindow).ToArray())
                {
                    IUDVWindow _screen = (IUDVWindow)_item;
                    if (items.Contains(_screen))
                        Item_Remove(_screen);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (IUDVWindow _screen in e.OldItems)
                {
                    if (items.Contains(_screen))
                        Item_Remove(_screen);
                }
            }
        }
        /// <summary>
        /// When a ladder's ProgType changes, ToolBar_Ladder is called through the dispatcher, and
        /// it picks the tree from the type of the selected ladder.
        /// </summary>
        private void OnLadPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ILad.ProgType)))
            {
                this.Dispatcher.Invoke(ToolBar_Ladder);
            }
        }
        #endregion

        #region ExtensionEvent
        /// <summary>
        /// Follows changes to the extension's MainTabObject. Setting ExtensionMainObject moves its
        /// tab through OnExtensionMainObjectChanged.
        /// </summary>
        private void OnExtensionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(IExtension.MainTabObject)))
            {
                ExtensionMainObject = Extension?.MainTabObject;
            }
        }
        #endregion
        /// <summary>
        /// Refreshes the displayed language in the ladder and Modbus views if they exist, in the
        /// start view and in the toolbar, then refreshes each header. The header IDs are renumbered
        /// on the way.
        /// </summary>
        public void IvLang()
        {
            if (ui_lad != null)
                ui_lad.IvLang();
            if (ui_mbs != null)
                ui_mbs.IvLang();
            UI_Start.IvLang();
            UI_ToolBar.Lvlang();
            for (int i = 0; i < SP_Header.Children.Count; i++)
            {
                UIElement _ui = SP_Header.Children[i];
                if (_ui is MainTabHeader)
                {
                    MainTabHeader _mth = (MainTabHeader)_ui;
                    object _ctag = _mth.DataContext;
                    // Setting DataContext to null and back makes the header's bindings read their
                    // text again in the new language.
                    _mth.DataContext = null;
                    _mth.DataContext = _ctag;
                    _mth.ID = i;
                }
            }
        }
        #endregion
    }
}
