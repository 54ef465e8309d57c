/*
 * Shows one SFC chart from an ISfc in a dockable WPF panel and edits it through mouse, keyboard
 * and routed commands. Assigning Sfc attaches the chart to this view, builds a new SfcScanner and
 * SfcViewContext, and restores the last scroll position, while the outgoing chart is detached with
 * its viewport saved. Mouse input runs a small state machine in MouseStatus and MouseData (Free,
 * Selecting, DrawingLine); each handler first refreshes the cached hit-test fields through
 * IvMouseBase. While the control is visible, a 10 ms dispatcher timer animates the input selector
 * and argument box, positions them beside the selected cell and draws the line preview. When
 * comments are visible, each chart row takes two rows of the inner grid UI_In, so row numbers are
 * doubled going in and halved coming out.
 */
using Microsoft.Win32;

using Draverio.Dock;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using Draverio.Common.Programs.SFCs;
using Draverio.Common.UI;
using Draverio.Common.UI.ToolBars;
using Draverio.Common.UI.VirStacks;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Converters;
using Draverio.Common.Programs.SFCs.ImageBooster;
using static Draverio.Common.App;

using Draverio.Core.Programs.SFCs;

using Draverio.View.Programs.SFCs.ImageBooster;
using WS = System.Windows.WPFExtends;
using Draverio.Common;
using Draverio.View.Programs.SFCs.Drawings;
using Draverio.View.Programs.SFCs.Inputs;
using Draverio.View.Programs.SFCs.Args;

namespace Draverio.View.Programs.SFCs
{
    /// <summary>
    /// SfcView.xaml の相互作用ロジック
    /// </summary>
    public partial class SfcView : UserControl, ISfcView, IMDockContent, INotifyPropertyChanged, IMonitorViewport
    {
#region SfcView
#region Properties
        // Static Resources
        /// <summary>ドッキング時のアイコン画像を取得します。</summary>
        public static ImageSource DockIcon;

        // Dependency Properties
        /// <summary>SFCを取得または設定します。</summary>
        public static readonly DependencyProperty SfcProperty;
        /// <summary>SFCスキャナを取得または設定します。</summary>
        public static readonly DependencyProperty SfcScannerProperty;
        /// <summary>SFCビューのコンテキストを取得または設定します。</summary>
        /// <remarks>SFCビューのコンテキストとはSFCの検査を行うものであり、エラーの取得などが可能です。</remarks>
        public static readonly DependencyProperty SfcViewContextProperty;

        /// <summary>マウスの状態を取得します。</summary>
        public static readonly DependencyProperty MouseStatusProperty;
        /// <summary>マウスのデータを取得します。</summary>
        public static readonly DependencyProperty MouseDataProperty;
        /// <summary>キーボードの状態を取得します。</summary>
        public static readonly DependencyProperty KeyStatusProperty;
        /// <summary>キーボードのデータを取得します。</summary>
        public static readonly DependencyProperty KeyDataProperty;

        /// <summary>入力選択子が開いているかどうかを取得または設定します。</summary>
        public static readonly DependencyProperty IsSelectorOpenedProperty;
        /// <summary>引数入力ボックスが開いているかどうかを取得または設定します。</summary>
        public static readonly DependencyProperty IsArgBoxOpenedProperty;

        // Fields

        private DispatcherTimer timer;

        /// <summary>
        /// Cache of framework images, keyed by the resolved enum. ImageBooster fills it lazily and
        /// InvalidateUnitSize resets the entries without removing them.
        /// </summary>
        private Dictionary<Enum_SfcViewFrameworkImage, Draverio.View.Programs.SFCs.ImageBooster.SfcViewFrameworkImage> booster;

        
        /// <summary>
        /// Last hit-test result from UI_In. IvMouseBase refreshes it on mouse enter, move, down and
        /// up, and IvMouseLeave clears it. It is also stored as MouseData when a gesture ends.
        /// </summary>
        private MVirStackHitTestReport hit;
        /// <summary>
        /// The data of hit when that data is an ISfcScanItem, otherwise null. The selection,
        /// line-drawing and popup logic read the grid cell from here.
        /// </summary>
        private ISfcScanItem hititem;

        // Menu
        private ContextMenu editmenu;
        
        /// <summary>
        /// Registers every dependency property. Each one has a static change callback that forwards
        /// to a protected virtual OnXChanged method on the instance, so derived classes can hook
        /// the changes.
        /// </summary>
        static SfcView()
        {
            // DockIcon
            DockIcon = new BitmapImage(new Uri(string.Format("pack://application:,,,/Draverio.View;component/Images/Icon/Sfc.png")));

            // DependencyProperty
            SfcProperty = DependencyProperty.Register("Sfc", typeof(ISfc), typeof(SfcView), new PropertyMetadata(null, OnPropertyChanged_Sfc));
            SfcScannerProperty = DependencyProperty.Register("SfcScanner", typeof(SfcScanner), typeof(SfcView), new PropertyMetadata(null, OnPropertyChanged_SfcScanner));
            SfcViewContextProperty = DependencyProperty.Register("SfcViewContext", typeof(ISfcViewContext), typeof(SfcView), new PropertyMetadata(null, OnPropertyChanged_SfcViewContext));

            // Both status properties start at Free, so IsMouseFree is true before any input
            // arrives.
            MouseStatusProperty = DependencyProperty.Register("MouseStatus", typeof(Enum_SfcViewMouseStatus), typeof(SfcView), new PropertyMetadata(Enum_SfcViewMouseStatus.Free, OnPropertyChanged_MouseStatus));
            MouseDataProperty = DependencyProperty.Register("MouseData", typeof(object), typeof(SfcView), new PropertyMetadata(null, OnPropertyChanged_MouseData));
            KeyStatusProperty = DependencyProperty.Register("KeyStatus", typeof(Enum_SfcViewKeyStatus), typeof(SfcView), new PropertyMetadata(Enum_SfcViewKeyStatus.Free, OnPropertyChanged_KeyStatus));
            KeyDataProperty = DependencyProperty.Register("KeyData", typeof(object), typeof(SfcView), new PropertyMetadata(null, OnPropertyChanged_KeyData));

            // Both popup flags start closed. Their change handlers give keyboard focus back to the
            // view when a popup closes.
            IsSelectorOpenedProperty = DependencyProperty.Register("IsSelectorOpened", typeof(bool), typeof(SfcView), new PropertyMetadata(false, OnPropertyChanged_IsSelectorOpened));
            IsArgBoxOpenedProperty = DependencyProperty.Register("IsArgBoxOpened", typeof(bool), typeof(SfcView), new PropertyMetadata(false, OnPropertyChanged_IsArgBoxOpened));

            // A frozen ImageSource can't be changed and can be shared by every SfcView instance,
            // including across threads.
            DockIcon.Freeze();
        }
        
