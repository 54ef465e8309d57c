/*
 * Shows the networks of the IPou in Core as a scrolling canvas of pooled PouNetView controls, and
 * turns keyboard, mouse and drag-and-drop input into caret moves, selections, edits and commands
 * on that IPou. MeasureSize records each network's top offset in netys. While the control is
 * visible, OnTimer runs every 200 ms: it uses netys and the scroll position to pick the visible
 * range neti0..neti1, binds that range to the pool and refreshes monitor values. Arrow keys go
 * through MoveCaret and ShiftCaret, which walk the object tree with GetNear and Arrive and hand
 * the result back to Core. Name and value edits happen in the UI_Value box: the StartEdit methods
 * open it, a 10 ms tick timer keeps it in place, and IvValueYes commits it. On drag enter the
 * control picks DropCommand, DropOperator or DropPou from the dragged text, IvDrop applies them,
 * and leaving or dropping clears them.
 */
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.UI;
using Draverio.Core.CodeSys;
using Draverio.View.CodeSys.Drops;
using Draverio.View.CodeSys.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Draverio.View.CodeSys {

    /// <summary>
    /// PouGraphicView.xaml の相互作用ロジック
    /// </summary>
    public partial class PouGraphicView : UserControl, IMonitorViewport {

        /// <summary>
        /// The IPou being displayed; every edit, caret move and command in this control goes
        /// through it. Changing it moves the PropertyChanged subscription to the new POU and calls
        /// UpdateView.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPou), typeof(PouGraphicView),
                new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Judge zone under the mouse. Nothing in this class assigns it, but CV_Networks_MouseDown
        /// acts on it and each change refreshes the error tooltip.
        /// </summary>
        public static readonly DependencyProperty MouseHitProperty =
            DependencyProperty.Register("MouseHit", typeof(IPouJudgeZone), typeof(PouGraphicView),
                new PropertyMetadata(null, OnPropertyChanged_MouseHit));
        /// <summary>
        /// Network under the mouse; CV_Networks_MouseDown uses it only when MouseHit is null, to
        /// select a whole network.
        /// </summary>
        public static readonly DependencyProperty MouseNetProperty =
            DependencyProperty.Register("MouseNet", typeof(IPouNet), typeof(PouGraphicView),
                new PropertyMetadata(null, OnPropertyChanged_MouseNet));
        /// <summary>
        /// Command chosen by OnDragEnter for the current drag. IvDrop does nothing while it is
        /// null, and OnDragLeave and OnDrop reset it.
        /// </summary>
        public static readonly DependencyProperty DropCommandProperty =
            DependencyProperty.Register("DropCommand", typeof(ICommand), typeof(PouGraphicView),
                new PropertyMetadata(null, OnPropertyChanged_DropCommand));
        /// <summary>
        /// Operator parsed from the dragged text; when set, _DropInsert and _DropReplace use it
        /// ahead of DropPou and DropCommand.
        /// </summary>
        public static readonly DependencyProperty DropOperatorProperty =
            DependencyProperty.Register("DropOperator", typeof(ICsOperator), typeof(PouGraphicView),
                new PropertyMetadata(null, OnPropertyChanged_DropOperator));
        /// <summary>
        /// POU found by name from the dragged text; _DropInsert and _DropReplace use it only when
        /// DropOperator is null.
        /// </summary>
        public static readonly DependencyProperty DropPouProperty =
            DependencyProperty.Register("DropPou", typeof(IPou), typeof(PouGraphicView),
                new PropertyMetadata(null, OnPropertyChanged_DropPou));
        /// <summary>
        /// Whether the UI_Value edit box is open. The tick timer animates the box toward open or
        /// closed from this flag, and closing the box drops its target.
        /// </summary>
        public static readonly DependencyProperty IsValBoxOpenedProperty =
            DependencyProperty.Register("IsValBoxOpened", typeof(bool), typeof(PouGraphicView),
                new PropertyMetadata(false, OnPropertyChanged_IsValBoxOpened));
        /// <summary>
        /// Monitor mode. When true, OnTimer refreshes the values of visible networks, and a click
        /// on an argument's Center zone runs a monitor operation instead of opening the editor.
        /// </summary>
        public static readonly DependencyProperty IsMonitorProperty =
            DependencyProperty.Register("IsMonitor", typeof(bool), typeof(PouGraphicView),
                new PropertyMetadata(false, OnPropertyChanged_IsMonitor));

        public IPou Core {
            get { return (IPou)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// Static change callbacks such as this one only forward to the instance's protected
        /// virtual On...Changed method, so subclasses override those methods instead.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouGraphicView) { ((PouGraphicView)d).OnCoreChanged(e); }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            // The old POU is detached first, so a replaced POU can no longer switch this control's
            // context menu through OnCorePropertyChanged.
            if (e.OldValue is IPou) { ((IPou)e.OldValue).PropertyChanged -= OnCorePropertyChanged; }
            if (e.NewValue is IPou) { ((IPou)e.NewValue).PropertyChanged += OnCorePropertyChanged; }
            // UpdateView returns at once when the new value is null, so the pooled views keep
            // whatever they showed.
            UpdateView();
        }
        public IPouJudgeZone MouseHit {
            get { return (IPouJudgeZone)this.GetValue(MouseHitProperty); }
            set { this.SetValue(MouseHitProperty, value); }
        }
        private static void OnPropertyChanged_MouseHit(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouGraphicView) { ((PouGraphicView)d).OnMouseHitChanged(e); }
        }
        protected virtual void OnMouseHitChanged(DependencyPropertyChangedEventArgs e) {
            // The tooltip opens only when the hovered object is an IPouArg with at least one
            // StError. The messages are joined with newlines, so errors "A" and "B" show as two
            // lines. Any other hit, or no hit, closes the tooltip and drops its content.
            if (MouseHit?.Obj is IPouArg) {
                IPouArg arg = (IPouArg)MouseHit.Obj;
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                foreach (IStError error in arg.StErrors) {
                    if (builder.Length > 0) { builder.Append("\n"); }
                    builder.Append(error.Message);
                }
                if (builder.Length > 0) {
                    this.errortooltip.Content = builder.ToString();
                    this.errortooltip.IsOpen = true;
                } else {
                    this.errortooltip.Content = null;
                    this.errortooltip.IsOpen = false;
                }
            } else {
                this.errortooltip.Content = null;
                this.errortooltip.IsOpen = false;
            }
        }
        public IPouNet MouseNet {
            get { return (IPouNet)this.GetValue(MouseNetProperty); }
            set { this.SetValue(MouseNetProperty, value); }
        }
        private static void OnPropertyChanged_MouseNet(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouGraphicView) { ((PouGraphicView)d).OnMouseNetChanged(e); }
        }
        /// <summary>
        /// Empty hook for subclasses; the base control reads MouseNet only when a mouse button goes
        /// down.
        /// </summary>
        protected virtual void OnMouseNetChanged(DependencyPropertyChangedEventArgs e) {}
        public ICommand DropCommand {
            get { return (ICommand)this.GetValue(DropCommandProperty); }
            set { this.SetValue(DropCommandProperty, value); }
        }
        private static void OnPropertyChanged_DropCommand(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouGraphicView) { ((PouGraphicView)d).OnDropCommandChanged(e); }
        }
        /// <summary>
        /// Empty hook; IvDrop, _DropInsert and _DropReplace read the drop properties directly when
        /// they run.
        /// </summary>
        protected virtual void OnDropCommandChanged(DependencyPropertyChangedEventArgs e) {}
        public ICsOperator DropOperator {
            get { return (ICsOperator)this.GetValue(DropOperatorProperty); }
            set { this.SetValue(DropOperatorProperty, value); }
        }
        private static void OnPropertyChanged_DropOperator(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouGraphicView) { ((PouGraphicView)d).OnDropOperatorChanged(e); }
        }
        protected virtual void OnDropOperatorChanged(DependencyPropertyChangedEventArgs e) {}
        public IPou DropPou {
            get { return (IPou)this.GetValue(DropPouProperty); }
            set { this.SetValue(DropPouProperty, value); }
        }
        private static void OnPropertyChanged_DropPou(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouGraphicView) { ((PouGraphicView)d).OnDropPouChanged(e); }
        }
        protected virtual void OnDropPouChanged(DependencyPropertyChangedEventArgs e) {}
        public bool IsValBoxOpened {
            get { return (bool)this.GetValue(IsValBoxOpenedProperty); }
            set { this.SetValue(IsValBoxOpenedProperty, value); }
        }
        private static void OnPropertyChanged_IsValBoxOpened(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouGraphicView) { ((PouGraphicView)d).OnIsValBoxOpenedChanged(e); }
        }
        protected virtual void OnIsValBoxOpenedChanged(DependencyPropertyChangedEventArgs e) {
            // Closing clears the box's Core and Unit so no later commit can act on the previous
            // target. It also gives focus back to the control so its arrow-key and text-input
            // handlers receive the next keys.
            if (!this.IsValBoxOpened) {
                this.UI_Value.Core = null;
                this.UI_Value.Unit = null;
                Keyboard.Focus(this);
            }
            // Focus moves into the text box only if the box is already visible, since WPF cannot
            // give keyboard focus to a collapsed element.
            if (this.IsValBoxOpened && this.UI_Value.IsVisible) {
                Keyboard.Focus(UI_Value.TB_Text);
            }
        }
        public bool IsMonitor {
            get { return (bool)this.GetValue(IsMonitorProperty); }
            set { this.SetValue(IsMonitorProperty, value); }
        }
        private static void OnPropertyChanged_IsMonitor(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouGraphicView) { ((PouGraphicView)d).OnIsMonitorChanged(e); }
        }
        /// <summary>
        /// Empty hook; OnTimer and the mouse handler read IsMonitor each time they run, so nothing
        /// has to happen on change.
        /// </summary>
        protected virtual void OnIsMonitorChanged(DependencyPropertyChangedEventArgs e) {}

        /// <summary>
        /// InitializeComponent must run first because the bindings and menus are attached to the
        /// elements it creates; InitializeEditMenu also sets the starting ContextMenu.
        /// </summary>
        public PouGraphicView() {
            this.InitializeComponent();
            this.InitializeCommands();
            this.InitializeEditMenu();
        }
        /// <summary>
        /// Every binding shares CommandBinding_CanExecute and CommandBinding_Executed. These
        /// convert the routed command back to an IMCommand and leave both the decision and the work
        /// to Core, so registering a command here is enough for it to reach Core while this control
        /// is in the routing path.
        /// </summary>
        protected void InitializeCommands() {
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_NoneExecute), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_ContactStyle), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_CoilStyle), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_BlockStyle), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_AddExecuteOutput), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.InsertNetwork), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_RemoveExecuteOutput), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_DeleteLine), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertUpwardParallelContact), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertParallelContact), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertCalculateBlock), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_InsertVarTable), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_ReplaceVarTable), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Replace_BlockWithEN), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Replace_Block), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Add_PlaceUp), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Add_PlaceDown), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Add_PlaceBefore), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Add_PlaceAfter), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.RemoveNetwork), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_AddLeftCoil), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_AddRightCoil), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_RemoveRightCoil), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertInput), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_RemoveInput), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertOutput), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSys_RemoveOutput), CommandBinding_Executed, CommandBinding_CanExecute));
            this.CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_Reverse), CommandBinding_Executed, CommandBinding_CanExecute));
            // dropcmds is the set whose toolbox captions OnDragEnter compares against. Clearing it
            // first keeps a second call from adding duplicates.
            this.dropcmds.Clear();
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.InsertNetwork));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertCalculateBlock));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.CodeSys_InsertVarTable));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.CodeSys_ReplaceVarTable));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.Replace_BlockWithEN));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.Replace_Block));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.Add_PlaceUp));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.Add_PlaceDown));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.Add_PlaceBefore));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.Add_PlaceAfter));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.CodeSys_AddLeftCoil));
            this.dropcmds.Add(App.MC.GetCommand(Enum_MUICommand.CodeSys_AddRightCoil));
        }
        /// <summary>
        /// One menu object is built per caret kind. SwitchContextMenu later swaps ContextMenu among
        /// them as the caret moves, and the free-selection menu is the one shown at the start.
        /// </summary>
        protected void InitializeEditMenu() {
            this.ctxmenu0 = new PouNetCtxMenuWithSelectFree();
            this.ctxmenu1 = new PouNetCtxMenuWithSelectContact();
            this.ctxmenu2 = new PouNetCtxMenuWithSelectCoil();
            this.ctxmenu3 = new PouNetCtxMenuWithSelectRect();
            this.ctxmenu4 = new PouNetCtxMenuWithSelectArg();
            this.ctxmenu5 = new PouNetCtxMenuWithSelectInputs();
            this.ctxmenu6 = new PouNetCtxMenuWithSelectOutputs();
            this.ctxmenu7 = new PouNetCtxMenuWithSelectHLine();
            this.ContextMenu = this.ctxmenu0.GetContextMenu();
        }

        /// <summary>
        /// Top offset of each network on CV_Networks, filled by MeasureSize, plus one extra last
        /// entry holding the total height. For two networks whose heights with margins are 88 and
        /// 128, it holds 0, 88 and 216.
        /// </summary>
        private List<double> netys = new List<double>();
        /// <summary>
        /// Pool of network views that OnTimer grows and never shrinks. Entry c shows network neti0
        /// + c; entries past the visible range have a null Core and are collapsed.
        /// </summary>
        private List<PouNetView> netviews = new List<PouNetView>();
        private List<IMCommand> dropcmds = new List<IMCommand>();
        private PouNetCtxMenuWithSelectFree ctxmenu0;
        private PouNetCtxMenuWithSelectContact ctxmenu1;
        private PouNetCtxMenuWithSelectCoil ctxmenu2;
        private PouNetCtxMenuWithSelectRect ctxmenu3;
        private PouNetCtxMenuWithSelectArg ctxmenu4;
        private PouNetCtxMenuWithSelectInputs ctxmenu5;
        private PouNetCtxMenuWithSelectOutputs ctxmenu6;
        private PouNetCtxMenuWithSelectHLine ctxmenu7;
        /// <summary>
        /// Both timers exist only while the control is visible: OnPropertyChanged creates them when
        /// it is shown and disposes them when it is hidden.
        /// </summary>
        private DispatcherTimer ticktimer;
        private DispatcherTimer timer;
        private ToolTip errortooltip = new ToolTip();
        /// <summary>
        /// First and last network indices currently bound to the pool. OnTimer moves them step by
        /// step from their previous values, and MeasureSize resets both to 0.
        /// </summary>
        private int neti0 = 0, neti1 = 0;

        /// <summary>
        /// Moves UI_Value out of CV_Networks and passes it to App.MW.Add with 4 as the first
        /// argument; UI_Value_FollowLocation then adds App.MW.GetPos(4, SV_Networks) to the box's
        /// rectangle. After the move, the box's Parent is no longer CV_Networks, so later calls do
        /// nothing.
        /// </summary>
        private void CV_Networks_CastOut() {
            if (this.UI_Value.Parent == this.CV_Networks) {
                this.CV_Networks.Children.Remove(this.UI_Value);
                App.MW.Add(4, this.UI_Value);
            }
        }
        /// <summary>
        /// Runs when the control is hidden. It closes the box and zeroes both tick counters, so the
        /// box starts its animation from the closed state when shown again.
        /// </summary>
        private void CV_Networks_HideAll() {
            this.IsValBoxOpened = false;
            this.UI_Value.Tick = 0;
            this.UI_Value.TickList = 0;
            this.UI_Value.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Places UI_Value over the object being edited. RectOut is the unit's rectangle shifted by
        /// App.MW.GetPos; RectIn is the judge zone relative to that unit. Example: a unit at (40,
        /// 10) in a network with netys entry 300, vertical scroll 120, no horizontal scroll and
        /// GetPos (5, 60) gets X = 40 + LeftButtonWidth + ContentMargin.Left + 5 and Y = 10 + 300 +
        /// ContentMargin.Top − 120 + 60. If any piece is missing, the method returns and the
        /// previous rectangles stay.
        /// </summary>
        private void UI_Value_FollowLocation() {
            if (!this.IsValBoxOpened) { return; }
            IPouUnit unit = this.UI_Value.Unit;
            IPouArg core = this.UI_Value.Core;
            if (unit == null) { return; }
            IPouNet net = unit.Network;
            if (net == null) { return; }
            PouViewObject coreview = core?.View as PouViewObject;
            PouViewObject unitview = unit.View as PouViewObject;
            if (unitview == null) { return; }
            IPouJudgeZone judge = null;
            // Edit mode anchors on the argument's Center zone and needs both the argument and its
            // view. BlockName and UnitName modes both anchor on the unit's RectName zone, with the
            // unit view standing in for the argument view.
            if (this.UI_Value.Mode == Enum_PouValueBox.Edit) {
                if (core == null) { return; }
                if (coreview == null) { return; }
                judge = coreview.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouJudgeZone.Center);
            } else if (this.UI_Value.Mode == Enum_PouValueBox.BlockName) {
                coreview = unitview;
                judge = coreview.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouJudgeZone.RectName);
            } else if (this.UI_Value.Mode == Enum_PouValueBox.UnitName) {
                coreview = unitview;
                judge = coreview.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouJudgeZone.RectName);
            }
            if (coreview == null) { return; }
            if (judge == null) { return; }
            Rect rectout = unitview.GetLocation();
            Rect rectin = new Rect();
            Point offset = App.MW.GetPos(4, this.SV_Networks);
            rectout.X += PouNetView.LeftButtonWidth;
            rectout.X += PouNetView.ContentMargin.Left;
            // netys is indexed by net.ID, so MeasureSize must have run since networks were added
            // or removed for this entry to match the network.
            rectout.Y += this.netys[net.ID];
            rectout.Y += PouNetView.ContentMargin.Top;
            // The scroll offsets are subtracted because netys and unit locations are canvas
            // coordinates, while UI_Value no longer sits inside the scrolled CV_Networks.
            rectout.X -= this.SV_Networks.HorizontalOffset;
            rectout.Y -= this.SV_Networks.VerticalOffset;
            rectout.X += offset.X;
            rectout.Y += offset.Y;
            rectin.Width = judge.Rect.Width;
            rectin.Height = judge.Rect.Height;
            rectin.X += judge.Rect.X;
            rectin.Y += judge.Rect.Y;
            // An argument's judge zone is relative to the argument view, so the argument's offset
            // inside the unit is added to make RectIn relative to the unit, the same as RectOut.
            if (coreview != unitview) {
                rectin.X += coreview.Rect.X;
                rectin.Y += coreview.Rect.Y;
            }
            this.UI_Value.RectOut = rectout;
            this.UI_Value.RectIn = rectin;
        }
        /// <summary>
        /// Each StartEdit method sets the mode and target before opening the box, because
        /// OnIsValBoxOpenedChanged and the tick timer read them. If the box is already open, the
        /// FollowLocation call moves it at once. If the box is closed, FollowLocation returns
        /// immediately and the tick timer positions the box within 10 ms of opening.
        /// </summary>
        public void StartEdit(IPouArg arg) {
            this.UI_Value.Mode = Enum_PouValueBox.Edit;
            this.UI_Value.Core = arg;
            this.UI_Value_FollowLocation();
            this.IsValBoxOpened = true;
        }
        public void StartEditBlockName(IPouUnit unit) {
            this.UI_Value.Mode = Enum_PouValueBox.BlockName;
            this.UI_Value.Unit = unit;
            this.UI_Value_FollowLocation();
            this.IsValBoxOpened = true;
        }
        public void StartEditName(IPouUnit unit) {
            this.UI_Value.Mode = Enum_PouValueBox.UnitName;
            this.UI_Value.Unit = unit;
            this.UI_Value_FollowLocation();
            this.IsValBoxOpened = true;
        }
        /// <summary>
        /// Chooses the edit mode from the caret. An argument under an Obj caret edits its value; a
        /// unit under a BlockName caret edits the block name; a Block unit under an Obj caret edits
        /// the unit name. Any other caret leaves the box closed.
        /// </summary>
        public void StartEditFromCaret() {
            if (this.Core == null) { return; }
            if (this.Core.Caret == null) { return; }
            if (this.Core.Caret.Obj is IPouArg && this.Core.Caret.E == Enum_PouCaret.Obj) {
                this.StartEdit((IPouArg)this.Core.Caret.Obj);
            } else if (this.Core.Caret.Obj is IPouUnit && this.Core.Caret.E == Enum_PouCaret.BlockName) {
                this.StartEditBlockName((IPouUnit)this.Core.Caret.Obj);
            } else if (this.Core.Caret.Obj is IPouUnit && this.Core.Caret.E == Enum_PouCaret.Obj && ((IPouUnit)this.Core.Caret.Obj).LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                this.StartEditName((IPouUnit)this.Core.Caret.Obj);
            }
        }
        /// <summary>
        /// Typing while the box is closed first tries to open it at the caret. If the caret fits
        /// none of StartEditFromCaret's cases, the text is dropped.
        /// </summary>
        public void AppendInputFromCaret(string text) {
            if (!this.IsValBoxOpened) { this.StartEditFromCaret(); }
            if (!this.IsValBoxOpened) { return; }
            this.UI_Value.AppendPreviewInput(text);
        }
        /// <summary>
        /// Moves the caret one step in dir. A caret centered on a branch is handled on its own:
        /// Left enters branch[0] and Right enters branch[1]. Up and Down do nothing there, but the
        /// method still returns.
        /// </summary>
        public void MoveCaret(Enum_PouDirection dir) {
            if (this.Core == null) { return; }
            IPouCaret caret = this.Core.Caret;
            if (caret == null) { return; }
            if (caret.E == Enum_PouCaret.Null) { return; }
            IPouArg arg = null, arg2 = null;
            IPouSequ branch = caret.GetCenteredBranch();
            if (branch != null) {
                IPouObj target;
                // start begins as Network so that Arrive can overwrite it with the caret kind of
                // the object it lands on.
                Enum_PouCaret start = Enum_PouCaret.Network;
                switch (dir) {
                    case Enum_PouDirection.Left:
                        target = Arrive(branch[0], Enum_PouDirection.Left, ref start, 0, false);
                        if (target != null) { this.Core.MoveCaret(target, start); }
                        break;
                    case Enum_PouDirection.Right:
                        target = Arrive(branch[1], Enum_PouDirection.Right, ref start, 0, false);
                        if (target != null) { this.Core.MoveCaret(target, start); }
                        break;
                }
                return;
            }
            if (caret.Obj is IPouUnit) {
                IPouUnit unit = (IPouUnit)caret.Obj;
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                    for (int i = 0; i < unit.Count; i++) {
                        IPouObj child = unit[i];
                        if (child is IPouArg) {
                            IPouArg argchild = (IPouArg)child;
                            if (arg == null && argchild.IsInput) { arg = argchild; }
                            if (arg2 == null && argchild.IsOutput) { arg2 = argchild; }
                        }
                    }
                }
            }
            // With the box open, the caret first goes back to the box's target and the box closes
            // without IvValueYes. The typed text is therefore not applied, and the step starts
            // from the object that was being edited.
            if (this.IsValBoxOpened) {
                if (this.UI_Value.Mode == Enum_PouValueBox.Edit || this.UI_Value.Mode == Enum_PouValueBox.WriteValue) {
                    this.Core.MoveCaret(this.UI_Value.Core, Enum_PouCaret.Obj);
                } else if (this.UI_Value.Mode == Enum_PouValueBox.BlockName) {
                    this.Core.MoveCaret(this.UI_Value.Unit, Enum_PouCaret.BlockName);
                } else if (this.UI_Value.Mode == Enum_PouValueBox.UnitName) {
                    this.Core.MoveCaret(this.UI_Value.Unit, Enum_PouCaret.Obj);
                }
                this.IsValBoxOpened = false;
                Keyboard.Focus(this);
            }
            // GetNear returns null when there is no neighbour in dir, and then the caret stays
            // where it is.
            if (this.Core.Caret.Obj != null) {
                IPouObj nextobj = this.Core.Caret.Obj;
                Enum_PouCaret nextcaret = this.Core.Caret.E;
                nextobj = GetNear(nextobj, dir, ref nextcaret, 0);
                if (nextobj != null) {
                    this.Core.MoveCaret(nextobj, nextcaret);
                }
            }
        }
        /// <summary>
        /// Grows or shrinks the selected range of a sequence. i and c are the range's start and
        /// count; IsOriginRight means the right (or lower) end is anchored, so key presses change
        /// the other end. Example: for an And sequence with i = 2, c = 1 and a right origin, Left
        /// calls RangeCaret(sequ, 1, 2, true), selecting children 1..2; a following Right shrinks
        /// the range back to 2..2. Only LD style is handled, and nothing happens while the box is
        /// open.
        /// </summary>
        public void ShiftCaret(Enum_PouDirection dir) {
            if (this.Core == null) { return; }
            IPouCaret caret = this.Core.Caret;
            if (caret == null) { return; }
            if (caret.E == Enum_PouCaret.Null) { return; }
            if (caret.Obj == null) { return; }
            if (this.IsValBoxOpened) { return; }
            // A caret centered on a branch has no range to extend, so this falls back to a plain
            // move.
            if (caret.GetCenteredBranch() != null) {
                this.MoveCaret(dir);
                return;
            }
            IPouObj obj = caret.Obj;
            int i = caret.SequStart;
            int c = caret.SequCount;
            bool right = caret.IsOriginRight;
            bool left = !right;
            while (obj != null) {
                if (obj is IPouSequ) {
                    IPouSequ sequ = (IPouSequ)obj;
                    if (this.Core.ProgStyle == Enum_PouProgStyle.LD) {
                        // Left and Right resize ranges in And sequences; Up and Down resize them
                        // in Or and Parallel sequences.
                        if (sequ.E == Enum_PouObj.And) {
                            if (dir == Enum_PouDirection.Left & right & i - 1 >= 0) {
                                this.Core.RangeCaret(sequ, i - 1, c + 1, true);
                                break;
                            } else if (dir == Enum_PouDirection.Right & left & i + c < sequ.Count) {
                                this.Core.RangeCaret(sequ, i, c + 1, false);
                                break;
                            } else if (dir == Enum_PouDirection.Left & !right & c > 1) {
                                this.Core.RangeCaret(sequ, i, c - 1, false);
                                break;
                            } else if (dir == Enum_PouDirection.Right & !left & c > 1) {
                                this.Core.RangeCaret(sequ, i + 1, c - 1, true);
                                break;
                            }
                        }
                        // && binds tighter than ||, so this test covers every Or, but a Parallel
                        // only when i > 0. ni keeps Up from pulling child 0 of a Parallel into the
                        // range.
                        if (sequ.E == Enum_PouObj.Or || sequ.E == Enum_PouObj.Parallel && i > 0) {
                            int ni = sequ.E == Enum_PouObj.Parallel ? 1 : 0;
                            if (dir == Enum_PouDirection.Up & right & i - 1 >= ni) {
                                this.Core.RangeCaret(sequ, i - 1, c + 1, true);
                                break;
                            } else if (dir == Enum_PouDirection.Down & left & i + c < sequ.Count) {
                                this.Core.RangeCaret(sequ, i, c + 1, false);
                                break;
                            } else if (dir == Enum_PouDirection.Up & !right & c > 1) {
                                this.Core.RangeCaret(sequ, i, c - 1, false);
                                break;
                            } else if (dir == Enum_PouDirection.Down & !left & c > 1) {
                                this.Core.RangeCaret(sequ, i + 1, c - 1, true);
                                break;
                            }
                        }
                    }
                }
                // When nothing fits at this level, the range becomes the current object alone
                // inside its parent (c = 1, both ends free), and the loop tries again one level
                // up. Because c is 1 there, only growing is possible. The loop stops at the first
                // parent that is not a sequence.
                if (obj.Parent is IPouSequ) {
                    IPouSequ sequ = (IPouSequ)obj.Parent;
                    i = sequ.IndexOf(obj);
                    c = 1;
                    right = left = true;
                    obj = sequ;
                } else {
                    obj = null;
                    break;
                }
            }
        }
        /// <summary>
        /// Finds the object next to obj in dir and sets enumcaret to the part of it the caret
        /// should mark. Caret-specific cases come first and return on the first match. Next, obj's
        /// position inside an And, Or or Parallel parent decides. If nothing fits, the search
        /// repeats on the parent with a Null caret. The result is null only when obj has no parent
        /// and nothing matched. location carries the index of the column or row being left, so
        /// Arrive can keep it.
        /// </summary>
        public IPouObj GetNear(IPouObj obj, Enum_PouDirection dir, ref Enum_PouCaret enumcaret, int location = 0) {
            // For a unit, argin and argout come from InputChild and OutputChild, or else from the
            // first input and output arguments among its children. They serve the Left and Right
            // exits in the later cases.
            IPouArg argin = null;
            IPouArg argout = null;
            if (obj is IPouUnit) {
                IPouUnit unit = (IPouUnit)obj;
                argin = unit.InputChild as IPouArg;
                argout = unit.OutputChild as IPouArg;
                for (int i = 0; i < unit.Count; i++) {
                    IPouObj child = unit[i];
                    if (child is IPouArg) {
                        IPouArg arg = (IPouArg)child;
                        if (argin == null && arg.IsInput) { argin = arg; }
                        if (argout == null && arg.IsOutput) { argout = arg; }
                        if (argin != null && argout != null) { break; }
                    }
                }
            }
            if (enumcaret == Enum_PouCaret.Obj && obj is IPouArg && obj.Parent is IPouUnit) {
                IPouArg arg = (IPouArg)obj;
                IPouUnit unit = (IPouUnit)obj.Parent;
                // Navigation treats child 0 of a contact or coil as above the unit and child 1 as
                // below it. Leaving child 0 downward or child 1 upward therefore returns to the
                // unit itself.
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Contact || unit.LDBaseLogic.E == Enum_LDBaseLogic.Coil) {
                    if (arg == unit[0] && dir == Enum_PouDirection.Down) {
                        enumcaret = Enum_PouCaret.Network;
                        return unit;
                    }
                    if (arg == unit[1] && dir == Enum_PouDirection.Up) {
                        enumcaret = Enum_PouCaret.Network;
                        return unit;
                    }
                }
                // From the value of a block argument, Right on an input or Left on an output moves
                // to the same argument with a Network caret.
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                    if (arg.IsInput && dir == Enum_PouDirection.Right) {
                        enumcaret = Enum_PouCaret.Network;
                        return arg;
                    }
                    if (arg.IsOutput && dir == Enum_PouDirection.Left) {
                        enumcaret = Enum_PouCaret.Network;
                        return arg;
                    }
                }
                // Up and Down step through the block's inputs, or its outputs, in child order.
                // Reaching an EN input above lands on the unit's In caret, and reaching an ENO
                // output above lands on its Out caret. A neighbour with an Ex is entered through
                // Arrive; otherwise the neighbour's value is selected.
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                    List<IPouObj> inputs = new List<IPouObj>();
                    List<IPouObj> outputs = new List<IPouObj>();
                    for (int i = 0; i < unit.Count; i++) {
                        IPouObj child = unit[i];
                        if (child is IPouArg) {
                            if (((IPouArg)child).IsInput) { inputs.Add(child); }
                            if (((IPouArg)child).IsOutput) { outputs.Add(child); }
                        }
                    }
                    if (arg.IsInput) {
                        int ix = inputs.IndexOf(arg);
                        if (ix >= 0) {
                            if (ix > 0 && dir == Enum_PouDirection.Up && inputs[ix - 1] is IPouArg) {
                                IPouArg beforearg = (IPouArg)inputs[ix - 1];
                                if (beforearg.IsEN) {
                                    enumcaret = Enum_PouCaret.In;
                                    return unit;
                                }
                                if (beforearg.Ex != null) {
                                    return Arrive(beforearg.Ex, dir, ref enumcaret);
                                }
                                enumcaret = Enum_PouCaret.Obj;
                                return beforearg;
                            }
                            if (ix + 1 < inputs.Count() && dir == Enum_PouDirection.Down && inputs[ix + 1] is IPouArg) {
                                IPouArg beforearg = (IPouArg)inputs[ix + 1];
                                if (beforearg.Ex != null) {
                                    return Arrive(beforearg.Ex, dir, ref enumcaret);
                                }
                                enumcaret = Enum_PouCaret.Obj;
                                return beforearg;
                            }
                        }
                    }
                    if (arg.IsOutput) {
                        int ix = outputs.IndexOf(arg);
                        if (ix >= 0) {
                            if (ix > 0 && dir == Enum_PouDirection.Up && outputs[ix - 1] is IPouArg) {
                                IPouArg beforearg = (IPouArg)outputs[ix - 1];
                                if (beforearg.IsENO) {
                                    enumcaret = Enum_PouCaret.Out;
                                    return unit;
                                }
                                if (beforearg.Ex != null) {
                                    return Arrive(beforearg.Ex, dir, ref enumcaret);
                                }
                                enumcaret = Enum_PouCaret.Obj;
                                return beforearg;
                            }
                            if (ix + 1 < outputs.Count() && dir == Enum_PouDirection.Down && outputs[ix + 1] is IPouArg) {
                                IPouArg beforearg = (IPouArg)outputs[ix + 1];
                                if (beforearg.Ex != null) {
                                    return Arrive(beforearg.Ex, dir, ref enumcaret);
                                }
                                enumcaret = Enum_PouCaret.Obj;
                                return beforearg;
                            }
                        }
                    }
                }
            }
            // With a Network caret on a block argument: Left on an input or Right on an output
            // reaches the argument's value when it has no Ex and is neither EN nor ENO, or enters
            // Ex when it has one. The opposite direction returns to the block with a Network
            // caret. Up and Down step to the neighbouring input or output, also with a Network
            // caret.
            if (enumcaret == Enum_PouCaret.Network && obj is IPouArg && obj.Parent is IPouUnit) {
                IPouArg arg = (IPouArg)obj;
                IPouUnit unit = (IPouUnit)obj.Parent;
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                    if (arg.Ex == null && !arg.IsEN && !arg.IsENO) {
                        if (arg.IsInput && dir == Enum_PouDirection.Left) {
                            enumcaret = Enum_PouCaret.Obj;
                            return arg;
                        }
                        if (arg.IsOutput && dir == Enum_PouDirection.Right) {
                            enumcaret = Enum_PouCaret.Obj;
                            return arg;
                        }
                    }
                    if (arg.Ex != null) {
                        if (arg.IsInput && dir == Enum_PouDirection.Left) {
                            return Arrive(arg.Ex, dir, ref enumcaret);
                        }
                        if (arg.IsOutput && dir == Enum_PouDirection.Right) {
                            return Arrive(arg.Ex, dir, ref enumcaret);
                        }
                    }
                    if (arg.IsInput && dir == Enum_PouDirection.Right) {
                        enumcaret = Enum_PouCaret.Network;
                        return arg.Parent;
                    }
                    if (arg.IsOutput && dir == Enum_PouDirection.Left) {
                        enumcaret = Enum_PouCaret.Network;
                        return arg.Parent;
                    }
                    if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                        List<IPouObj> inputs = new List<IPouObj>();
                        List<IPouObj> outputs = new List<IPouObj>();
                        for (int i = 0; i < unit.Count; i++) {
                            IPouObj child = unit[i];
                            if (child is IPouArg) {
                                if (((IPouArg)child).IsInput) { inputs.Add(child); }
                                if (((IPouArg)child).IsOutput) { outputs.Add(child); }
                            }
                        }
                        if (arg.IsInput) {
                            int ix = inputs.IndexOf(arg);
                            if (ix >= 0) {
                                if (ix > 0 && dir == Enum_PouDirection.Up) {
                                    enumcaret = Enum_PouCaret.Network;
                                    return inputs[ix - 1];
                                }
                                if (ix + 1 < inputs.Count() && dir == Enum_PouDirection.Down) {
                                    enumcaret = Enum_PouCaret.Network;
                                    return inputs[ix + 1];
                                }
                            }
                        }
                        if (arg.IsOutput) {
                            int ix = outputs.IndexOf(arg);
                            if (ix >= 0) {
                                if (ix > 0 && dir == Enum_PouDirection.Up) {
                                    enumcaret = Enum_PouCaret.Network;
                                    return outputs[ix - 1];
                                }
                                if (ix + 1 < outputs.Count() && dir == Enum_PouDirection.Down) {
                                    enumcaret = Enum_PouCaret.Network;
                                    return outputs[ix + 1];
                                }
                            }
                        }
                    }
                }
            }
            // With a Network caret on a unit: a contact or coil goes Up to child 0 or Down to
            // child 1 when that child exists, and a block goes Left or Right to its first input or
            // output. Any unit not handled by these checks goes Up to its own Obj caret.
            if (enumcaret == Enum_PouCaret.Network && obj is IPouUnit) {
                IPouUnit unit = (IPouUnit)obj;
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Contact || unit.LDBaseLogic.E == Enum_LDBaseLogic.Coil) {
                    if (unit.Count > 0 && dir == Enum_PouDirection.Up) {
                        enumcaret = Enum_PouCaret.Obj;
                        return unit[0];
                    }
                    if (unit.Count > 1 && dir == Enum_PouDirection.Down) {
                        enumcaret = Enum_PouCaret.Obj;
                        return unit[1];
                    }
                }
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                    IPouArg inp = null;
                    IPouArg outp = null;
                    for (int i = 0; i < unit.Count; i++) {
                        IPouObj child = unit[i];
                        if (child is IPouArg) {
                            IPouArg arg = (IPouArg)child;
                            if (inp == null && arg.IsInput) { inp = arg; }
                            if (outp == null && arg.IsOutput) { outp = arg; }
                            if (inp != null && outp != null) { break; }
                        }
                    }
                    if (inp != null && dir == Enum_PouDirection.Left) {
                        enumcaret = Enum_PouCaret.Network;
                        return inp;
                    }
                    if (outp != null && dir == Enum_PouDirection.Right) {
                        enumcaret = Enum_PouCaret.Network;
                        return outp;
                    }
                }
                if (dir == Enum_PouDirection.Up) {
                    enumcaret = Enum_PouCaret.Obj;
                    return unit;
                }
            }
            // From a unit's Obj caret, Up reaches BlockName only when the name is non-empty, and
            // Down returns to the Network caret. On a block, Left leads to argin and Right to
            // argout.
            if (enumcaret == Enum_PouCaret.Obj && obj is IPouUnit) {
                IPouUnit unit = (IPouUnit)obj;
                if (dir == Enum_PouDirection.Up && !string.IsNullOrEmpty(unit.BlockName)) {
                    enumcaret = Enum_PouCaret.BlockName;
                    return obj;
                }
                if (dir == Enum_PouDirection.Down) {
                    enumcaret = Enum_PouCaret.Network;
                    return obj;
                }
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                    if (argin != null && dir == Enum_PouDirection.Left) {
                        enumcaret = Enum_PouCaret.Network;
                        return argin;
                    }
                    if (argout != null && dir == Enum_PouDirection.Right) {
                        enumcaret = Enum_PouCaret.Network;
                        return argout;
                    }
                }
            }
            if (enumcaret == Enum_PouCaret.BlockName && obj is IPouUnit) {
                IPouUnit unit = (IPouUnit)obj;
                if (dir == Enum_PouDirection.Down) {
                    enumcaret = Enum_PouCaret.Obj;
                    return unit;
                }
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                    if (argin != null && dir == Enum_PouDirection.Left) {
                        enumcaret = Enum_PouCaret.Network;
                        return argin;
                    }
                    if (argout != null && dir == Enum_PouDirection.Right) {
                        enumcaret = Enum_PouCaret.Network;
                        return argout;
                    }
                }
            }
            // Leaving the In caret to the right, or the Out caret to the left, enters the same
            // unit with ignorehline set, so Arrive does not stop at In or Out again.
            if (enumcaret == Enum_PouCaret.In && dir == Enum_PouDirection.Right) {
                return Arrive(obj, dir, ref enumcaret, 0, true);
            }
            if (enumcaret == Enum_PouCaret.Out && dir == Enum_PouDirection.Left) {
                return Arrive(obj, dir, ref enumcaret, 0, true);
            }
            // Inside an And, Left and Right step to the neighbouring sibling. Starting from In or
            // Out passes ignorehline, so the move lands past the sibling's facing In or Out caret.
            // Up and Down are handed to the And itself, with this child's index as location.
            if (obj.Parent is IPouSequ && obj.Parent.E == Enum_PouObj.And) {
                IPouSequ parentser = (IPouSequ)obj.Parent;
                int ser_i = parentser.IndexOf(obj);
                bool shiftnet = false;
                if (enumcaret == Enum_PouCaret.In) { shiftnet = true; }
                if (enumcaret == Enum_PouCaret.Out) { shiftnet = true; }
                if (dir == Enum_PouDirection.Left && ser_i > 0) {
                    IPouObj target = parentser[ser_i - 1];
                    if (target != null) { return Arrive(target, dir, ref enumcaret, location, shiftnet); }
                }
                if (dir == Enum_PouDirection.Right && ser_i < parentser.Count - 1) {
                    IPouObj target = parentser[ser_i + 1];
                    if (target != null) { return Arrive(target, dir, ref enumcaret, location, shiftnet); }
                }
                // Example: from child 2 of an And that is branch 0 of an Or, Down calls GetNear on
                // the And with location 2. The Or case then arrives at branch 1, and if that
                // branch is an And, Arrive picks its child 2, or child 0 when that gives null.
                if (dir == Enum_PouDirection.Up || dir == Enum_PouDirection.Down) {
                    enumcaret = Enum_PouCaret.Network;
                    return this.GetNear(obj.Parent, dir, ref enumcaret, ser_i);
                }
            }
            // Inside an Or, Up and Down step to the neighbouring branch and keep location. Left
            // and Right are handed to the Or itself, with this branch's index.
            if (obj.Parent is IPouSequ && obj.Parent.E == Enum_PouObj.Or) {
                IPouSequ parentpar = (IPouSequ)obj.Parent;
                int par_i = parentpar.IndexOf(obj);
                if (dir == Enum_PouDirection.Up && par_i > 0) {
                    IPouObj target = parentpar[par_i - 1];
                    if (target != null) { return Arrive(target, dir, ref enumcaret, location); }
                }
                if (dir == Enum_PouDirection.Down && par_i < parentpar.Count - 1) {
                    IPouObj target = parentpar[par_i + 1];
                    if (target != null) { return Arrive(target, dir, ref enumcaret, location); }
                }
                if (dir == Enum_PouDirection.Left || dir == Enum_PouDirection.Right) {
                    enumcaret = Enum_PouCaret.Network;
                    return this.GetNear(obj.Parent, dir, ref enumcaret, par_i);
                }
            }
            // In a Parallel, Right from child 0, or Left from any later child, selects the
            // Parallel itself with a Network caret. Up and Down move only among children 1 and
            // later, so child 1 cannot go Up into child 0.
            if (obj.Parent is IPouSequ && obj.Parent.E == Enum_PouObj.Parallel) {
                IPouSequ parentpar = (IPouSequ)obj.Parent;
                int par_i = parentpar.IndexOf(obj);
                if (par_i == 0 && dir == Enum_PouDirection.Right) {
                    enumcaret = Enum_PouCaret.Network;
                    return parentpar;
                }
                if (par_i > 0 && dir == Enum_PouDirection.Left) {
                    enumcaret = Enum_PouCaret.Network;
                    return parentpar;
                }
                if (par_i > 1 && dir == Enum_PouDirection.Up) {
                    return Arrive(parentpar[par_i - 1], dir, ref enumcaret, location);
                }
                if (par_i > 0 && par_i < parentpar.Count - 1 && dir == Enum_PouDirection.Down) {
                    return Arrive(parentpar[par_i + 1], dir, ref enumcaret, location);
                }
            }
            // An object inside an argument's Ex leaves toward the block with Right from an input
            // or Left from an output, landing on the argument with a Network caret.
            if (obj.Parent is IPouArg) {
                IPouArg arg = (IPouArg)obj.Parent;
                if (arg.IsInput && dir == Enum_PouDirection.Right) {
                    enumcaret = Enum_PouCaret.Network;
                    return arg;
                }
                if (arg.IsOutput && dir == Enum_PouDirection.Left) {
                    enumcaret = Enum_PouCaret.Network;
                    return arg;
                }
            }
            // A unit whose first input or output has an Ex is left through that Ex.
            if (argin?.Ex != null && dir == Enum_PouDirection.Left) {
                return Arrive(argin.Ex, dir, ref enumcaret, location);
            }
            if (argout?.Ex != null && dir == Enum_PouDirection.Right) {
                return Arrive(argout.Ex, dir, ref enumcaret, location);
            }
            // The Null caret makes the parent's search skip every caret-specific case and use only
            // the parent's position in its own parent.
            if (obj.Parent != null) {
                enumcaret = Enum_PouCaret.Null;
                return GetNear(obj.Parent, dir, ref enumcaret);
            }
            return null;
        }
        /// <summary>
        /// Descends into obj as the caret enters it moving in dir, returns the object to mark and
        /// sets enumcaret on the way. Moving Left picks the last child of an And, and moving Up
        /// picks the last branch of an Or; the crosswise direction picks child location. Units stop
        /// at their Out or In caret unless ignorehline is set. An object matching no case is
        /// returned unchanged, with enumcaret as it was. Example: an And of three units entered
        /// with Left yields the third unit with an Out caret.
        /// </summary>
        public IPouObj Arrive(IPouObj obj, Enum_PouDirection dir, ref Enum_PouCaret enumcaret, int location = 0, bool ignorehline = false) {
            if (obj == null) { return null; }
            if (obj is IPouSequ && obj.E == Enum_PouObj.And) {
                IPouSequ ladder = (IPouSequ)obj;
                if (dir == Enum_PouDirection.Up || dir == Enum_PouDirection.Down) {
                    // The ?? falls back to child 0 when the indexer gives null for location.
                    return Arrive(ladder[location] ?? ladder[0], dir, ref enumcaret);
                }
                if (dir == Enum_PouDirection.Left) {
                    return Arrive(ladder[ladder.Count - 1], dir, ref enumcaret, location);
                }
                if (dir == Enum_PouDirection.Right) {
                    return Arrive(ladder[0], dir, ref enumcaret, location);
                }
            }
            if (obj is IPouSequ && obj.E == Enum_PouObj.Or) {
                IPouSequ serialnet = (IPouSequ)obj;
                if (dir == Enum_PouDirection.Left || dir == Enum_PouDirection.Right) {
                    return Arrive(serialnet[location] ?? serialnet[0], dir, ref enumcaret);
                }
                if (dir == Enum_PouDirection.Up) {
                    return Arrive(serialnet[serialnet.Count - 1], dir, ref enumcaret, location);
                }
                if (dir == Enum_PouDirection.Down) {
                    return Arrive(serialnet[0], dir, ref enumcaret, location);
                }
            }
            if (obj is IPouSequ && obj.E == Enum_PouObj.Parallel) {
                IPouSequ parallel = (IPouSequ)obj;
                if (dir == Enum_PouDirection.Up || dir == Enum_PouDirection.Down) {
                    return Arrive(parallel[location] ?? parallel[0], dir, ref enumcaret);
                }
                if (dir == Enum_PouDirection.Left) {
                    // Entering from the right selects the lower child just above location; a
                    // location of 0 selects the first child.
                    return Arrive(parallel[Math.Max(location - 1, 0)], dir, ref enumcaret);
                }
                if (dir == Enum_PouDirection.Right) {
                    return Arrive(parallel[0] ?? parallel[1], dir, ref enumcaret);
                }
            }
            // Any other sequence kind is entered at child 0.
            if (obj is IPouSequ) {
                IPouSequ sequ = (IPouSequ)obj;
                return Arrive(sequ[0], dir, ref enumcaret, location);
            }
            if (obj is IPouUnit) {
                IPouUnit unit = (IPouUnit)obj;
                if (!ignorehline) {
                    if (dir == Enum_PouDirection.Left) {
                        enumcaret = Enum_PouCaret.Out;
                        return unit;
                    }
                    if (dir == Enum_PouDirection.Right) {
                        enumcaret = Enum_PouCaret.In;
                        return unit;
                    }
                }
                // Moving Down enters a contact or coil at child 0, and moving Up enters at child
                // 1. This matches GetNear's treatment of child 0 as above and child 1 as below.
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Contact || unit.LDBaseLogic.E == Enum_LDBaseLogic.Coil) {
                    if (unit.Count > 0 && dir == Enum_PouDirection.Down) {
                        enumcaret = Enum_PouCaret.Obj;
                        return unit[0];
                    }
                    if (unit.Count > 1 && dir == Enum_PouDirection.Up) {
                        enumcaret = Enum_PouCaret.Obj;
                        return unit[1];
                    }
                }
                // A block is entered at its first input when moving Right and at its first output
                // when moving Left, both with a Network caret. Up, Down, and blocks without such
                // an argument fall through to the unit's Network caret.
                if (unit.LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                    IPouArg inp = null;
                    IPouArg outp = null;
                    for (int i = 0; i < unit.Count; i++) {
                        IPouObj child = unit[i];
                        if (child is IPouArg) {
                            IPouArg arg = (IPouArg)child;
                            if (inp == null && arg.IsInput) { inp = arg; }
                            if (outp == null && arg.IsOutput) { outp = arg; }
                            if (inp != null && outp != null) { break; }
                        }
                    }
                    if (inp != null && dir == Enum_PouDirection.Right) {
                        enumcaret = Enum_PouCaret.Network;
                        return inp;
                    }
                    if (outp != null && dir == Enum_PouDirection.Left) {
                        enumcaret = Enum_PouCaret.Network;
                        return outp;
                    }
                }
                enumcaret = Enum_PouCaret.Network;
                return unit;
            }
            // Left from an IPouFrom returns its parent, and Right jumps on to its To. IPouTo
            // mirrors this, so a From and its To are crossed in one step.
            if (obj is IPouFrom) {
                IPouFrom from = (IPouFrom)obj;
                if (dir == Enum_PouDirection.Left) {
                    enumcaret = Enum_PouCaret.Network;
                    return from.Parent;
                }
                if (dir == Enum_PouDirection.Right) {
                    return Arrive(from.To, dir, ref enumcaret, location, ignorehline);
                }
            }
            if (obj is IPouTo) {
                IPouTo to = (IPouTo)obj;
                switch (dir) {
                    case Enum_PouDirection.Left:
                        return Arrive(to.From, dir, ref enumcaret, location, ignorehline);
                    case Enum_PouDirection.Right:
                        enumcaret = Enum_PouCaret.Network;
                        return to.Parent;
                }
            }
            return obj;
        }
        /// <summary>
        /// Picks the menu for the caret in a fixed order: an In or Out caret, a Parallel range not
        /// starting at child 0, any other range, a contact, coil or block unit, an argument, and
        /// finally the free menu for the caret's network. The block, argument and free menus
        /// receive their target before GetContextMenu is called.
        /// </summary>
        public void SwitchContextMenu() {
            IPouCaret caret = this.Core?.Caret;
            if (caret == null) { return; }
            if (caret.E == Enum_PouCaret.In || caret.E == Enum_PouCaret.Out) {
                this.ContextMenu = this.ctxmenu7.GetContextMenu();
                return;
            }
            if (caret.Sequ?.E == Enum_PouObj.Parallel && caret.SequStart > 0) {
                this.ContextMenu = this.ctxmenu6.GetContextMenu();
                return;
            }
            if (caret.Sequ != null) {
                this.ContextMenu = this.ctxmenu5.GetContextMenu();
                return;
            }
            if (caret.Obj is IPouUnit && ((IPouUnit)caret.Obj).LDBaseLogic.E == Enum_LDBaseLogic.Contact) {
                this.ContextMenu = this.ctxmenu1.GetContextMenu();
                return;
            }
            if (caret.Obj is IPouUnit && ((IPouUnit)caret.Obj).LDBaseLogic.E == Enum_LDBaseLogic.Coil) {
                this.ContextMenu = this.ctxmenu2.GetContextMenu();
                return;
            }
            if (caret.Obj is IPouUnit && ((IPouUnit)caret.Obj).LDBaseLogic.E == Enum_LDBaseLogic.Block) {
                this.ctxmenu3.Rect = caret.Obj;
                this.ContextMenu = this.ctxmenu3.GetContextMenu();
                return;
            }
            if (caret.Obj is IPouArg) {
                this.ctxmenu4.Arg = caret.Obj;
                this.ContextMenu = this.ctxmenu4.GetContextMenu();
                return;
            }
            this.ctxmenu0.Net = caret.Net;
            this.ContextMenu = this.ctxmenu0.GetContextMenu();
        }
        /// <summary>
        /// Computes netys and the canvas size for LD and FBD programs from child 0 of each network.
        /// Each network adds its view height plus the top and bottom margins; the width is the
        /// widest view plus LeftButtonWidth and both side margins. Example: heights 80 and 120 with
        /// margins of 4 give netys 0, 88, 216 and a canvas 216 high. For other styles netys is left
        /// empty.
        /// </summary>
        public void MeasureSize() {
            if (this.Core == null) { return; }
            double netwidth = 0;
            double netheight = 0;
            netys.Clear();
            if (this.Core.ProgStyle == Enum_PouProgStyle.LD || this.Core.ProgStyle == Enum_PouProgStyle.FBD) {
                for (int i = 0; i < this.Core.Count; i++) {
                    IPouObj child = this.Core[i][0];
                    netys.Add(netheight);
                    IPouViewObject childview = child != null ? PouViewObject.Create(child) : null;
                    double netwidtha = 0;
                    if (childview != null) {
                        netwidtha += childview.Rect.Width;
                    }
                    netwidtha += PouNetView.LeftButtonWidth;
                    netwidtha += PouNetView.ContentMargin.Left;
                    netwidtha += PouNetView.ContentMargin.Right;
                    netwidth = Math.Max(netwidth, netwidtha);
                    if (childview != null) {
                        netheight += childview.Rect.Height;
                    }
                    netheight += PouNetView.ContentMargin.Top;
                    netheight += PouNetView.ContentMargin.Bottom;
                }
                netys.Add(netheight);
                this.CV_Networks.Width = netwidth;
                this.CV_Networks.Height = netheight;
                // Both indices restart at 0 so that OnTimer's next run searches the new netys from
                // the top.
                this.neti0 = this.neti1 = 0;
            }
        }
        /// <summary>
        /// Resets the content of every pooled view that holds a network and repaints the caret and
        /// mouse overlays. It then measures again so that netys matches the current networks.
        /// </summary>
        public void UpdateView() {
            if (this.Core == null) { return; }
            if (this.Core.ProgStyle == Enum_PouProgStyle.LD || this.Core.ProgStyle == Enum_PouProgStyle.FBD) {
                foreach (PouNetView netview in this.netviews) {
                    if (netview.Core != null) {
                        netview.Reset();
                    }
                }
                this.UI_Caret.InvalidateVisual();
                this.UI_Mouse.InvalidateVisual();
            }
            this.MeasureSize();
        }
        /// <summary>
        /// Converts a rectangle relative to a network into CV_Networks coordinates by adding the
        /// button column, the content margin and the network's netys entry. A null network returns
        /// the rectangle unchanged. Unlike UI_Value_FollowLocation, no scroll or window offset is
        /// applied.
        /// </summary>
        public Rect TransformGlobal(IPouNet net, Rect rect) {
            if (net == null) { return rect; }
            rect.X += PouNetView.LeftButtonWidth;
            rect.X += PouNetView.ContentMargin.Left;
            rect.Y += netys[net.ID];
            rect.Y += PouNetView.ContentMargin.Top;
            return rect;
        }
        /// <summary>
        /// Only pooled views are updated; this method creates no views.
        /// </summary>
        public void ApplyFontAndColor() {
            foreach (PouNetView netview in this.netviews) {
                netview.UpdateColors();
            }
        }

        #region IMonitorViewport 実装
        /// <summary>
        /// Collects monitor elements only from networks currently shown in pooled views. The
        /// views and networks are read on the UI dispatcher because this getter may run on another
        /// thread.
        /// </summary>
        IEnumerable<IMonitorViewportElement> IMonitorViewport.Visibles {
            // Invoke blocks until the UI thread has filled the list, so the list is complete when
            // it is returned. Pooled views with a null Core are skipped.
            get {
                List<IMonitorViewportElement> list = new List<IMonitorViewportElement>();
                this.Dispatcher.Invoke(() => {
                    foreach (PouNetView netview in this.netviews) {
                        IPouNet net = netview.Core;
                        if (net != null) {
                            for (int c = 0; c < net.Count; c++) {
                                IPouObj child = net[c];
                                this._GatherMonitorViewport(list, child);
                            }
                        }
                    }
                });
                return list;
            }
        }
        /// <summary>
        /// Only ICsMonitorViewportElement values are forwarded, to their Parent's IvChanged; any
        /// other element is ignored.
        /// </summary>
        void IMonitorViewport.NoticeChange(IMonitorViewportElement vs) {
            if (vs is ICsMonitorViewportElement) {
                ((ICsMonitorViewportElement)vs).Parent.IvChanged();
            }
        }
        /// <summary>
        /// Walks sequences and units depth first, in child order. An argument with an Ex
        /// contributes only what is found inside that Ex; an argument without one contributes its
        /// Monitor's elements, if it has a Monitor.
        /// </summary>
        protected void _GatherMonitorViewport(List<IMonitorViewportElement> list, IPouObj obj) {
            if (obj is IPouSequ) {
                IPouSequ sequ = (IPouSequ)obj;
                for (int c = 0; c < sequ.Count; c++) {
                    IPouObj child = sequ[c];
                    _GatherMonitorViewport(list, child);
                }
            }
            if (obj is IPouUnit) {
                IPouUnit unit = (IPouUnit)obj;
                for (int c = 0; c < unit.Count; c++) {
                    IPouObj child = unit[c];
                    _GatherMonitorViewport(list, child);
                }
            }
            if (obj is IPouArg) {
                IPouArg arg = (IPouArg)obj;
                if (arg.Ex != null) {
                    _GatherMonitorViewport(list, arg.Ex);
                } else if (arg.Monitor != null) {
                    list.AddRange(arg.Monitor.GetViewportElements());
                }
            }
        }
        #endregion

        /// <summary>
        /// On each change from hidden to visible, new timers are created and started and UI_Value
        /// is moved out of the canvas. On each change from visible to hidden, the Tick handlers are
        /// detached, the timers are disposed and dropped, and the box is closed.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty) {
                if (!(bool)e.OldValue && (bool)e.NewValue) {
                    this.timer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    this.timer.Interval = TimeSpan.FromMilliseconds(200);
                    this.timer.Tick += this.OnTimer;
                    this.ticktimer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    this.ticktimer.Interval = TimeSpan.FromMilliseconds(10);
                    this.ticktimer.Tick += this.OnTickTimer;
                    this.timer.Start();
                    this.ticktimer.Start();
                    this.CV_Networks_CastOut();
                }
                if ((bool)e.OldValue && !(bool)e.NewValue) {
                    this.timer.Tick -= this.OnTimer;
                    this.ticktimer.Tick -= this.OnTickTimer;
                    App.MW.DisposeDispatcherTimer(this.timer);
                    App.MW.DisposeDispatcherTimer(this.ticktimer);
                    this.timer = null;
                    this.ticktimer = null;
                    this.CV_Networks_HideAll();
                }
            }
        }
        /// <summary>
        /// Sets the static PouViewObject.LD_NetworkMinWidth, shared by every view, to the control's
        /// width minus the button column and both side margins, but never below 320. Example: a
        /// 300-wide control whose button column and margins total 40 gets 320 rather than 260. The
        /// POU is then invalidated and the layout rebuilt.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
            base.OnRenderSizeChanged(sizeInfo);
            double width = sizeInfo.NewSize.Width;
            width -= PouNetView.LeftButtonWidth;
            width -= PouNetView.ContentMargin.Left;
            width -= PouNetView.ContentMargin.Right;
            PouViewObject.LD_NetworkMinWidth = Math.Max(320, width);
            this.Core?.InvalidateVisual();
            this.UpdateView();
        }
        private void OnTimer(object sender, EventArgs e) {
            #region ネットワークの出し入れ
            if (this.Core == null) { return; }
            if (this.Core.ProgStyle == Enum_PouProgStyle.LD || this.Core.ProgStyle == Enum_PouProgStyle.FBD) {
                // Clamping keeps the remembered indices valid after netys shrinks. The loops then
                // move neti0 and neti1 to the networks that contain the top (t0) and bottom (t1)
                // of the viewport. Example: with netys 0, 88, 216, 300, t0 = 100 and t1 = 250,
                // starting from 0 gives neti0 = 1 and neti1 = 2.
                this.neti0 = Math.Min(this.neti0, this.netys.Count() - 1);
                this.neti1 = Math.Min(this.neti1, this.netys.Count() - 1);
                double t0 = this.SV_Networks.VerticalOffset;
                double t1 = t0 + this.SV_Networks.ViewportHeight;
                while (this.neti0 > 0) {
                    if (this.netys[this.neti0] <= t0) { break; }
                    this.neti0--;
                }
                while (this.neti0 + 1 < this.netys.Count()) {
                    if (this.netys[this.neti0 + 1] >= t0) { break; }
                    this.neti0++;
                }
                while (this.neti1 > 0) {
                    if (this.netys[this.neti1] <= t1) { break; }
                    this.neti1--;
                }
                while (this.neti1 + 1 < this.netys.Count()) {
                    if (this.netys[this.neti1 + 1] >= t1) { break; }
                    this.neti1++;
                }
                // Pool entry c shows network neti0 + c at its netys offset, and the pool grows
                // when the range is larger than any before. In the example above, two views are
                // placed at 88 and 216.
                for (int c = 0; c <= this.neti1 - this.neti0; c++) {
                    if (this.netviews.Count() <= c) {
                        PouNetView netview = new PouNetView();
                        this.netviews.Add(netview);
                        this.CV_Networks.Children.Add(netview);
                    }
                    IPouNet net = this.Core[c + this.neti0];
                    PouNetView netview0 = this.netviews[c];
                    netview0.Core = net;
                    // A view whose network is null is collapsed rather than removed.
                    netview0.Visibility = net != null ? Visibility.Visible : Visibility.Collapsed;
                    Canvas.SetTop(netview0, this.netys[c + this.neti0]);
                }
                // Entries beyond the range are unbound and collapsed but kept for reuse.
                for (int c = Math.Max(0, this.neti1 - this.neti0 + 1); c < this.netviews.Count(); c++) {
                    PouNetView netview = this.netviews[c];
                    netview.Core = null;
                    netview.Visibility = Visibility.Collapsed;
                }
            }
            #endregion
            #region モニタの更新
            if (this.IsMonitor) {
                // Only networks in the visible range with IsValueInvalidated are refreshed;
                // netviews[c - neti0] is the view that was bound to network c just above.
                for (int c = this.neti0; c <= this.neti1; c++) {
                    IPouNet net = this.Core[c];
                    if (net != null && net.IsValueInvalidated) {
                        net.AnalogMonitor();
                        this.netviews[c - this.neti0].UpdateMonitor();
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Runs every 10 ms. While the box is open, both counters rise by one per tick up to
        /// TickMax and the box is re-placed, so it follows scrolling; while it is closed they fall
        /// to 0. Example: with TickMax 20, a full open takes about 200 ms.
        /// </summary>
        private void OnTickTimer(object sender, EventArgs e) {
            if (this.IsValBoxOpened) {
                this.UI_Value.Tick = Math.Min(this.UI_Value.Tick + 1, this.UI_Value.TickMax);
                this.UI_Value.TickList = Math.Min(this.UI_Value.TickList + 1, this.UI_Value.TickMax);
                this.UI_Value_FollowLocation();
            } else {
                this.UI_Value.Tick = Math.Max(this.UI_Value.Tick - 1, 0);
                this.UI_Value.TickList = Math.Max(this.UI_Value.TickList - 1, 0);
            }
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            IMCommand cmd = MCommand.Get(e.Command);
            // Commands are disabled when there is no Core; otherwise Core decides.
            e.CanExecute = this.Core?.CanExecute(cmd) ?? false;
        }
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e) {
            IMCommand cmd = MCommand.Get(e.Command);
            this.Core?.Execute(cmd);
        }
        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only caret changes matter here; each one swaps the context menu to match the new
            // caret.
            if (e.PropertyName.Equals("Caret")) {
                this.SwitchContextMenu();
            }
        }
        private void CV_Networks_MouseDown(object sender, MouseButtonEventArgs e) {
            // While the box is open, a press whose source has no PouValueBox ancestor commits the
            // edit and refocuses the control. Presses inside the box are left to the box.
            if (this.IsValBoxOpened) {
                if (e.OriginalSource is FrameworkElement && ((FrameworkElement)e.OriginalSource).FindAncestor<PouValueBox>() == null) {
                    this.IvValueYes();
                    Keyboard.Focus(this);
                }
            } else {
                Keyboard.Focus(this);
                if (this.MouseHit != null) {
                    IPouCaret caret = this.Core.Caret;
                    // A right click on the object already under the caret, or inside the selected
                    // range, keeps the selection, so the context menu acts on it.
                    if (e.ChangedButton == MouseButton.Right) {
                        if (caret?.Obj == this.MouseHit.Obj) {
                            return;
                        }
                        if (caret != null) {
                            if (caret.Sequ?.Contains(this.MouseHit.Obj, caret.SequStart, caret.SequCount) == true) {
                                return;
                            }
                        }
                    }
                    // With Shift, Core.ShiftCaret extends the selection. Without Shift the hit
                    // zone decides: RectName starts block-name editing outside monitor mode;
                    // Center in monitor mode runs a monitor operation; Center otherwise starts
                    // value editing; any other zone just moves the caret.
                    if (Keyboard.PrimaryDevice.Modifiers == ModifierKeys.Shift) {
                        this.Core.ShiftCaret(this.MouseHit);
                    } else {
                        if (this.MouseHit.E == Enum_PouJudgeZone.RectName) {
                            if (this.IsMonitor) { return; }
                            if (!(this.MouseHit.Obj is IPouUnit)) { return; }
                            this.Core.MoveCaret(this.MouseHit.Obj, Enum_PouCaret.BlockName);
                            this.StartEditFromCaret();
                            e.Handled = true;
                        } else if (this.MouseHit.E == Enum_PouJudgeZone.RectName) {
                            if (this.IsMonitor) { return; }
                            if (!(this.MouseHit.Obj is IPouUnit)) { return; }
                            this.Core.MoveCaret(this.MouseHit.Obj, Enum_PouCaret.Obj);
                            this.StartEditFromCaret();
                            e.Handled = true;
                        } else if (this.MouseHit.E == Enum_PouJudgeZone.Center && this.IsMonitor) {
                            // The monitor operation needs an argument whose StObject is an IStName
                            // and which has a Monitor; otherwise the click is ignored.
                            if (!(this.MouseHit.Obj is IPouArg)) { return; }
                            IPouArg arg = (IPouArg)this.MouseHit.Obj;
                            if (!(arg.StObject is IStName)) { return; }
                            IStName name = (IStName)arg.StObject;
                            if (arg.Monitor == null) { return; }
                            App.MC.CodeSysMonitorExpressionOperation(name, arg.Monitor);
                            e.Handled = true;
                        } else if (this.MouseHit.E == Enum_PouJudgeZone.Center) {
                            if (!(this.MouseHit.Obj is IPouArg)) { return; }
                            this.Core.MoveCaret(this.MouseHit.Obj, Enum_PouCaret.Obj);
                            this.StartEditFromCaret();
                            e.Handled = true;
                        } else {
                            // Other zones pass the whole zone to Core.MoveCaret.
                            this.Core.MoveCaret(this.MouseHit);
                        }
                    }
                } else if (this.MouseNet != null) {
                    // A left click on a network's free area selects the network. Each pooled
                    // BN_Emo button then becomes selected exactly when the mouse is over it, and a
                    // hovered button also selects the network, so any button there selects it too.
                    if (e.ChangedButton == MouseButton.Left) {
                        this.Core.MoveCaret(this.MouseNet);
                    }
                    foreach (PouNetView netview in this.netviews) {
                        netview.BN_Emo.IsSelected = netview.BN_Emo.IsMouseOver;
                        if (netview.BN_Emo.IsSelected) {
                            this.Core.MoveCaret(this.MouseNet);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the dragged string and decides what dropping it would insert. The name is the text
        /// after the last '.', or after the first ']' when there is no '.', so "[Lib]Timers.TON"
        /// and "[Lib]TON" both give "TON". A toolbox caption match comes first, then an operator
        /// name, then a POU found from successive suffixes of the text.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e) {
            base.OnDragEnter(e);
            string text = (string)e.Data.GetData(typeof(string));
            if (string.IsNullOrEmpty(text)) { return; }
            int si = text.LastIndexOf('.');
            string ss = text;
            if (si >= 0) {
                ss = text.SafeSub(si + 1);
            } else {
                si = text.IndexOf(']');
            }
            if (si >= 0) {
                ss = text.SafeSub(si + 1);
            }
            if (string.IsNullOrEmpty(ss)) { return; }
            // Each drop command's caption is looked up in App.LS under its LangText path plus
            // ".ToolBox", and the first exact match becomes DropCommand.
            foreach (IMCommand cmd in this.dropcmds) {
                string path = $"{cmd.LangText.GetPath()}.ToolBox";
                string toolboxtext = App.LS[path]?.ToString();
                if (!string.IsNullOrEmpty(toolboxtext) && toolboxtext.Equals(ss)) {
                    this.DropCommand = cmd;
                    break;
                }
            }
            if (this.DropCommand != null) { return; }
            // An operator name may carry an input count in ASCII or full-width parentheses. For
            // "ADD (3)" the name is "ADD", and after the spaces are skipped the character '3'
            // gives 3; only that one character is read. Without parentheses the count stays -1 and
            // the operator keeps its default.
            string funcinsname = ss;
            int funcinscount = -1;
            int blisp = ss.IndexOf('(');
            int brksp = ss.IndexOf(')');
            if (blisp < 0 || brksp < 0) {
                blisp = ss.IndexOf('（');
                brksp = ss.IndexOf('）');
            }
            if (blisp >= 0 && brksp >= 0) {
                funcinsname = ss.SafeSub(0, blisp).Trim();
                do {
                    blisp++;
                } while (ss[blisp] == ' ');
                funcinscount = ss[blisp] - '0';
            }
            // A known operator is inserted as a block with EN, using the parsed count only when it
            // is positive.
            CsOperatorType opr = CsOperatorType.Parse(funcinsname);
            if (opr != null) {
                CsOperator opn = new CsOperator(opr);
                if (funcinscount > 0) { opn.InputCount = funcinscount; }
                this.DropOperator = opn;
                this.DropCommand = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN);
                return;
            }
            // Otherwise each suffix is tried as a POU name: the text after ']', then the text
            // after each later '.'. For "[Lib]A.B.C" the tries are "A.B.C", "B.C" and "C"; the
            // first match becomes DropPou with the calculate-block command.
            si = text.IndexOf(']');
            if (si < 0) { si = 0; } else { si++; }
            while (si >= 0 && si < text.Length) {
                string uninsname = text.SafeSub(si);
                IPou uninsscope = this.Core.FindPou(uninsname);
                if (uninsscope != null) {
                    this.DropPou = uninsscope;
                    this.DropCommand = App.MC.GetCommand(Enum_MUICommand.CodeSysV3_InsertCalculateBlock);
                    return;
                }
                si = text.IndexOf('.', si + 1);
                if (si >= 0) { si++; }
            }
        }
        /// <summary>
        /// Leaving clears all three values so the next drag starts with nothing chosen; otherwise
        /// the DropCommand check in OnDragEnter would return early.
        /// </summary>
        protected override void OnDragLeave(DragEventArgs e) {
            base.OnDragLeave(e);
            this.DropCommand = null;
            this.DropOperator = null;
            this.DropPou = null;
        }
        /// <summary>
        /// IvDrop reads these values, so it has to run before this handler clears them.
        /// </summary>
        protected override void OnDrop(DragEventArgs e) {
            base.OnDrop(e);
            this.DropCommand = null;
            this.DropOperator = null;
            this.DropPou = null;
        }
        /// <summary>
        /// Applies the chosen drop at the zone that received it. NetworkInsertUp creates a network
        /// at net.ID and NetworkInsertDown at net.ID + 1; either selects the new network and
        /// inserts the dragged item unless the command is InsertNetwork itself. The other zones
        /// move the caret to their target and then insert, execute or replace.
        /// </summary>
        internal void IvDrop(IPouNet net, DropBase drop, DragEventArgs e) {
            if (this.DropCommand == null) { return; }
            IMCommand cmd = MCommand.Get(this.DropCommand);
            if (cmd == null) { return; }
            if (drop is NetworkInsertUp) {
                IPouNet negon = this.Core.CreateNetwork(net.ID);
                this.Core.MoveCaret(negon);
                if (cmd.E != Enum_MUICommand.InsertNetwork) { this._DropInsert(); }
            }
            if (drop is NetworkInsertDown) {
                IPouNet negon = this.Core.CreateNetwork(net.ID + 1);
                this.Core.MoveCaret(negon);
                if (cmd.E != Enum_MUICommand.InsertNetwork) { this._DropInsert(); }
            }
            // StartHere inserts at the network itself, DropLine at its stored location, and
            // DropArgument at its argument.
            if (drop is StartHere) {
                this.Core.MoveCaret(net);
                this._DropInsert();
            }
            if (drop is DropLine) {
                DropLine startdrop = (DropLine)drop;
                this.Core.MoveCaret(startdrop.Core, startdrop.Location);
                this._DropInsert();
            }
            if (drop is DropArgument) {
                DropArgument valdrop = (DropArgument)drop;
                this.Core.MoveCaret(valdrop.Core);
                this._DropInsert();
            }
            // DropUp runs a command only for the two coil-adding commands, each mapped to the
            // Remove command shown. Any other command only moves the caret.
            if (drop is DropUp) {
                DropUp coildrop = (DropUp)drop;
                this.Core.MoveCaret(coildrop.Core);
                if (cmd.E == Enum_MUICommand.CodeSys_AddLeftCoil) {
                    this.Core.Execute(App.MC.GetCommand(Enum_MUICommand.CodeSys_RemoveRightCoil));
                } else if (cmd.E == Enum_MUICommand.CodeSys_AddRightCoil) {
                    this.Core.Execute(App.MC.GetCommand(Enum_MUICommand.CodeSys_RemoveLeftCoil));
                }
            }
            // DropDown executes the dragged command directly instead of going through _DropInsert,
            // so DropOperator and DropPou are not used here.
            if (drop is DropDown) {
                DropDown dropdown = (DropDown)drop;
                this.Core.MoveCaret(dropdown.Core);
                this.Core.Execute(cmd);
            }
            // ReplaceUnit replaces the unit under the drop with the dragged item through
            // _DropReplace.
            if (drop is ReplaceUnit) {
                ReplaceUnit funcdrop = (ReplaceUnit)drop;
                this.Core.MoveCaret(funcdrop.Core);
                this._DropReplace();
            }
        }
        /// <summary>
        /// Insertion precedence is DropOperator, then DropPou, then DropCommand executed as it is.
        /// </summary>
        protected void _DropInsert() {
            if (this.DropOperator != null) {
                this.Core.InsertBlockWithEN(this.DropOperator);
                return;
            }
            if (this.DropPou != null) {
                this.Core.InsertBlock(this.DropPou);
                return;
            }
            if (this.DropCommand != null) {
                this.Core.Execute(MCommand.Get(this.DropCommand));
                return;
            }
        }
        /// <summary>
        /// Replacement uses the same precedence. When only a command is set, just the two
        /// block-insert commands cause a replacement; any other command does nothing.
        /// </summary>
        protected void _DropReplace() {
            if (this.DropOperator != null) {
                this.Core.ReplaceBlock(this.DropOperator);
                return;
            }
            if (this.DropPou != null) {
                this.Core.ReplaceBlock(this.DropPou);
                return;
            }
            if (this.DropCommand != null) {
                IMCommand cmd = MCommand.Get(this.DropCommand);
                if (cmd.E == Enum_MUICommand.CodeSysV3_InsertCalculateBlock) { this.Core.ReplaceBlock(); }
                if (cmd.E == Enum_MUICommand.CodeSysV3_InsertFunctionBlockWithEN) { this.Core.ReplaceBlockWithEN(); }
            }
        }
        /// <summary>
        /// Left and Right leave the text box only when the text selection is at that edge;
        /// otherwise they move within the text. Up and Down always leave it. ShiftCaret returns at
        /// once while the box is open, so Shift with an arrow is consumed here without changing the
        /// selection.
        /// </summary>
        private void UI_Value_PreviewKeyDown(object sender, KeyEventArgs e) {
            switch (e.Key) {
                case Key.Left: {
                        if (this.UI_Value.IsTextSelectionNearLeft()) {
                            e.Handled = true;
                            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0) { this.ShiftCaret(Enum_PouDirection.Left); } else { this.MoveCaret(Enum_PouDirection.Left); }
                        }
                        break;
                    }
                case Key.Right: {
                        if (this.UI_Value.IsTextSelectionNearRight()) {
                            e.Handled = true;
                            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0) { this.ShiftCaret(Enum_PouDirection.Right); } else { this.MoveCaret(Enum_PouDirection.Right); }
                        }
                        break;
                    }
                case Key.Up: {
                        e.Handled = true;
                        if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0) { this.ShiftCaret(Enum_PouDirection.Up); } else { this.MoveCaret(Enum_PouDirection.Up); }
                        break;
                    }
                case Key.Down: {
                        e.Handled = true;
                        if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0) { this.ShiftCaret(Enum_PouDirection.Down); } else { this.MoveCaret(Enum_PouDirection.Down); }
                        break;
                    }
            }
        }
        /// <summary>
        /// All four arrow keys are marked handled on the control, so they are not passed on as
        /// ordinary key presses. Shift turns a move into a change of the selected range.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            base.OnPreviewKeyDown(e);
            switch (e.Key) {
                case Key.Left: {
                        e.Handled = true;
                        if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0) { this.ShiftCaret(Enum_PouDirection.Left); } else { this.MoveCaret(Enum_PouDirection.Left); }
                        break;
                    }
                case Key.Right: {
                        e.Handled = true;
                        if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0) { this.ShiftCaret(Enum_PouDirection.Right); } else { this.MoveCaret(Enum_PouDirection.Right); }
                        break;
                    }
                case Key.Up: {
                        e.Handled = true;
                        if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0) { this.ShiftCaret(Enum_PouDirection.Up); } else { this.MoveCaret(Enum_PouDirection.Up); }
                        break;
                    }
                case Key.Down: {
                        e.Handled = true;
                        if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0) { this.ShiftCaret(Enum_PouDirection.Down); } else { this.MoveCaret(Enum_PouDirection.Down); }
                        break;
                    }
            }
        }
        /// <summary>
        /// Typed text opens the editor at the caret if needed and is appended to the box.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e) {
            base.OnTextInput(e);
            if (this.Core == null) { return; }
            if (this.Core.Caret == null) { return; }
            this.AppendInputFromCaret(e.Text);
        }
        /// <summary>
        /// Commits the box by mode: an argument's text through Change, a block name through
        /// ChangeBlockName, a unit name through ChangeName. The first two also call
        /// App.MC.CodeSysVariableAcquire with "BOOL" or the called POU's name. The commit must come
        /// before closing, because closing clears UI_Value.Core and Unit.
        /// </summary>
        protected void IvValueYes() {
            if (this.UI_Value.Mode == Enum_PouValueBox.Edit && this.UI_Value.Core != null) {
                this.Core.Change(this.UI_Value.Core, this.UI_Value.Text);
                App.MC.CodeSysVariableAcquire(this.Core, this.UI_Value.Text, "BOOL");
            } else if (this.UI_Value.Mode == Enum_PouValueBox.BlockName && this.UI_Value.Unit != null) {
                this.Core.ChangeBlockName(this.UI_Value.Unit, this.UI_Value.Text);
                App.MC.CodeSysVariableAcquire(this.Core, this.UI_Value.Text, this.UI_Value.Unit.CallPou?.Name ?? "BOOL");
            } else if (this.UI_Value.Mode == Enum_PouValueBox.UnitName && this.UI_Value.Unit != null) {
                this.Core.ChangeName(this.UI_Value.Unit, this.UI_Value.Text);
            }
            this.IsValBoxOpened = false;
        }
        private void UI_Value_Yes(object sender, RoutedEventArgs e) {
            this.IvValueYes();
        }
        /// <summary>
        /// Cancelling only closes the box, so the typed text is not applied.
        /// </summary>
        private void UI_Value_No(object sender, RoutedEventArgs e) {
            this.IsValBoxOpened = false;
        }
    }
}
