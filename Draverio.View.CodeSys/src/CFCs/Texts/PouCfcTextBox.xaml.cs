/*
 * Provides a floating in-place editor for a CFC element. LoadText fills Text from Core according
 * to Mode. UpdateTick places the box on its parent, fades it by Tick over TickMax and insets the
 * inner text field from RectOut by RectIn. Each change to Tick, TickList, TickMax, RectOut, RectIn
 * or IsFreezed reruns UpdateTick, and so does each render-size change. When the control becomes
 * visible it takes keyboard focus and either inserts keystrokes buffered through
 * AppendPreviewInput or selects the current text; when hidden it clears Text. Return raises Yes
 * and Escape raises No, for the owner to commit or cancel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.View.CodeSys.CFCs.Texts
{
    public partial class PouCfcTextBox : UserControl
    {
        /// <summary>
        /// Mode matters only to LoadText: changing it reloads Text from Core, while WriteValue
        /// leaves Text as it is.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register("Mode", typeof(Enum_PouCfcTextBox), typeof(PouCfcTextBox), new PropertyMetadata(Enum_PouCfcTextBox.EditText, new PropertyChangedCallback(OnPropertyChanged_Mode)));

        public static readonly DependencyProperty TickProperty =
            DependencyProperty.Register("Tick", typeof(int), typeof(PouCfcTextBox), new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_Tick)));

        public static readonly DependencyProperty TickListProperty =
            DependencyProperty.Register("TickList", typeof(int), typeof(PouCfcTextBox), new PropertyMetadata(0, new PropertyChangedCallback(OnPropertyChanged_TickList)));

        /// <summary>
        /// TickMax is the divisor for the fade in UpdateTick: with the default 10, Tick = 5 gives
        /// opacity 0.5. A TickMax of 0 makes the double division yield infinity, or NaN when Tick
        /// is also 0.
        /// </summary>
        public static readonly DependencyProperty TickMaxProperty =
            DependencyProperty.Register("TickMax", typeof(int), typeof(PouCfcTextBox), new PropertyMetadata(10, new PropertyChangedCallback(OnPropertyChanged_TickMax)));
        
        /// <summary>
        /// RectOut is the outer box in parent coordinates. RectIn is the text area relative to
        /// RectOut's top-left corner and is used only for TB_Text's margin.
        /// </summary>
        public static readonly DependencyProperty RectOutProperty =
            DependencyProperty.Register("RectOut", typeof(Rect), typeof(PouCfcTextBox), new PropertyMetadata(new Rect(0, 0, 100, 100), new PropertyChangedCallback(OnPropertyChanged_RectOut)));

        public static readonly DependencyProperty RectInProperty =
            DependencyProperty.Register("RectIn", typeof(Rect), typeof(PouCfcTextBox), new PropertyMetadata(new Rect(0, 0, 100, 100), new PropertyChangedCallback(OnPropertyChanged_RectIn)));

        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPouCfcObject), typeof(PouCfcTextBox), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(PouCfcTextBox), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_Text)));

        public static readonly DependencyProperty ListProperty =
            DependencyProperty.Register("List", typeof(IList), typeof(PouCfcTextBox), new PropertyMetadata(new List<object>(), new PropertyChangedCallback(OnPropertyChanged_List)));

        /// <summary>
        /// While this is true, UpdateTick returns at once and the box keeps its last position, size
        /// and opacity. Setting it back to false reruns UpdateTick through its callback.
        /// </summary>
        public static readonly DependencyProperty IsFreezedProperty =
            DependencyProperty.Register("IsFreezed", typeof(bool), typeof(PouCfcTextBox), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsFreezed)));

        /// <summary>
        /// Holds keystrokes passed to AppendPreviewInput before the box is shown; the next show
        /// turns them into Text and empties the buffer.
        /// </summary>
        private StringBuilder previewinput = new StringBuilder();

        public PouCfcTextBox()
        {
            InitializeComponent();
        }

        #region Mode (Enum_PouCfcTextBox)
        public Enum_PouCfcTextBox Mode
        {
            get { return (Enum_PouCfcTextBox)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        private static void OnPropertyChanged_Mode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnModeChanged(e); }
        }
        protected virtual void OnModeChanged(DependencyPropertyChangedEventArgs e)
        {
            LoadText();
        }
        #endregion
        #region Tick (int)
        public int Tick
        {
            get { return (int)GetValue(TickProperty); }
            set { SetValue(TickProperty, value); }
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnTickChanged(e); }
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }
        #endregion
        #region TickList (int)
        public int TickList
        {
            get { return (int)GetValue(TickListProperty); }
            set { SetValue(TickListProperty, value); }
        }
        private static void OnPropertyChanged_TickList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnTickListChanged(e); }
        }
        protected virtual void OnTickListChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }
        #endregion
        #region TickMax (int)
        public int TickMax
        {
            get { return (int)GetValue(TickMaxProperty); }
            set { SetValue(TickMaxProperty, value); }
        }
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnTickMaxChanged(e); }
        }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }
        #endregion
        #region RectOut (Rect)
        public Rect RectOut
        {
            get { return (Rect)GetValue(RectOutProperty); }
            set { SetValue(RectOutProperty, value); }
        }
        private static void OnPropertyChanged_RectOut(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnRectOutChanged(e); }
        }
        protected virtual void OnRectOutChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }
        #endregion
        #region RectIn (Rect)
        public Rect RectIn
        {
            get { return (Rect)GetValue(RectInProperty); }
            set { SetValue(RectInProperty, value); }
        }
        private static void OnPropertyChanged_RectIn(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnRectInChanged(e); }
        }
        protected virtual void OnRectInChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }
        #endregion
        #region Core (IPouCfcObject)
        public IPouCfcObject Core
        {
            get { return GetValue(CoreProperty) as IPouCfcObject; }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnCoreChanged(e); }
        }
        /// <summary>
        /// Text is reloaded only when a different Core is assigned. Reassigning the same object
        /// raises no change, so call LoadText directly to refresh.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            LoadText();
        }
        #endregion
        #region Text (string)
        public string Text
        {
            get { return GetValue(TextProperty) as string; }
            set { SetValue(TextProperty, value); }
        }
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnTextChanged(e); }
        }
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region List (IList)
        public IList List
        {
            get { return GetValue(ListProperty) as IList; }
            set { SetValue(ListProperty, value); }
        }
        private static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnListChanged(e); }
        }
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion
        #region IsFreezed (bool)
        public bool IsFreezed
        {
            get { return (bool)GetValue(IsFreezedProperty); }
            set { SetValue(IsFreezedProperty, value); }
        }
        private static void OnPropertyChanged_IsFreezed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouCfcTextBox) { (d as PouCfcTextBox).OnIsFreezedChanged(e); }
        }
        protected virtual void OnIsFreezedChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Opacity is the Tick ratio. Tick 0 hides the box but keeps its layout slot, because it
        /// uses Hidden rather than Collapsed.
        /// </summary>
        public void UpdateTick()
        {
            if (IsFreezed)
            {
                return;
            }
            this.Opacity = (double)Tick / TickMax;
            this.Visibility = Tick == 0 ? Visibility.Hidden : Visibility.Visible;
            double x = RectOut.X;
            double y = RectOut.Y;
            GD_Main.Width = RectOut.Width;
            GD_Main.Height = RectOut.Height;
            // The box is clamped to the parent only when the parent is a FrameworkElement.
            // Otherwise RectOut's corner is used unclamped, and the dock and alignment keep their
            // previous values.
            if (this.Parent is FrameworkElement)
            {
                FrameworkElement t = (this.Parent as FrameworkElement);
                // Applying Max and then Min keeps the box inside the parent; if the parent is
                // narrower than RectOut, Min wins and x can go negative. Example: parent width 500
                // and RectOut at x 480 with width 100 give x = min(480, 400) = 400.
                x = Math.Max(x, 0);
                x = Math.Min(x, t.ActualWidth - RectOut.Width);
                y = Math.Max(y, 0);
                y = Math.Min(y, t.ActualHeight - RectOut.Height);
                // The popup goes below the box when there is more room below than above. Parent
                // height 300, y 20 and height 30 give 20 < 250, so Bottom.
                DockPanel.SetDock(UI_Popup, y < t.ActualHeight - y - RectOut.Height ? System.Windows.Controls.Dock.Bottom : System.Windows.Controls.Dock.Top);
                // The box aligns left when more space lies to its right. With the 400/100/500
                // example above there is none (400 < 0 is false), so it aligns right.
                GD_Main.HorizontalAlignment = x < t.ActualWidth - x - RectOut.Width ? HorizontalAlignment.Left : HorizontalAlignment.Right;
                if (DockPanel.GetDock(UI_Popup) == System.Windows.Controls.Dock.Top)
                {
                    // The popup is docked at the top, so the control moves up by the popup's
                    // rendered height. That height is 0 before the first layout, which is one
                    // reason OnRenderSizeChanged reruns this method.
                    y -= UI_Popup.ActualHeight;
                }
                if (GD_Main.HorizontalAlignment == HorizontalAlignment.Right)
                {
                    // When the box aligns right and the control is wider than RectOut, the control
                    // shifts left by the excess so the right edges meet: ActualWidth 160 and width
                    // 100 move x from 400 to 340.
                    if (this.ActualWidth > RectOut.Width)
                    {
                        x -= this.ActualWidth - RectOut.Width;
                    }
                }
            }
            // The margin insets the text field from the outer box: RectOut 100 × 30 with RectIn
            // (4, 2, 90, 26) gives margins 4, 2, 6, 2.
            TB_Text.Margin = new Thickness(RectIn.X, RectIn.Y, RectOut.Width - RectIn.Right, RectOut.Height - RectIn.Bottom);
            // Canvas.SetLeft and SetTop move the control only when its parent is a Canvas.
            Canvas.SetLeft(this, x);
            Canvas.SetTop(this, y);
        }
        /// <summary>
        /// A null Core, or one that matches no case for the current Mode, leaves Text unchanged.
        /// </summary>
        public void LoadText()
        {
            switch (Mode)
            {
                case Enum_PouCfcTextBox.EditText:
                    // These checks are not exclusive. If Core implements several of these
                    // interfaces, the last match wins, so a jump's text overrides an output's
                    // text, an input's text or a rect's name.
                    if (Core is IPouCfcRect)
                        Text = (Core as IPouCfcRect).Name;
                    if (Core is IPouCfcInput)
                        Text = (Core as IPouCfcInput).Text;
                    if (Core is IPouCfcOutput)
                        Text = (Core as IPouCfcOutput).Text;
                    if (Core is IPouCfcJump)
                        Text = (Core as IPouCfcJump).Text;
                    break;
                case Enum_PouCfcTextBox.EditBlockName:
                    if (Core is IPouCfcRect)
                        Text = (Core as IPouCfcRect).BlockName;
                    break;
                case Enum_PouCfcTextBox.WriteValue:
                    break;
                default:
                    break;
            }
        }
        #endregion
        /// <summary>
        /// Both edge tests return true for an empty text field, since the selection start and end
        /// are then both 0.
        /// </summary>
        public bool IsTextSelectionNearLeft()
        {
            return TB_Text.SelectionStart == 0;
        }
        public bool IsTextSelectionNearRight()
        {
            return TB_Text.SelectionStart + TB_Text.SelectionLength == TB_Text.Text.Length;
        }
        /// <summary>
        /// The text goes into the buffer without touching TB_Text; it is applied only on the next
        /// change from hidden to visible.
        /// </summary>
        public void AppendPreviewInput(string text)
        {
            previewinput.Append(text);
        }
        #region Events
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// This watches IsVisible rather than Visibility, so the focus and text handling also
        /// follow visibility changes of ancestors.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    // Focus is set both logically and through Keyboard.Focus, so typing goes
                    // straight into TB_Text.
                    TB_Text.Focus();
                    Keyboard.Focus(TB_Text);
                    if (previewinput.Length > 0)
                    {
                        Text = previewinput.ToString();
                        previewinput.Clear();
                        // The caret goes after the buffered characters rather than selecting them,
                        // so typing continues after what was already typed.
                        TB_Text.CaretIndex = Text.Length;
                    }
                    else
                    {
                        // With nothing buffered, the existing text is selected so the first
                        // keystroke replaces it.
                        TB_Text.SelectAll();
                    }
                }
                if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    // Text is cleared on hide, so content for the next show has to be loaded after
                    // this, for example by LoadText.
                    Text = string.Empty;
                }
            }
        }
        /// <summary>
        /// Return and Escape are caught in the tunnelling preview phase, so they reach Yes and No
        /// before TB_Text sees them. Marking them handled makes ordinary handlers further along the
        /// route skip them.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                // The key event arguments are passed on as the routed arguments. With no
                // subscriber the key is still swallowed, because Handled is already set.
                Yes?.Invoke(this, e);
            }
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                No?.Invoke(this, e);
            }
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sz)
        {
            base.OnRenderSizeChanged(sz);
            // Layout reruns here because the right and top adjustments read this control's
            // ActualWidth and UI_Popup.ActualHeight, which are known only after rendering.
            UpdateTick();
        }
        private void TB_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            Text = TB_Text.Text;
        }
        #endregion
    }
}