        /// <summary>
        /// The command bindings and the context menu are set up once here. The toolbar is rebuilt
        /// each time the control becomes visible, in OnPropertyChanged.
        /// </summary>
        public SfcView()
        {
            booster = new Dictionary<Enum_SfcViewFrameworkImage, SfcViewFrameworkImage>();
            
            // Loads the XAML-defined children (UI_In, the rulers, UI_Selector, UI_ArgBox and
            // others) that the rest of the class uses directly.
            InitializeComponent();
            
            InitializeCommands();
            InitializeEditMenu();
        }

        /// <summary>SFCを取得または設定します。</summary>
        public ISfc Sfc
        {
            get { return (ISfc)GetValue(SfcProperty); }
            set { SetValue(SfcProperty, value); }
        }
        /// <summary>
        /// Fires for every Sfc change, including a change to null. Other objects are ignored.
        /// </summary>
        private static void OnPropertyChanged_Sfc(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcView)
            {
                ((SfcView)d).OnSfcChanged(e);
            }
        }
        /// <summary>
        /// The old chart is handled first: its viewport is read from UI_In while UI_In still shows
        /// it, and then it is detached. Next the new chart gets this view, a fresh scanner and its
        /// stored position, the cover is shown or hidden, and the context is replaced. Replacing
        /// the context disposes the previous one in OnSfcViewContextChanged.
        /// </summary>
        protected virtual void OnSfcChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ISfc)
            {
                ISfc ss = (ISfc)e.OldValue;
                // This must run before UI_In is scrolled for the new chart; otherwise the saved
                // viewport would describe the new chart's position.
                ss.LastViewport = _AnalyzeViewport(ss);
                
                ss.View = null;
            }

            if (e.NewValue is ISfc)
            {
                ((ISfc)e.NewValue).View = this;
            }
            
            if (Sfc != null)
            {
                // The scanner is only replaced when a chart is present; assigning null leaves the
                // previous scanner in the property.
                SfcScanner = new SfcScanner(Sfc);

                // A chart without a stored viewport keeps whatever scroll position UI_In already
                // has.
                if (Sfc.LastViewport != null)
                {
                    int nx = Sfc.LastViewport.X0;
                    int ny = Sfc.LastViewport.Y0;

                    UI_In.X = nx;
                    // LastViewport is in chart rows. With comments visible, a stored Y0 of 5
                    // becomes UI_In row 10.
                    UI_In.Y = Sfc.IsCommentVisible ? ny * 2 : ny;
                    
                    UI_In.VX = 0.0;
                    UI_In.VY = 0.0;
                }
            }

            // The cover element is visible only when no chart is assigned.
            BD_Cover.Visibility = Sfc != null ? Visibility.Collapsed : Visibility.Visible;
            // Each chart gets its own context. Clearing Sfc sets the context to null, which still
            // disposes the old one.
            SfcViewContext = Sfc != null ? new SfcViewContext(Sfc) : null;
        }

        /// <summary>SFCスキャナを取得または設定します。</summary>
        /// <remarks>このプロパティはビューを通してのみ設定されます。</remarks>
        public SfcScanner SfcScanner
        {
            get { return (SfcScanner)GetValue(SfcScannerProperty); }
            // Only this class and derived classes can set it. OnSfcChanged is the place that does.
            protected set { SetValue(SfcScannerProperty, value); }
        }
        /// <summary>
        /// ISfcView callers get a read-only view of the same scanner.
        /// </summary>
        ISfcScanner ISfcView.SfcScanner { get { return SfcScanner; } }
        private static void OnPropertyChanged_SfcScanner(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcView)
            {
                ((SfcView)d).OnSfcScannerChanged(e);
            }
        }
        /// <summary>
        /// Hook with no body; derived classes may override it to react to scanner replacement.
        /// </summary>
        protected virtual void OnSfcScannerChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>SFCビューのコンテキストを取得または設定します。</summary>
        /// <remarks>SFCビューのコンテキストとはSFCの検査を行うものであり、エラーの取得などが可能です。</remarks>
        public ISfcViewContext SfcViewContext
        {
            get { return (ISfcViewContext)GetValue(SfcViewContextProperty); }
            protected set { SetValue(SfcViewContextProperty, value); }
        }
        private static void OnPropertyChanged_SfcViewContext(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcView)
            {
                ((SfcView)d).OnSfcViewContextChanged(e);
            }
        }
        /// <summary>
        /// Disposes the outgoing context whenever it is replaced, so each context is disposed once,
        /// by the view that created it.
        /// </summary>
        protected virtual void OnSfcViewContextChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ISfcViewContext)
            {
                ((ISfcViewContext)e.OldValue).Dispose();
            }
        }

        /// <summary>マウスの状態を取得します。</summary>
        public Enum_SfcViewMouseStatus MouseStatus
        {
            get { return (Enum_SfcViewMouseStatus)GetValue(MouseStatusProperty); }
            protected set { SetValue(MouseStatusProperty, value); }
        }
        private static void OnPropertyChanged_MouseStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcView)
            {
                ((SfcView)d).OnMouseStatusChanged(e);
            }
        }
        /// <summary>
        /// In Insert, Selecting and DrawingLine, UI_In follows the mouse. The old state is left
        /// before the new one is entered, so a switch from Selecting to DrawingLine calls
        /// MouseFollowLeave and then MouseFollowEnter. MouseStatusChanged is raised last.
        /// </summary>
        protected virtual void OnMouseStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is Enum_SfcViewMouseStatus)
            {
                Enum_SfcViewMouseStatus a = (Enum_SfcViewMouseStatus)e.OldValue;
                
                if (a == Enum_SfcViewMouseStatus.Insert || a == Enum_SfcViewMouseStatus.Selecting || a == Enum_SfcViewMouseStatus.DrawingLine)
                {
                    UI_In.MouseFollowLeave();
                }
            }

            if (e.NewValue is Enum_SfcViewMouseStatus)
            {
                Enum_SfcViewMouseStatus a = (Enum_SfcViewMouseStatus)e.NewValue;
                
                if (a == Enum_SfcViewMouseStatus.Insert || a == Enum_SfcViewMouseStatus.Selecting || a == Enum_SfcViewMouseStatus.DrawingLine)
                {
                    UI_In.MouseFollowEnter();
                }
            }

            MouseStatusChanged?.Invoke(this, e);
        }
        public event DependencyPropertyChangedEventHandler MouseStatusChanged;

        /// <summary>
        /// Focused counts as free, like Free. Any other status, such as Selecting or DrawingLine,
        /// makes IsMouseBusy true.
        /// </summary>
        public bool IsMouseFree { get { return MouseStatus == Enum_SfcViewMouseStatus.Free || MouseStatus == Enum_SfcViewMouseStatus.Focused; } }
        public bool IsMouseBusy { get { return !IsMouseFree; } }
        
        /// <summary>マウスのデータです。</summary>
        public object MouseData
        {
            get { return GetValue(MouseDataProperty); }
            protected set { SetValue(MouseDataProperty, value); }
        }
        private static void OnPropertyChanged_MouseData(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcView)
            {
                ((SfcView)d).OnMouseDataChanged(e);
            }
        }
        /// <summary>
        /// The cursor is recomputed when MouseData changes, not when MouseStatus changes. Callers
        /// set MouseStatus first and MouseData second, so UpdateCursor sees the new status.
        /// </summary>
        protected virtual void OnMouseDataChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateCursor();
            
            MouseDataChanged?.Invoke(this, e);
        }
        public event DependencyPropertyChangedEventHandler MouseDataChanged;

        /// <summary>キーボードの状態を取得します。</summary>
        public Enum_SfcViewKeyStatus KeyStatus
        {
            get { return (Enum_SfcViewKeyStatus)GetValue(KeyStatusProperty); }
            protected set { SetValue(KeyStatusProperty, value); }
        }
        private static void OnPropertyChanged_KeyStatus(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcView)
            {
                ((SfcView)d).OnKeyStatusChanged(e);
            }
        }
        /// <summary>
        /// Only relays the change to subscribers of KeyStatusChanged.
        /// </summary>
        protected virtual void OnKeyStatusChanged(DependencyPropertyChangedEventArgs e)
        {
            KeyStatusChanged?.Invoke(this, e);
        }
        public event DependencyPropertyChangedEventHandler KeyStatusChanged;

        /// <summary>キーボードのデータを取得または設定します。</summary>
        public object KeyData
        {
            get { return GetValue(KeyDataProperty); }
            protected set { SetValue(KeyDataProperty, value); }
        }
        private static void OnPropertyChanged_KeyData(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcView)
            {
                ((SfcView)d).OnKeyDataChanged(e);
            }
        }
        /// <summary>
        /// Only relays the change to subscribers of KeyDataChanged.
        /// </summary>
        protected virtual void OnKeyDataChanged(DependencyPropertyChangedEventArgs e)
        {
            KeyDataChanged?.Invoke(this, e);
        }
        public event DependencyPropertyChangedEventHandler KeyDataChanged;

        /// <summary>入力選択子が開いているかどうかを取得または設定します。</summary>
        public bool IsSelectorOpened
        {
            get { return (bool)GetValue(IsSelectorOpenedProperty); }
            set { SetValue(IsSelectorOpenedProperty, value); }
        }
        private static void OnPropertyChanged_IsSelectorOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcView)
            {
                ((SfcView)d).OnIsSelectorOpenedChanged(e);
            }
        }
        /// <summary>
        /// When the selector closes, the view takes keyboard focus back so the arrow keys in
        /// OnKeyDown work again.
        /// </summary>
        protected virtual void OnIsSelectorOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!IsSelectorOpened)
            {
                Focus();
                Keyboard.Focus(this);
            }
        }

        /// <summary>引数入力ボックスが開いているかどうかを取得または設定します。</summary>
        public bool IsArgBoxOpened
        {
            get { return (bool)GetValue(IsArgBoxOpenedProperty); }
            set { SetValue(IsArgBoxOpenedProperty, value); }
        }
        private static void OnPropertyChanged_IsArgBoxOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcView)
            {
                ((SfcView)d).OnIsArgBoxOpenedChanged(e);
            }
        }
        /// <summary>
        /// When the argument box closes, its unit is cleared before focus returns to the view, so
        /// the box keeps no reference to the last edited unit.
        /// </summary>
        protected virtual void OnIsArgBoxOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!IsArgBoxOpened)
            {
                UI_ArgBox.Unit = null;

                Focus();
                Keyboard.Focus(this);
            }
        }
