/*
 * A WPF control that shows the SFC diagram of the Pou it is given and lets the user select and
 * edit it. UpdateView builds or reuses the root's view object, draws its geometry in UI_Path and
 * sizes GD_Main from it. Mouse moves hit-test that view into MouseHit, and mouse downs use
 * MouseHit to move or extend the Pou's caret, opening the floating UI_TextBox for Text and Flag
 * zones. Typed text goes into that box, and every routed command is passed on to Pou.Execute and
 * Pou.CanExecute. Two dispatcher timers exist only while the control is visible; the 10 ms one
 * animates the box and keeps it placed over the edited object.
 */
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Common.UI;
using Draverio.View.CodeSys.SFCs.Texts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio.View.CodeSys.SFCs
{
    /// <summary>
    /// PouSfcView.xaml 的交互逻辑
    /// </summary>
    public partial class PouSfcView : UserControl, IMonitorViewport
    {
        /// <summary>
        /// Source of everything shown; a new value moves the PropertyChanged subscription to the
        /// new Pou and rebuilds the view.
        /// </summary>
        public static readonly DependencyProperty PouProperty = DependencyProperty.Register(
            nameof(Pou), typeof(IPou), typeof(PouSfcView),
            new PropertyMetadata(null, OnPropertyChanged_Pou)
        );
        /// <summary>
        /// Set by UpdateView from Pou.SfcRoot, including to null, and read by mouse hit-testing, so
        /// it is null until a Pou with an SFC root is shown.
        /// </summary>
        public static readonly DependencyProperty RootProperty = DependencyProperty.Register(
            nameof(Root), typeof(IPouSfcObj), typeof(PouSfcView),
            new PropertyMetadata(null, OnPropertyChanged_Root)
        );
        /// <summary>
        /// Zone under the pointer, written by GD_Main_MouseMove and cleared on mouse leave;
        /// GD_Main_MouseDown acts on whatever it holds.
        /// </summary>
        public static readonly DependencyProperty MouseHitProperty = DependencyProperty.Register(
            nameof(MouseHit), typeof(IPouSfcJudgeZone), typeof(PouSfcView),
            new PropertyMetadata(null, OnPropertyChanged_MouseHit)
        );
        /// <summary>
        /// Drives keyboard focus in OnIsTextBoxOpenedChanged and the direction of the tick
        /// animation; false by default.
        /// </summary>
        public static readonly DependencyProperty IsTextBoxOpenedProperty = DependencyProperty.Register(
            nameof(IsTextBoxOpened), typeof(bool), typeof(PouSfcView),
            new PropertyMetadata(false, OnPropertyChanged_IsTextBoxOpened)
        );

        /// <summary>
        /// Created once in InitializeContextMenus and set as this control's ContextMenu.
        /// </summary>
        private PouSfcCtxMenu ctxmenu;
        /// <summary>
        /// 10 ms timer running OnTickTimer; it exists only while the control is visible and is null
        /// otherwise.
        /// </summary>
        private DispatcherTimer ticktimer;
        /// <summary>
        /// 200 ms timer; like ticktimer, it is created on show and disposed and nulled on hide.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// InitializeComponent runs first so the named elements exist before commands and the
        /// context menu are attached.
        /// </summary>
        public PouSfcView()
        {
            InitializeComponent();
            InitializeCommands();
            InitializeContextMenus();
        }

        public IPou Pou
        {
            get => (IPou)GetValue(PouProperty);
            set => SetValue(PouProperty, value);
        }

        private static void OnPropertyChanged_Pou(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcView v) v.OnPouChanged(e);
        }

        /// <summary>
        /// Detaching from the old Pou before attaching to the new one stops a replaced Pou's events
        /// from reaching this view.
        /// </summary>
        protected virtual void OnPouChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IPou o) o.PropertyChanged -= OnPouPropertyChanged;
            if (e.NewValue is IPou n) n.PropertyChanged += OnPouPropertyChanged;

            UpdateView();
        }

        public IPouSfcObj Root
        {
            get => (IPouSfcObj)GetValue(RootProperty);
            set => SetValue(RootProperty, value);
        }

        private static void OnPropertyChanged_Root(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcView v) v.OnRootChanged(e);
        }

        protected virtual void OnRootChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public IPouSfcJudgeZone MouseHit
        {
            get => (IPouSfcJudgeZone)GetValue(MouseHitProperty);
            set => SetValue(MouseHitProperty, value);
        }

        private static void OnPropertyChanged_MouseHit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcView v) v.OnMouseHitChanged(e);
        }

        protected virtual void OnMouseHitChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public bool IsTextBoxOpened
        {
            get => (bool)GetValue(IsTextBoxOpenedProperty);
            set => SetValue(IsTextBoxOpenedProperty, value);
        }

        private static void OnPropertyChanged_IsTextBoxOpened(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcView v) v.OnIsTextBoxOpenedChanged(e);
        }

        /// <summary>
        /// On close, Core is cleared and focus returns to the control so typing and command keys
        /// reach it again. On open, focus moves into the text only if the box is visible, because
        /// an element that is not visible cannot take keyboard focus.
        /// </summary>
        protected virtual void OnIsTextBoxOpenedChanged(DependencyPropertyChangedEventArgs e)
        {
            if (!IsTextBoxOpened)
            {
                UI_TextBox.Core = null;
                Keyboard.Focus(this);
            }

            if (IsTextBoxOpened && UI_TextBox.IsVisible)
            {
                Keyboard.Focus(UI_TextBox.TB_Text);
            }
        }

        /// <summary>
        /// Every binding uses the same two handlers, which turn the routed command back into a UI
        /// command via MCommand.Get and let the Pou decide, so a new command only needs a binding
        /// here.
        /// </summary>
        protected void InitializeCommands()
        {
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.SelectAll, CommandBinding_Executed, CommandBinding_CanExecute));

            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysSetFBD), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysSetLD), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysSetSFC), CommandBinding_Executed, CommandBinding_CanExecute));

            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysModeSelect), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysModeEdit), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysModeMove), CommandBinding_Executed, CommandBinding_CanExecute));

            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcBranchL), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcBranchA), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcBranchR), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcNext), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.Insert_SfcJump), CommandBinding_Executed, CommandBinding_CanExecute));

            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcObjDeleteL), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcObjDeleteR), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcObjDeleteD), CommandBinding_Executed, CommandBinding_CanExecute));

            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcObjMoveL), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcObjMoveR), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcObjMoveU), CommandBinding_Executed, CommandBinding_CanExecute));
            CommandBindings.Add(new CommandBinding(App.MC.GetCommand(Enum_MUICommand.CodeSysInsertSfcObjMoveD), CommandBinding_Executed, CommandBinding_CanExecute));
        }

        protected void InitializeContextMenus()
        {
            ctxmenu = new PouSfcCtxMenu();
            ContextMenu = ctxmenu;
        }

        public void UpdateView()
        {
            // A null Pou or a Pou without an SFC root gives a null root, which also clears Root so
            // hit-testing stops.
            var root = Pou?.SfcRoot;

            Root = root;

            if (root is null) return;
            // The view object is made once and stored on the root; later calls reuse whatever view
            // the root already carries.
            if (root.View is null)
            {
                root.View = CreateViewObject(root);
            }
            UI_Path.Data = root.View.Geometry;
            UI_Text.InvalidateVisual();

            // The width never drops below PouViewObject.LD_NetworkMinWidth: a view narrower than
            // that constant still gets a grid of the constant's width, while the height follows
            // the view exactly.
            GD_Main.Width = Math.Max(root.View.Rect.Width, PouViewObject.LD_NetworkMinWidth);
            GD_Main.Height = root.View.Rect.Height;
        }
        public IPouSfcViewObject CreateViewObject(IPouSfcObj obj)
        {
            return PouSfcViewObject.Create(obj);
        }
        /// <summary>
        /// Moves the text box out of GD_Main and hands it to App.MW with the argument 4. The Parent
        /// check makes later calls do nothing, so the box is never removed twice or added again.
        /// </summary>
        private void GD_Main_CastOut()
        {
            if (UI_TextBox.Parent == GD_Main)
            {
                GD_Main.Children.Remove(UI_TextBox);
                App.MW.Add(4, UI_TextBox);
            }
        }
        /// <summary>
        /// Zeroing both ticks makes the next opening animate from its start rather than resume
        /// partway.
        /// </summary>
        private void GD_Main_HideAll()
        {
            IsTextBoxOpened = false;
            UI_TextBox.Tick = 0;
            UI_TextBox.TickList = 0;
            UI_TextBox.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Computes two rectangles for the box: RectOut from the object's location adjusted for
        /// scrolling and for SV_Main's position from App.MW, and RectIn equal to the first judge
        /// zone of the kind being edited. For example, a location of (100,50), scroll offsets
        /// (20,0) and p=(10,30) give (100+8-20+10, 50+8-0+30) = (98,88).
        /// </summary>
        private void UI_TextBox_FollowLocation()
        {

            if (!IsTextBoxOpened) return;
            if (!(UI_TextBox.Core is IPouSfcObj core)) return;
            if (!(core.View is PouSfcViewObject view)) return;

            IPouSfcJudgeZone hit = null;

            // Only EditText and EditFlag pick a zone; any other mode leaves hit null and the
            // method stops without moving the box.
            if (UI_TextBox.Mode == Enum_PouSfcTextBox.EditText)
            {
                hit = view.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouSfcJudgeZone.Text);
            }
            if (UI_TextBox.Mode == Enum_PouSfcTextBox.EditFlag)
            {
                hit = view.JudgeZones.FirstOrDefault(_judge => _judge.E == Enum_PouSfcJudgeZone.Flag);
            }
            if (hit is null) return;

            var to = view.GetLocation();
            // from starts as an empty Rect at (0,0), so after the size is set and the offsets are
            // added it equals hit.Rect.
            var from = new Rect();
            var p = App.MW.GetPos(4, SV_Main);

            to.X += 8;
            to.Y += 8;
            to.X -= SV_Main.HorizontalOffset;
            to.Y -= SV_Main.VerticalOffset;
            to.X += p.X;
            to.Y += p.Y;

            from.Width = hit.Rect.Width;
            from.Height = hit.Rect.Height;
            from.X += hit.Rect.X;
            from.Y += hit.Rect.Y;

            UI_TextBox.RectOut = to;
            UI_TextBox.RectIn = from;
        }

        /// <summary>
        /// Mode and Core are set before UI_TextBox_FollowLocation because it reads both. Opening
        /// comes last, which starts the focus handling; while the box stays open the tick timer
        /// keeps updating its rectangles.
        /// </summary>
        public void StartEditText(IPouSfcObj core)
        {
            UI_TextBox.Mode = Enum_PouSfcTextBox.EditText;
            UI_TextBox.Core = core;
            UI_TextBox_FollowLocation();
            IsTextBoxOpened = true;
        }
        public void StartEditFlag(IPouSfcObj core)
        {
            UI_TextBox.Mode = Enum_PouSfcTextBox.EditFlag;
            UI_TextBox.Core = core;
            UI_TextBox_FollowLocation();
            IsTextBoxOpened = true;
        }
        /// <summary>
        /// Opens the editor that matches the caret kind; for any other caret kind nothing opens and
        /// IsTextBoxOpened stays false.
        /// </summary>
        public void StartEditFromCaret()
        {
            if (Pou is null) return;
            if (Pou.SfcCaret is null) return;

            if (Pou.SfcCaret.E == Enum_PouSfcCaret.Flag)
            {
                StartEditFlag(Pou.SfcCaret.Obj);
            }
            else if (Pou.SfcCaret.E == Enum_PouSfcCaret.Text)
            {
                StartEditText(Pou.SfcCaret.Obj);
            }
        }


        /// <summary>
        /// The second check is needed because StartEditFromCaret may not open anything, for example
        /// with no caret or one that is neither Flag nor Text; the text is then dropped. A caret on
        /// a Flag opens EditFlag, and the text is then appended.
        /// </summary>
        public void AppendInputFromCaret(string text)
        {
            if (!IsTextBoxOpened)
            {
                StartEditFromCaret();
            }
            if (!IsTextBoxOpened) return;

            UI_TextBox.AppendPreviewInput(text);
        }

        /// <summary>
        /// The control gives the monitor no visible elements and ignores change notices.
        /// </summary>
        IEnumerable<IMonitorViewportElement> IMonitorViewport.Visibles => null;
        void IMonitorViewport.NoticeChange(IMonitorViewportElement vs) { }
        
        /// <summary>
        /// Timers are made on the false-to-true change of IsVisible and detached, disposed and
        /// nulled on true-to-false, so each visible period has its own pair. Showing also casts the
        /// text box out of GD_Main, and hiding closes it and resets its animation.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == IsVisibleProperty)
            {
                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                {
                    timer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    timer.Interval = TimeSpan.FromMilliseconds(200);
                    timer.Tick += OnTimer;
                    ticktimer = App.MW.CreateDispatcherTimer(DispatcherPriority.Normal);
                    ticktimer.Interval = TimeSpan.FromMilliseconds(10);
                    ticktimer.Tick += OnTickTimer;
                    timer.Start();
                    ticktimer.Start();

                    GD_Main_CastOut();
                }
                if ((bool)e.OldValue == true && (bool)e.NewValue == false)
                {
                    timer.Tick -= OnTimer;
                    ticktimer.Tick -= OnTickTimer;
                    App.MW.DisposeDispatcherTimer(timer);
                    App.MW.DisposeDispatcherTimer(ticktimer);
                    timer = null;
                    ticktimer = null;

                    GD_Main_HideAll();
                }
            }
        }
        private void OnTimer(object sender, EventArgs e)
        {
            var s = Pou;
        }
        /// <summary>
        /// While open, Tick and TickList rise by one per tick up to TickMax, and while closed they
        /// fall to 0. If TickMax were 20, a full opening would take about 20 ticks, roughly 200 ms
        /// at the 10 ms interval. With no Pou the counters stop where they are.
        /// </summary>
        private void OnTickTimer(object sender, EventArgs e)
        {
            if (Pou is null) return;

            if (IsTextBoxOpened)
            {
                UI_TextBox.Tick = Math.Min(UI_TextBox.Tick + 1, UI_TextBox.TickMax);
                UI_TextBox.TickList = Math.Min(UI_TextBox.TickList + 1, UI_TextBox.TickMax);
                // Repositioning on every tick keeps the box over the object while the user
                // scrolls.
                UI_TextBox_FollowLocation();
            }
            else
            {
                UI_TextBox.Tick = Math.Max(UI_TextBox.Tick - 1, 0);
                UI_TextBox.TickList = Math.Max(UI_TextBox.TickList - 1, 0);
            }

        }
        private void OnPouPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// With no Pou nothing runs; the matching CanExecute then reports false, which disables
        /// every bound command.
        /// </summary>
        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var uicmd = MCommand.Get(e.Command);
            Pou?.Execute(uicmd);
        }
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var uicmd = MCommand.Get(e.Command);
            e.CanExecute = Pou?.CanExecute(uicmd) ?? false;
        }



        private void GD_Main_MouseMove(object sender, MouseEventArgs e)
        {
            var t = Root;
            if (t is null) return;
            if (t.View is null) return;

            // The position is taken relative to UI_Path because that path draws
            // root.View.Geometry, so the coordinates match those the view hit-tests against.
            var pos = e.GetPosition(UI_Path);
            var hit = t.View.Hit(pos);

            MouseHit = hit;
        }
        private void GD_Main_MouseLeave(object sender, MouseEventArgs e)
        {
            MouseHit = null;
        }
        /// <summary>
        /// The control takes focus first, so later keystrokes and text input reach it even when
        /// nothing is hit.
        /// </summary>
        private void GD_Main_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (Pou is null) return;

            Focus();
            Keyboard.Focus(this);

            if (MouseHit is not null)
            {
                var caret = Pou.SfcCaret;

                // A right click on the caret's object, or on one inside its selected sequence
                // range, leaves the selection as it is for the context menu.
                if (e.ChangedButton == MouseButton.Right)
                {
                    if (caret?.Obj == MouseHit.Obj) return;
                    if(caret?.Sequ?.Contains(MouseHit.Obj, caret.SequStart, caret.SequCount) == true) return;
                }
                // Modifiers must be exactly Shift; Shift with Ctrl falls through to the plain
                // caret moves below.
                if (Keyboard.PrimaryDevice.Modifiers == ModifierKeys.Shift)
                {
                    Pou.SfcShiftCaret(MouseHit);
                }
                else if (MouseHit.E == Enum_PouSfcJudgeZone.Text)
                {
                    Pou.SfcMoveCaret(MouseHit);
                    StartEditFromCaret();
                }
                else if (MouseHit.E == Enum_PouSfcJudgeZone.Flag)
                {
                    Pou.SfcMoveCaret(MouseHit);
                    StartEditFromCaret();
                }
                else
                {
                    Pou.SfcMoveCaret(MouseHit);
                }
            }
        }
        /// <summary>
        /// Typing while a caret exists opens the matching editor if it is closed and passes the
        /// text to it.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            if (Pou is null) return;
            if (Pou.SfcCaret is null) return;

            AppendInputFromCaret(e.Text);
        }

        /// <summary>
        /// Closes the box, which clears Core and returns focus to the control.
        /// </summary>
        protected void IvTextBoxYes()
        {
            IsTextBoxOpened = false;
        }

        private void UI_TextBox_Yes(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Closing here triggers the same cleanup in OnIsTextBoxOpenedChanged: Core is cleared and
        /// keyboard focus comes back to the control.
        /// </summary>
        private void UI_TextBox_No(object sender, RoutedEventArgs e)
        {
            IsTextBoxOpened = false;
        }

        private void UI_TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}
