/*
 * An in-place editor box for a POU argument or unit, which fades in, positions itself on its
 * parent and reports confirm or cancel keys. Setting Core derives Unit from Core's parent. Mode
 * then chooses whether Text shows the argument text, the unit name or the block name. Tick,
 * TickMax, RectOut, RectIn, IsFreezed and size changes all funnel into UpdateTick, which sets
 * opacity and visibility, clamps the box inside its parent, and docks UI_Popup above or below.
 * Characters passed in through AppendPreviewInput while the box is hidden are replayed as the text
 * when it becomes visible. Return raises Yes and Escape raises No.
 */
using Draverio.Common;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Draverio.View.CodeSys.Values {
    /// <summary>
    /// PouValueBox.xaml の相互作用ロジック
    /// </summary>
    public partial class PouValueBox : UserControl {

        /// <summary>
        /// Buffer filled by AppendPreviewInput. It is consumed and cleared only when IsVisible
        /// turns from false to true.
        /// </summary>
        private StringBuilder previewinput;

        public PouValueBox() {
            this.previewinput = new StringBuilder();
            this.InitializeComponent();
        }

        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
                nameof(Mode),
                typeof(Enum_PouValueBox),
                typeof(PouValueBox),
                new PropertyMetadata(Enum_PouValueBox.Edit, PouValueBox.OnPropertyChanged_Mode)
            );
        public Enum_PouValueBox Mode {
            get {
                return (Enum_PouValueBox)this.GetValue(PouValueBox.ModeProperty);
            }
            set {
                this.SetValue(PouValueBox.ModeProperty, value);
            }
        }
        private static void OnPropertyChanged_Mode(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnModeChanged(e);
        }
        /// <summary>
        /// Copies the text that matches the new mode from Core or Unit. If that source is null,
        /// Text keeps its current value.
        /// </summary>
        protected virtual void OnModeChanged(DependencyPropertyChangedEventArgs e) {
            switch (this.Mode) {
                case Enum_PouValueBox.Edit:
                    if (this.Core != null) {
                        this.Text = this.Core.Text;
                    }
                    break;
                case Enum_PouValueBox.UnitName:
                    if (this.Unit != null) {
                        this.Text = this.Unit.Name;
                    }
                    break;
                case Enum_PouValueBox.BlockName:
                    if (this.Unit != null) {
                        this.Text = this.Unit.BlockName;
                    }
                    break;
            }
        }

        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(
                nameof(Tick),
                typeof(int),
                typeof(PouValueBox),
                new PropertyMetadata(0, PouValueBox.OnPropertyChanged_Tick)
            );
        public int Tick {
            get {
                return (int)this.GetValue(PouValueBox.TickProperty);
            }
            set {
                this.SetValue(PouValueBox.TickProperty, value);
            }
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnTickChanged(e);
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        /// <summary>
        /// TickList is an int whose changes only trigger a re-layout through UpdateTick.
        /// </summary>
        public static readonly DependencyProperty TickListProperty = DependencyProperty.Register(
                nameof(TickList),
                typeof(int),
                typeof(PouValueBox),
                new PropertyMetadata(0, PouValueBox.OnPropertyChanged_TickList)
            );
        public int TickList {
            get {
                return (int)this.GetValue(PouValueBox.TickListProperty);
            }
            set {
                this.SetValue(PouValueBox.TickListProperty, value);
            }
        }
        private static void OnPropertyChanged_TickList(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnTickListChanged(e);
        }
        protected virtual void OnTickListChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(
                nameof(TickMax),
                typeof(int),
                typeof(PouValueBox),
                new PropertyMetadata(10, PouValueBox.OnPropertyChanged_TickMax)
            );
        public int TickMax {
            get {
                return (int)this.GetValue(PouValueBox.TickMaxProperty);
            }
            set {
                this.SetValue(PouValueBox.TickMaxProperty, value);
            }
        }
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnTickMaxChanged(e);
        }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        /// <summary>
        /// RectOut is the outer box in the parent's coordinates. Its size becomes GD_Main's size
        /// and its position is the starting point that UpdateTick clamps. The default is 100 by 100
        /// at the origin.
        /// </summary>
        public static readonly DependencyProperty RectOutProperty = DependencyProperty.Register(
                nameof(RectOut),
                typeof(Rect),
                typeof(PouValueBox),
                new PropertyMetadata(new Rect(0f, 0f, 100f, 100f), PouValueBox.OnPropertyChanged_RectOut)
            );
        public Rect RectOut {
            get {
                return (Rect)this.GetValue(PouValueBox.RectOutProperty);
            }
            set {
                this.SetValue(PouValueBox.RectOutProperty, value);
            }
        }
        private static void OnPropertyChanged_RectOut(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnRectOutChanged(e);
        }
        protected virtual void OnRectOutChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        /// <summary>
        /// RectIn is the text area, in coordinates relative to RectOut's top-left corner.
        /// UpdateTick turns it into TB_Text's margins.
        /// </summary>
        public static readonly DependencyProperty RectInProperty = DependencyProperty.Register(
                nameof(RectIn),
                typeof(Rect),
                typeof(PouValueBox),
                new PropertyMetadata(new Rect(0f, 0f, 100f, 100f), PouValueBox.OnPropertyChanged_RectIn)
            );
        public Rect RectIn {
            get {
                return (Rect)this.GetValue(PouValueBox.RectInProperty);
            }
            set {
                this.SetValue(PouValueBox.RectInProperty, value);
            }
        }
        private static void OnPropertyChanged_RectIn(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnRectInChanged(e);
        }
        protected virtual void OnRectInChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
                nameof(Core),
                typeof(IPouArg),
                typeof(PouValueBox),
                new PropertyMetadata(null, PouValueBox.OnPropertyChanged_Core)
            );
        public IPouArg Core {
            get {
                return (IPouArg)this.GetValue(PouValueBox.CoreProperty);
            }
            set {
                this.SetValue(PouValueBox.CoreProperty, value);
            }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnCoreChanged(e);
        }
        /// <summary>
        /// A null Core changes nothing, so Unit and Text keep their previous values.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            if (this.Core != null) {
                // The `as` cast gives a null Unit when Core's parent is not an IPouUnit. Setting
                // Unit runs OnUnitChanged, which fills Text for the name modes, so each mode gets
                // its text from exactly one of the two handlers.
                this.Unit = (this.Core).Parent as IPouUnit;
                if (this.Mode == Enum_PouValueBox.Edit) {
                    this.Text = this.Core.Text;
                }
                // Text is only selected while the box is on screen. A hidden box selects all when
                // it becomes visible instead.
                if (this.IsVisible) {
                    this.TB_Text.SelectAll();
                }
            }
        }

        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
                nameof(Unit),
                typeof(IPouUnit),
                typeof(PouValueBox),
                new PropertyMetadata(null, PouValueBox.OnPropertyChanged_Unit)
            );
        public IPouUnit Unit {
            get {
                return (IPouUnit)this.GetValue(PouValueBox.UnitProperty);
            }
            set {
                this.SetValue(PouValueBox.UnitProperty, value);
            }
        }
        private static void OnPropertyChanged_Unit(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnUnitChanged(e);
        }
        /// <summary>
        /// Refreshes Text only in the UnitName and BlockName modes; in Edit mode the text comes
        /// from Core.
        /// </summary>
        protected virtual void OnUnitChanged(DependencyPropertyChangedEventArgs e) {
            if (this.Unit != null) {
                if (this.Mode == Enum_PouValueBox.UnitName) {
                    this.Text = this.Unit.Name;
                }
                if (this.Mode == Enum_PouValueBox.BlockName) {
                    this.Text = this.Unit.BlockName;
                }
                if (this.IsVisible) {
                    this.TB_Text.SelectAll();
                }
            }
        }

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
                nameof(Text),
                typeof(string),
                typeof(PouValueBox),
                new PropertyMetadata(string.Empty, PouValueBox.OnPropertyChanged_Text)
            );
        public string Text {
            get {
                return (string)this.GetValue(PouValueBox.TextProperty);
            }
            set {
                this.SetValue(PouValueBox.TextProperty, value);
            }
        }
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnTextChanged(e);
        }
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e) {
        }

        public static readonly DependencyProperty ListProperty = DependencyProperty.Register(
                nameof(List),
                typeof(IList),
                typeof(PouValueBox),
                new PropertyMetadata(new List<object>(), PouValueBox.OnPropertyChanged_List)
            );
        public IList List {
            get {
                return (IList)this.GetValue(PouValueBox.ListProperty);
            }
            set {
                this.SetValue(PouValueBox.ListProperty, value);
            }
        }
        private static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnListChanged(e);
        }
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// While IsFreezed is true, UpdateTick returns at once, so opacity, visibility and position
        /// stay as they were. Setting it back to false recomputes them immediately.
        /// </summary>
        public static readonly DependencyProperty IsFreezedProperty = DependencyProperty.Register(
                nameof(IsFreezed),
                typeof(bool),
                typeof(PouValueBox),
                new PropertyMetadata(false, PouValueBox.OnPropertyChanged_IsFreezed)
            );
        public bool IsFreezed {
            get {
                return (bool)this.GetValue(PouValueBox.IsFreezedProperty);
            }
            set {
                this.SetValue(PouValueBox.IsFreezedProperty, value);
            }
        }
        private static void OnPropertyChanged_IsFreezed(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is PouValueBox) ((PouValueBox)d).OnIsFreezedChanged(e);
        }
        protected virtual void OnIsFreezedChanged(DependencyPropertyChangedEventArgs e) {
            this.UpdateTick();
        }

        /// <summary>
        /// Also runs from OnRenderSizeChanged, because the flip logic below depends on this
        /// control's ActualWidth and the popup's ActualHeight.
        /// </summary>
        public void UpdateTick() {
            if (this.IsFreezed) return;
            // Same fade rule as the tooltip, except that a Tick of 0 makes the box Hidden. Hidden
            // still reserves layout space, and the transition to Hidden is what clears Text in
            // OnPropertyChanged.
            this.Opacity = (double)this.Tick / this.TickMax;
            this.Visibility = this.Tick == 0
                ? System.Windows.Visibility.Hidden
                : System.Windows.Visibility.Visible;
            // Without a FrameworkElement parent, RectOut's X and Y are used unclamped.
            double px = this.RectOut.X;
            double py = this.RectOut.Y;
            this.GD_Main.Width = this.RectOut.Width;
            this.GD_Main.Height = this.RectOut.Height;
            if (this.Parent is FrameworkElement) {
                FrameworkElement parent = (FrameworkElement)this.Parent;
                // Clamps into the range [0, parent size - box size]. Min is applied after Max, so
                // a box larger than its parent ends up at a negative offset. Example: parent width
                // 500 with RectOut X 450 and width 100 gives px = min(450, 400) = 400.
                px = Math.Max(px, 0);
                px = Math.Min(px, parent.ActualWidth - this.RectOut.Width);
                py = Math.Max(py, 0);
                py = Math.Min(py, parent.ActualHeight - this.RectOut.Height);
                // The popup docks below when there is more room beneath the box than above it.
                // Example: parent height 600, py 100 and height 100 gives 100 < 400, so the popup
                // docks at the bottom.
                DockPanel.SetDock(this.UI_Popup,
                    py < parent.ActualHeight - py - RectOut.Height ? System.Windows.Controls.Dock.Bottom : System.Windows.Controls.Dock.Top);
                this.GD_Main.HorizontalAlignment = px < parent.ActualWidth - px - RectOut.Width ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right;
                // With the popup docked on top, the whole control moves up by the popup's height
                // so that GD_Main still sits at RectOut's Y.
                if (DockPanel.GetDock(this.UI_Popup) == System.Windows.Controls.Dock.Top) {
                    py -= this.UI_Popup.ActualHeight;
                }
                // GD_Main is right-aligned when there is less room to its right. The control is
                // then shifted left by its extra width so GD_Main's right edge stays at RectOut's
                // right edge. Example: ActualWidth 250 and RectOut width 100 move px left by 150.
                if (this.GD_Main.HorizontalAlignment == System.Windows.HorizontalAlignment.Right) {
                    if (this.ActualWidth > this.RectOut.Width) {
                        px -= this.ActualWidth - this.RectOut.Width;
                    }
                }
            }
            // Margins place TB_Text on RectIn inside RectOut. Example: RectOut 100 by 40 and
            // RectIn (5, 5, 90, 30) give margins of 5, 5, 5 and 5.
            this.TB_Text.Margin = new Thickness(this.RectIn.X, this.RectIn.Y, this.RectOut.Width - this.RectIn.Right, this.RectOut.Height - this.RectIn.Bottom);
            Canvas.SetLeft(this, px);
            Canvas.SetTop(this, py);
        }

        /// <summary>
        /// True when the selection or caret starts at the first character, including for empty
        /// text.
        /// </summary>
        public bool IsTextSelectionNearLeft() {
            return this.TB_Text.SelectionStart == 0;
        }

        /// <summary>
        /// True when the selection reaches the end of the text. This includes a bare caret placed
        /// after the last character.
        /// </summary>
        public bool IsTextSelectionNearRight() {
            return this.TB_Text.SelectionStart + this.TB_Text.SelectionLength == this.TB_Text.Text.Length;
        }

        /// <summary>
        /// Buffers keystrokes that arrive before the box is shown. The buffer is only read when
        /// IsVisible turns from false to true.
        /// </summary>
        public void AppendPreviewInput(string text) {
            this.previewinput.Append(text);
        }

        /// <summary>
        /// Yes is raised for Return and No for Escape, both from OnPreviewKeyDown with the key
        /// event as the arguments.
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// On becoming visible, TB_Text receives both logical and keyboard focus. On becoming
        /// hidden, Text is reset to empty.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            if (e.Property == UserControl.IsVisibleProperty) {
                if (!(bool)e.OldValue && (bool)e.NewValue) {
                    this.TB_Text.Focus();
                    Keyboard.Focus(this.TB_Text);
                    // Buffered input replaces the text and puts the caret at its end, so typing
                    // continues after it. With no buffered input, the existing text is selected so
                    // the next keystroke overwrites it.
                    if (this.previewinput.Length > 0) {
                        this.Text = this.previewinput.ToString();
                        this.previewinput.Clear();
                        this.TB_Text.CaretIndex = this.Text.Length;
                    }
                    else {
                        this.TB_Text.SelectAll();
                    }
                }
                if (((bool)e.OldValue && !(bool)e.NewValue)) {
                    this.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Handling the tunnelling preview event marks Return and Escape as handled before TB_Text
        /// receives them, so the text box never processes these two keys.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Return) {
                e.Handled = true;
                this.Yes?.Invoke(this, e);
            }
            if (e.Key == Key.Escape) {
                e.Handled = true;
                this.No?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Re-runs the layout because UpdateTick reads this control's ActualWidth.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sz) {
            base.OnRenderSizeChanged(sz);
            this.UpdateTick();
        }

        /// <summary>
        /// Keeps Text in step with every edit made in TB_Text.
        /// </summary>
        private void TB_Text_TextChanged(object sender, TextChangedEventArgs e) {
            this.Text = this.TB_Text.Text;
        }
    }
}