#endregion

#region Reactions
        /// <summary>
        /// Every binding shares the same two handlers, which pass the command to the chart. In
        /// help-only mode no bindings are added, so this view handles none of these commands.
        /// </summary>
        protected void InitializeCommands()
        {
            if (App.MC.IsHelpOnly)
            {
                // ヘルプのみのときは何もしない。
                return;
            }

            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, CommandBinding_Executed, CommandBinding_CanExecute));

            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_Drawing_INV), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_Drawing_Comment), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_Drawing_Erase), CommandBinding_Executed, CommandBinding_CanExecute));

            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_LD_Contact_NO), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_LD_Contact_NC), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_LD_Contact_CncUp), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_LD_Coil), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_LD_Coil_Set), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_LD_Coil_Reset), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_LD_ShortCircuit), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_LD_AppInst), CommandBinding_Executed, CommandBinding_CanExecute));

            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SfcInsertVLine), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SfcInsertHLine1), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SfcInsertHLine2), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_Drawing_VLH1), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_Drawing_VLH2), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.SFC_Drawing_T), CommandBinding_Executed, CommandBinding_CanExecute));
        }
        /// <summary>
        /// Built regardless of help-only mode. Its items use commands bound in InitializeCommands,
        /// and the trailing separator ends the list.
        /// </summary>
        protected void InitializeEditMenu()
        {
            editmenu = new ContextMenu();
            
            editmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Cut });
            editmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Copy });
            editmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Paste });
            editmenu.Items.Add(new MenuItem() { Command = ApplicationCommands.Delete });
            editmenu.Items.Add(new Separator());
            
            editmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_Contact_NC) });
            editmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_Contact_CncUp) });
            editmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_Coil) });
            editmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_Coil_Reset) });
            editmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_ShortCircuit) });
            editmenu.Items.Add(new MenuItem() { Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_AppInst) });
            editmenu.Items.Add(new Separator());
            
            ContextMenu = editmenu;
        }
        /// <summary>
        /// Runs each time the control becomes visible. It replaces UI_ToolBar.Tree with a new tree
        /// of two groups: contacts and coils, then line drawing.
        /// </summary>
        protected void InitializeTopBar()
        {
            MToolBarTree tree = new MToolBarTree();
            {
                var gl = tree.AddG();

                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_Contact_NO);
                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_Coil_Set);
                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_Coil);
                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SFC_LD_AppInst);
            }

            {
                var gl = tree.AddG();

                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SfcInsertVLine);
                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SfcInsertHLine1);
                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SfcInsertHLine2);
                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SFC_Drawing_VLH1);
                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SFC_Drawing_VLH2);
                gl.AddO().Command = App.MC.GetCommand(Enum_MUICommand.SFC_Drawing_T);
            }

            UI_ToolBar.Tree = tree;
        }

        /// <summary>
        /// Reports the viewport of the chart currently shown.
        /// </summary>
        public ISfcViewportReport AnalyzeViewport()
        {
            return _AnalyzeViewport(Sfc);
        }
        /// <summary>
        /// Converts the visible UI_In window into chart cells with inclusive bounds. With a null
        /// chart it returns a default report.
        /// </summary>
        protected ISfcViewportReport _AnalyzeViewport(ISfc _sfc)
        {
            if (_sfc == null)
            {
                return new SfcViewportReport();
            }

            int lx0 = UI_In.X;
            int ly0 = UI_In.Y;
            
            // The last visible column is X + VW - 1. For X = 3 and VW = 10 the report covers
            // columns 3 through 12.
            int lx1 = UI_In.X + UI_In.VW - 1;
            int ly1 = UI_In.Y + UI_In.VH - 1;

            SfcViewportReport rep = new SfcViewportReport();
            rep.X0 = lx0;
            rep.X1 = lx1;

            // Grid rows become chart rows by integer division. For Y = 7 and VH = 20, rows 7 to 26
            // give Y0 = 3 and Y1 = 13.
            if (_sfc.IsCommentVisible)
            {
                rep.Y0 = ly0 / 2;
                rep.Y1 = ly1 / 2;
            }
            else
            {
                rep.Y0 = ly0;
                rep.Y1 = ly1;
            }

            return rep;
        }
        /// <summary>
        /// Takes chart coordinates and doubles the row when comments are visible, matching the
        /// layout of UI_In. Does nothing without a chart.
        /// </summary>
        public void ScrollIntoView(int x, int y)
        {
            if (Sfc == null)
            {
                return;
            }

            if (Sfc.IsCommentVisible)
            {
                UI_In.ScrollIntoView(x, y * 2);
            }
            else
            {
                UI_In.ScrollIntoView(x, y);
            }
        }

        /// <summary>
        /// Runs the scanner notification on the view's dispatcher and blocks until it is done, so
        /// callers on another thread can use it.
        /// </summary>
        public void Update()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                SfcScanner?.IvChanged();
            }));
        }
        /// <summary>
        /// Queues the same notification on the dispatcher and returns at once without waiting.
        /// </summary>
        public void UpdateAsync()
        {
            Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                SfcScanner?.IvChanged();
            }));
        }

        /// <summary>
        /// Shows the pen cursor only while a line is being drawn. Setting Cursor to null lets the
        /// control use the cursor inherited from its parent.
        /// </summary>
        protected void UpdateCursor()
        {
            if (MouseStatus == Enum_SfcViewMouseStatus.DrawingLine)
            {
                Cursor = MCursors.Pen;
            }
            else
            {
                Cursor = null;
            }
        }
        
        /// <summary>
        /// Resets each cached image in place. Later ImageBooster calls return the same instances.
        /// </summary>
        public void InvalidateUnitSize()
        {
            foreach (SfcViewFrameworkImage image in booster.Values)
            {
                image.Reset();
            }
        }
        
        /// <summary>
        /// First follows GetEquvialent from e until it returns e itself or something that isn't an
        /// enum value. Returns null if the resolved value has no equivalent; otherwise returns one
        /// shared instance per resolved value. If A maps to B and B maps to B, a request for A
        /// creates or reuses the entry stored under B.
        /// </summary>
        public ISfcViewFrameworkImage ImageBooster(Enum_SfcViewFrameworkImage e)
        {
            SfcViewFrameworkImage result = null;
            while (SfcViewFrameworkImage.GetEquvialent(e) is Enum_SfcViewFrameworkImage ee && ee != e)
            {
                e = ee;
            }
            if (SfcViewFrameworkImage.GetEquvialent(e) == null)
            {
                return null;
            }

            if (booster.TryGetValue(e, out result))
            {
                return result;
            }

            result = new SfcViewFrameworkImage(e);
            booster.Add(e, result);
            return result;
        }
        #region インターフェース
        /// <summary>
        /// Scrolls so the selection anchor (Select.X, Select.Y) is visible. Does nothing without a
        /// chart.
        /// </summary>
        public void SelectIntoView()
        {
            if (Sfc == null)
            {
                return;
            }

            ScrollIntoView(Sfc.Select.X, Sfc.Select.Y);
        }
        
        // 挿入を操作する。
        public void OperateInsert(ISfcType type, Enum_SfcDrawingLineObject eline)
        {
            // A null type inserts nothing.
            if (type == null)
            {
                return;
            }

            // A line type doesn't insert anything yet; it starts an interactive drawing at the
            // selected cell. A line type with eline None does nothing.
            if (type.IsLine)
            {
                if (eline != Enum_SfcDrawingLineObject.None)
                {
                    // 状態
                    SfcDrawingLineObject wlineInsert = new SfcDrawingLineObject(eline, Sfc, Sfc.Select.X, Sfc.Select.Y);
                    // The status is set before the data, so the pen cursor appears. Capturing the
                    // mouse keeps move and down events coming to this view while the pointer is
                    // over another element.
                    MouseStatus = Enum_SfcViewMouseStatus.DrawingLine;
                    MouseData = wlineInsert;

                    CaptureMouse();
                }
                return;
            }

            int x = Sfc.Select.X;
            int y = Sfc.Select.Y;

            // A type that isn't a line is inserted right away at the selected cell.
            Sfc.CmdInsertU(type, x, y);
        }

        /// <summary>可視ユニットを取得します。</summary>
        public IEnumerable<ISfcUnit> VisibleUnits
        {
            // May be read from a background thread. Sfc and the viewport are read on the
            // dispatcher, and GetR then runs on the calling thread. Without a chart it returns an
            // empty array.
            get
            {
                ISfc sfc = Dispatcher.Invoke(new Func<ISfc>(() =>
                {
                    return Sfc;
                }));
                
                if (sfc == null)
                {
                    return new ISfcUnit[0];
                }

                ISfcViewportReport rep = Dispatcher.Invoke(new Func<ISfcViewportReport>(() =>
                {
                    return _AnalyzeViewport(sfc);
                }));
                
                // The bounds are inclusive chart cells taken from _AnalyzeViewport.
                return sfc.GetR(rep.X0, rep.X1, rep.Y0, rep.Y1);
            }
        }

        /// <summary>可視ユニットを取得します。</summary>
        public IEnumerable<IMonitorViewportElement> Visibles
        {
            // Yields only the visible units of type Start or Step. A null unit or a unit with a
            // null type is skipped.
            get
            {
                foreach (ISfcUnit u in VisibleUnits)
                {
                    if (u?.Type?.E == Enum_SfcType.Start || u?.Type?.E == Enum_SfcType.Step)
                    {
                        yield return u;
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the item view for one unit. Elements that aren't ISfcUnit are ignored.
        /// </summary>
        public void NoticeChange(IMonitorViewportElement vs)
        {
            if (vs is ISfcUnit)
            {
                ISfcUnit u = (ISfcUnit)vs;
                ISfc s = u.Parent;

                // The unit's chart position goes through the scanner to find its cell in UI_In,
                // because the scanner's coordinates can differ from chart coordinates, for example
                // when comment rows are present.
                SfcScanItem si = new SfcScanItem(Enum_SfcScanItem.Unit, s, u.X, u.Y);

                int x = SfcScanner.GetX(si);
                int y = SfcScanner.GetY(si);

                UIElement uiu = UI_In[x, y];

                // Does nothing when that cell holds no SfcItemView.
                if (!(uiu is SfcItemView))
                {
                    return;
                }

                ((SfcItemView)uiu).Update();
            }
        }
#endregion
#endregion
#endregion

#region TabItem
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for one property name, for the INotifyPropertyChanged
        /// implementation.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Raises the change for Header so the tab title is read again from the localized resource.
        /// </summary>
        public void IvLang()
        {
            IvProp("Header");
        }
        #region プロパティ
        /// <summary>タブヘッダを取得します。</summary>
        public object Header { get { return Draverio.Common.Properties.Resources.Window_Sfc; } }
        /// <summary>ドッキング時のアイコン画像を取得します。</summary>
        public ImageSource Icon { get { return DockIcon; } }
        #endregion
#endregion

#region UserControl
        #region プロパティ
        #endregion
#region リアクション
        /// <summary>
        /// Reacts only to IsVisible changes. Becoming visible starts drag listening, creates a 10
        /// ms timer and builds the toolbar; becoming hidden stops listening and disposes the timer.
        /// The timer therefore exists only while the control is visible.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    MouseExtension.ListenDragBegin(this);

                    timer = App.MW.CreateDispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
                    // The popups animate one tick per timer tick, so opening fully takes at least
                    // TickMax ticks of 10 ms each.
                    timer.Interval = TimeSpan.FromMilliseconds(10);
                    timer.Tick += OnTimer;
                    timer.Start();

                    InitializeTopBar();
                }
                else if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    MouseExtension.ListenDragEnd(this);

                    timer.Tick -= OnTimer;
                    App.MW.DisposeDispatcherTimer(timer);
                    timer = null;
                }
            }
        }
        /// <summary>
        /// Each tick does the following, in order: updates the context, finds the selected cell on
        /// screen, steps and places the selector, advances the line preview, refreshes the argument
        /// preview, then steps and places the argument box.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            if (Sfc == null)
            {
                return;
            }

            
            // Only the concrete SfcViewContext type receives the update call.
            if (SfcViewContext is SfcViewContext)
            {
                ((SfcViewContext)SfcViewContext).Update(this);
            }
            

            int tx = Sfc.Select.X;
            int ty = Sfc.Select.Y;

            // Chart row to UI_In row, as in ScrollIntoView.
            if (Sfc.IsCommentVisible)
            {
                ty *= 2;
            }

            // Finds the UI element of the selected cell. Its top-left corner is converted into
            // CV_Out coordinates so the popups can be placed over CV_Out.
            UIElement ue = UI_In.HitLogic(tx, ty)?.HitUI;
            Point p = new Point();
            if (ue != null)
            {
                p = ue.TranslatePoint(new Point(0, 0), CV_Out);
            }


            // If the selected cell has no element, the selector is closed.
            if (ue == null)
            {
                IsSelectorOpened = false;
            }

            // The selector's tick steps toward TickMax while open and toward 0 while closed,
            // clamped to that range, so closing plays the animation in reverse.
            if (IsSelectorOpened)
            {
                UI_Selector.Tick = Math.Min(UI_Selector.Tick + 1, UI_Selector.TickMax);
            }
            else
            {
                UI_Selector.Tick = Math.Max(UI_Selector.Tick - 1, 0);
            }

            if (IsSelectorOpened)
            {
                // The anchor rectangle is the unit's box plus both margins wide and one unit high.
                Rect rect = new Rect(p.X, p.Y, SfcItemView.RectMargin * 2 + SfcItemView.RectWidth, SfcItemView.UnitHeight);
                Enum_SfcInputSelectorPlacement placement = Enum_SfcInputSelectorPlacement.None;

                double dwl = rect.Left;
                double dwr = CV_Out.ActualWidth - rect.Right;
                double dwu = rect.Top;
                double dwd = CV_Out.ActualHeight - rect.Bottom;

                // Opens toward the side with more room. With CV_Out 800 wide and a rect from 500
                // to 600, dwl = 500 is greater than dwr = 200, so Leftward. Ties go Rightward and
                // Downward.
                if (dwl > dwr)
                {
                    placement |= Enum_SfcInputSelectorPlacement.Leftward;
                }
                else
                {
                    placement |= Enum_SfcInputSelectorPlacement.Rightward;
                }

                if (dwu > dwd)
                {
                    placement |= Enum_SfcInputSelectorPlacement.Upward;
                }
                else
                {
                    placement |= Enum_SfcInputSelectorPlacement.Downward;
                }

                UI_Selector.PlacementTarget = rect;
                UI_Selector.Placement = placement;
            }

            UI_Selector.UpdateTick();
            
            // The preview is drawn only on an editable chart during DrawingLine. DashTick counts
            // from 0 to DashTickMax - 1 and wraps back to 0.
            if (Sfc.Status == Enum_SfcStatus.Editable && MouseStatus == Enum_SfcViewMouseStatus.DrawingLine && MouseData is ISfcDrawingLineObject)
            {
                ISfcDrawingLineObject dl = (ISfcDrawingLineObject)MouseData;
                ((ISfcDrawingLineObject)MouseData).DashTick++;
                if (dl.DashTick >= dl.DashTickMax)
                {
                    dl.DashTick = 0;
                }

                // The drawing layer is offset by the width of the vertical ruler and the height of
                // the horizontal ruler so it lines up with the grid cells.
                Canvas.SetLeft(UI_Drawing, UI_V.ActualWidth);
                Canvas.SetTop(UI_Drawing, UI_H.ActualHeight);
                UI_Drawing.Core = dl;
                UI_Drawing.Update();
                UI_Drawing.Visibility = Visibility.Visible;
            }
            else
            {
                UI_Drawing.Core = null;
                UI_Drawing.Visibility = Visibility.Collapsed;
            }

            // The argument preview uses the same ruler offset as the drawing layer.
            UI_ArgPreview.StartPoint = new Point(UI_V.ActualWidth, UI_H.ActualHeight);
            UI_ArgPreview.Update();
            
            // The argument box ticks toward TickMax or 0 the same way as the selector.
            if (IsArgBoxOpened)
            {
                UI_ArgBox.Tick = Math.Min(UI_ArgBox.Tick + 1, UI_ArgBox.TickMax);
            }
            else
            {
                UI_ArgBox.Tick = Math.Max(UI_ArgBox.Tick - 1, 0);
            }

            // The box sits outside the anchor rectangle on the roomier side. Its ActualWidth and
            // ActualHeight come from the last layout pass.
            if (IsArgBoxOpened)
            {
                Rect rect = new Rect(p.X, p.Y, SfcItemView.RectMargin * 2 + SfcItemView.RectWidth, SfcItemView.UnitHeight);

                double dwl = rect.Left;
                double dwr = CV_Out.ActualWidth - rect.Right;
                double dwu = rect.Top;
                double dwd = CV_Out.ActualHeight - rect.Bottom;

                // Leftward placement puts the box's right edge at rect.Left, and upward placement
                // puts its bottom edge at rect.Top.
                if (dwl > dwr)
                {
                    Canvas.SetLeft(UI_ArgBox, rect.Left - UI_ArgBox.ActualWidth);
                }
                else
                {
                    Canvas.SetLeft(UI_ArgBox, rect.Right);
                }

                if (dwu > dwd)
                {
                    Canvas.SetTop(UI_ArgBox, rect.Top - UI_ArgBox.ActualHeight);
                }
                else
                {
                    Canvas.SetTop(UI_ArgBox, rect.Bottom);
                }
            }

            UI_ArgBox.UpdateTick();
        }
        /// <summary>
        /// Clips drawing to the control's own bounds, so canvas children such as the popups don't
        /// paint past its edges.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Clip = new RectangleGeometry(new Rect(sizeInfo.NewSize));
        }
        #endregion
#endregion

#region SfcView:Logic
#region SfcView:UI_In
#region Reactions
        /// <summary>
        /// Copies the overflow and size of UI_In to the horizontal ruler UI_H and the vertical
        /// ruler UI_V, then requests layout again. It runs on every measure, size, offset or
        /// scroll-bar change of UI_In.
        /// </summary>
        protected void IvRuler()
        {
            UI_H.OverflowWidth = UI_In.GetOverflowWidth();
            UI_H.DashGridHeight = UI_In.GetActualHeight();
            UI_H.InvalidateMeasure();
            UI_H.InvalidateArrange();

            UI_V.OverflowHeight = UI_In.GetOverflowHeight();
            UI_V.DashGridWidth = UI_In.GetActualWidth();
            UI_V.InvalidateMeasure();
            UI_V.InvalidateArrange();
        }

        private void UI_In_Measured(object sender, RoutedEventArgs e)
        {
            IvRuler();
        }
        private void UI_In_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            IvRuler();
        }
        private void UI_In_VXChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IvRuler();
        }
        private void UI_In_VYChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IvRuler();
        }
        private void UI_In_IsHorizontalScrollVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IvRuler();
        }
        private void UI_In_IsVerticalScrollVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IvRuler();
        }
#endregion
#endregion

#region SfcView:MouseEventArgs
#region Logic
        /// <summary>
        /// Refreshes hit and hititem, then decides whether to show the argument preview. The
        /// preview shows only when no popup is open and the pointer is over the single selected
        /// unit, that unit has an argument, and the pointer is past the unit's box. For example,
        /// with a box of 48 and UnitWidth 80, hit.VX must be at least 0.6.
        /// </summary>
        protected void IvMouseBase(MouseEventArgs e)
        {
            hit = UI_In.HitTest(e);
            hititem = (hit?.Data is ISfcScanItem) ? (ISfcScanItem)hit.Data : null;

            if (!IsArgBoxOpened && !IsSelectorOpened)
            {
                if (hititem is ISfcScanItem && hititem.E == Enum_SfcScanItem.Unit
                 && hit.VX * SfcItemView.UnitWidth >= SfcItemView.RectMargin * 2 + SfcItemView.RectWidth
                 && hititem.Unit != null
                 && hititem.Unit.Type.Arg0Mean != Enum_ArgMean.None
                 && Sfc?.Select?.E == Enum_ISfcSelect.Single)
                {
                    if (Sfc?.Select?.Selected == hititem.Unit)
                    {
                        UI_ArgPreview.Unit = hititem.Unit;
                        return;
                    }
                }
            }
            
            // Every other case clears the preview, so a click then falls through to plain
            // selection in OnMouseDown.
            UI_ArgPreview.Unit = null;
        }
        /// <summary>
        /// Forgets the hit so that later logic doesn't act on a cell the pointer has left.
        /// </summary>
        protected void IvMouseLeave(MouseEventArgs e)
        {
            hit = null;
            hititem = null;
        }
        /// <summary>
        /// Selecting extends the selection to the hovered cell. DrawingLine moves the line's end
        /// point, keeping the start row for horizontal lines and the start column for vertical
        /// ones.
        /// </summary>
        protected void IvMouseMove(MouseEventArgs e)
        {
            switch (MouseStatus)
            {
                case Enum_SfcViewMouseStatus.Selecting:
                    {
                        // [OPERATE] <MouseMove>
                        if (hititem != null)
                        {
                            Sfc?.Select?.Shift(hititem.X, hititem.Y);
                        }
                        break;
                    }

                case Enum_SfcViewMouseStatus.DrawingLine:
                    {
                        // [DRAW] <MouseMove>
                        // マウスが線を描いている場合の更新。
                        if (hititem != null && MouseData is ISfcDrawingLineObject)
                        {
                            ISfcDrawingLineObject wline = (ISfcDrawingLineObject)MouseData;

                            // For example, a VLine started at (3,2) with the pointer over (5,7)
                            // targets (3,7), and an HLine1 started at (3,2) targets (5,2).
                            int wx = hititem.X;
                            int wy = hititem.Y;

                            if (wline.E == Enum_SfcDrawingLineObject.HLine1)
                            {
                                wy = wline.SY;
                            }

                            if (wline.E == Enum_SfcDrawingLineObject.HLine2)
                            {
                                wy = wline.SY;
                            }

                            if (wline.E == Enum_SfcDrawingLineObject.VLine)
                            {
                                wx = wline.SX;
                            }

                            wline.Target(wx, wy);
                        }
                        break;
                    }
            }
        }
#endregion
#region Reactions
        /// <summary>
        /// Refreshes the hit before applying the move logic, so a drag in progress continues from
        /// the cell where the pointer comes back in.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            if (Sfc == null)
            {
                return;
            }

            // LOGIC : <OnMouseEnter>
            // 情報取得。
            IvMouseBase(e);
            // マウス移動イベント発火。
            IvMouseMove(e);
        }

        /// <summary>
        /// Clears the hit data only; the mouse status and any capture stay as they are.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            if (Sfc == null)
            {
                return;
            }

            // LOGIC : <OnMouseLeave>
            IvMouseLeave(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            
            if (Sfc == null)
            {
                return;
            }
            
            // LOGIC : <OnMouseMove>
            // 情報取得。
            IvMouseBase(e);
            // マウス移動イベント発火。
            IvMouseMove(e);
        }

        /// <summary>
        /// A click outside the selector closes it and is then handled as usual. While the argument
        /// box is open, every click is consumed here, and a click outside the box closes it.
        /// Otherwise the click goes to the mouse state machine.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            if (Sfc == null)
            {
                return;
            }

            // 情報取得。
            IvMouseBase(e);
            
            if (IsSelectorOpened && e.OriginalSource is FrameworkElement)
            {
                if (WS.FindAncestor<SfcInputSelector>((FrameworkElement)e.OriginalSource) == null)
                {
                    IsSelectorOpened = false;
                }
            }
            if (IsArgBoxOpened)
            {
                if (e.OriginalSource is FrameworkElement)
                {
                    if (WS.FindAncestor<SfcArgTextBox>((FrameworkElement)e.OriginalSource) == null)
                    {
                        IsArgBoxOpened = false;
                    }
                }

                return;
            }
            
            switch (MouseStatus)
            {
                case Enum_SfcViewMouseStatus.Free:
                    {
                        // [Operate] <MouseDown._Free>
                        // ユニット選択。
                        if (e.ChangedButton == MouseButton.Left)
                        {
                            if (hititem != null)
                            {
                                if (Sfc.Status == Enum_SfcStatus.Editable)
                                {
                                    // On an editable chart, clicking while the argument preview
                                    // shows opens the argument box for that unit and replaces the
                                    // preview.
                                    if (UI_ArgPreview.Unit != null)
                                    {
                                        ISfcUnit u = UI_ArgPreview.Unit;

                                        UI_ArgBox.Unit = u;
                                        UI_ArgPreview.Unit = null;
                                        IsArgBoxOpened = true;
                                        return;
                                    }
                                    else if (e.ClickCount >= 2)
                                    {
                                        if (hititem is ISfcScanItem && hititem.E == Enum_SfcScanItem.Unit)
                                        {
                                            IsSelectorOpened = true;
                                            return;
                                        }
                                    }
                                }

                                // No modifier starts a new selection and Shift extends it. Other
                                // combinations, such as Ctrl, leave the selection as it is but
                                // still start Selecting.
                                switch (Keyboard.PrimaryDevice.Modifiers)
                                {
                                    case ModifierKeys.None:
                                        {
                                            Sfc?.Select?.Enter(hititem.X, hititem.Y);
                                            break;
                                        }
                                    case ModifierKeys.Shift:
                                        {
                                            Sfc?.Select?.Shift(hititem.X, hititem.Y);
                                            break;
                                        }
                                }

                                Focus();
                                Keyboard.Focus(this);
                                // The capture keeps MouseMove and MouseUp coming to this view
                                // until OnMouseUp releases it.
                                MouseStatus = Enum_SfcViewMouseStatus.Selecting;
                                MouseData = hititem;
                                CaptureMouse();
                            }
                        }
                        break;
                    }
                // Any click while drawing commits the line and ends drawing mode. Horizontal lines
                // need TX > SX, so a zero-length line such as SX = TX = 2 inserts nothing;
                // vertical lines only need TY >= SY, so a one-row line is allowed.
                case Enum_SfcViewMouseStatus.DrawingLine:
                    {
                        // [Draw] <MouseDown._Draw>
                        if (MouseData is ISfcDrawingLineObject)
                        {
                            ISfcDrawingLineObject wline = (ISfcDrawingLineObject)MouseData;

                            switch (wline.E)
                            {
                                case Enum_SfcDrawingLineObject.HLine1:
                                    {
                                        if (wline.TX > wline.SX)
                                        {
                                            Sfc.CmdInsertH(SfcType.HLine1, wline.SY, wline.SX, wline.TX);
                                        }
                                        break;
                                    }
                                case Enum_SfcDrawingLineObject.HLine2:
                                    {
                                        if (wline.TX > wline.SX)
                                        {
                                            Sfc.CmdInsertH(SfcType.HLine2, wline.SY, wline.SX, wline.TX);
                                        }
                                        break;
                                    }
                                case Enum_SfcDrawingLineObject.VLine:
                                    {
                                        if (wline.TY >= wline.SY)
                                        {
                                            Sfc.CmdInsertV(SfcType.VLine, wline.SX, wline.SY, wline.TY);
                                        }
                                        break;
                                    }

                            }
                        }

                        ReleaseMouseCapture();
                        MouseStatus = Enum_SfcViewMouseStatus.Free;
                        // The hit report is stored as MouseData, and the change refreshes the
                        // cursor.
                        MouseData = hit;
                        break;
                    }

            }
        }
        /// <summary>
        /// A left-button release ends Selecting and releases the capture. Other releases, or
        /// releases in other states, leave the state unchanged.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            // 情報取得。
            IvMouseBase(e);

            if (MouseStatus == Enum_SfcViewMouseStatus.Selecting && e.ChangedButton == MouseButton.Left)
            {
                MouseStatus = Enum_SfcViewMouseStatus.Free;
                MouseData = hit;
                ReleaseMouseCapture();
            }
        }
        #endregion
#endregion

#region SfcView:KeyboardEventArgs
#region Reactions
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
        }
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
        }
        
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
        }

        /// <summary>
        /// Tab, Return and Escape are only marked handled, so they stop here. The arrow keys move
        /// the selection, or extend it with Shift, and then scroll it into view; other modifier
        /// combinations are handled but change nothing.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            switch (e.Key)
            {
                case Key.Tab:
                    {
                        e.Handled = true;
                        break;
                    }
                case Key.Return:
                    {
                        e.Handled = true;
                        break;
                    }
                case Key.Down:
                    {
                        e.Handled = true;
                        switch (e.KeyboardDevice.Modifiers)
                        {
                            case ModifierKeys.None:
                                {
                                    Sfc?.Select?.Move(Enum_ISfcDirect.Down);
                                    SelectIntoView();
                                    break;
                                }
                            case ModifierKeys.Shift:
                                {
                                    Sfc?.Select?.Shift(Enum_ISfcDirect.Down);
                                    SelectIntoView();
                                    break;
                                }
                        }
                        break;
                    }
                case Key.Up:
                    {
                        e.Handled = true;
                        switch (e.KeyboardDevice.Modifiers)
                        {
                            case ModifierKeys.None:
                                {
                                    Sfc?.Select?.Move(Enum_ISfcDirect.Up);
                                    SelectIntoView();
                                    break;
                                }
                            case ModifierKeys.Shift:
                                {
                                    Sfc?.Select?.Shift(Enum_ISfcDirect.Up);
                                    SelectIntoView();
                                    break;
                                }
                        }
                        break;
                    }
                case Key.Left:
                    {
                        e.Handled = true;
                        switch (e.KeyboardDevice.Modifiers)
                        {
                            case ModifierKeys.None:
                                {
                                    Sfc?.Select?.Move(Enum_ISfcDirect.Left);
                                    SelectIntoView();
                                    break;
                                }
                            case ModifierKeys.Shift:
                                {
                                    Sfc?.Select?.Shift(Enum_ISfcDirect.Left);
                                    SelectIntoView();
                                    break;
                                }
                        }
                        break;
                    }
                case Key.Right:
                    {
                        e.Handled = true;
                        switch (e.KeyboardDevice.Modifiers)
                        {
                            case ModifierKeys.None:
                                {
                                    Sfc?.Select?.Move(Enum_ISfcDirect.Right);
                                    SelectIntoView();
                                    break;
                                }
                            case ModifierKeys.Shift:
                                {
                                    Sfc?.Select?.Shift(Enum_ISfcDirect.Right);
                                    SelectIntoView();
                                    break;
                                }
                        }
                        break;
                    }
                case Key.Escape:
                    {
                        e.Handled = true;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }
#endregion
#endregion
#endregion

#region SfcView:SfcInputSelector
        /// <summary>
        /// Selections that arrive after the selector was closed are ignored. Otherwise the chosen
        /// type is inserted or line drawing starts, and then the selector closes.
        /// </summary>
        private void UI_Selector_Selected(object sender, SfcInputSelectEventArgs e)
        {
            if (!IsSelectorOpened)
            {
                return;
            }

            OperateInsert(e.Type, e.GetDrawingLineEnum());
            IsSelectorOpened = false;
        }
#endregion
#region SfcView:SfcArgTextBox
        /// <summary>
        /// Checks that the entered number is not already used by a different unit of the same kind;
        /// the Start and Step types share one list. Only numbers below the list's count are
        /// checked. On a conflict a warning is shown and the box stays open. Otherwise CmdArg
        /// applies both arguments and the box closes.
        /// </summary>
        private void UI_ArgBox_Yes(object sender, RoutedEventArgs e)
        {
            if (Sfc == null || UI_ArgBox.Unit == null)
            {
                return;
            }

            ISfcUnit ty = UI_ArgBox.Unit;
            int nx = UI_ArgBox.Arg0;
            int ny = UI_ArgBox.Arg1;
            
            // For example, if Trans has 5 entries and entry 3 holds another transition, entering 3
            // is rejected; entering 3 for that same transition is accepted.
            if (UI_ArgBox.Unit.Type.E == Enum_SfcType.Tran && nx < Sfc.Trans.Count())
            {
                ISfcUnit ux = Sfc.Trans[nx];
                if (ux != null && ux != ty)
                {
                    App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_TranAlreadyExists_0Number, nx), Enum_MessageBoxIcon.Warning);
                    return;
                }
            }

            if (UI_ArgBox.Unit.Type.E == Enum_SfcType.Step || UI_ArgBox.Unit.Type.E == Enum_SfcType.Start)
            {
                if (nx < Sfc.Steps.Count())
                {
                    ISfcUnit ux = Sfc.Steps[nx];
                    if (ux != null && ux != ty)
                    {
                        App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_StepAlreadyExists_0Number, nx), Enum_MessageBoxIcon.Warning);
                        return;
                    }
                }
            }

            Sfc.CmdArg(ty, nx, ny);
            IsArgBoxOpened = false;
        }

        private void UI_ArgBox_No(object sender, RoutedEventArgs e)
        {
            IsArgBoxOpened = false;
        }
#endregion
#region SfcView:Commands
        /// <summary>
        /// Without a chart no command can execute, so bound menu items and toolbar buttons show as
        /// disabled.
        /// </summary>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Sfc?.CanExecute(MCommand.Get(e.Command)) ?? false;
        }

        /// <summary>
        /// Passes the executed command to the chart, if one is assigned.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Sfc?.Execute(MCommand.Get(e.Command));
        }
#endregion
    }
}
