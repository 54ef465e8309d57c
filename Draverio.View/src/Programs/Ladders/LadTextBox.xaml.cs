/*
 * Edits one ladder or FBD value in place: either its program text or, while monitoring, a value to
 * write. Setting FbdVal sets LadVal, and setting LadVal or IsMonitor loads Text unless typing
 * opened the box. Text and the inner TB_Text copy each other, and each text change rebuilds the
 * suggestion list shown by UI_Popup. The owner fades the box through Tick and TickList, places it
 * with RectOut and RectIn, and listens for Yes and No, which Return and Escape raise.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.View.Programs.Ladders.Lines;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// 梯图的值文本框：在单元的值上打开，编辑值的文本（编辑时）或输入要写入的值（监视时）。
    /// The ladder view places it by RectOut/RectIn, fades it by Tick and reads LadVal, FbdVal and
    /// Text on Yes.
    /// </summary>
    public partial class LadTextBox : UserControl
    {
        public LadTextBox()
        {
            InitializeComponent();
        }

        #region Properties

        public static readonly DependencyProperty LadProperty = DependencyProperty.Register(nameof(Lad), typeof(ILad), typeof(LadTextBox), new PropertyMetadata(null));
        public static readonly DependencyProperty LadValProperty = DependencyProperty.Register(nameof(LadVal), typeof(ILadVal), typeof(LadTextBox), new PropertyMetadata(null, OnPropertyChanged_Val));
        public static readonly DependencyProperty FbdValProperty = DependencyProperty.Register(nameof(FbdVal), typeof(IFbdVal), typeof(LadTextBox), new PropertyMetadata(null, OnPropertyChanged_FbdVal));
        /// <summary>
        /// IsMonitor shares LadVal's callback, so switching it reloads Text from either the shown
        /// value or the program text.
        /// </summary>
        public static readonly DependencyProperty IsMonitorProperty = DependencyProperty.Register(nameof(IsMonitor), typeof(bool), typeof(LadTextBox), new PropertyMetadata(false, OnPropertyChanged_Val));
        public static readonly DependencyProperty IsInputingProperty = DependencyProperty.Register(nameof(IsInputing), typeof(bool), typeof(LadTextBox), new PropertyMetadata(false));
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(nameof(Mode), typeof(Enum_LadTextBoxMode), typeof(LadTextBox), new PropertyMetadata(Enum_LadTextBoxMode.Normal));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(LadTextBox), new PropertyMetadata(string.Empty, OnPropertyChanged_Text));
        /// <summary>
        /// Tick, TickList, TickMax, RectOut, RectIn and IsFreezed all run UpdateTick again, so
        /// clearing IsFreezed applies the current fade and place at once.
        /// </summary>
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(nameof(Tick), typeof(int), typeof(LadTextBox), new PropertyMetadata(0, OnPropertyChanged_Tick));
        public static readonly DependencyProperty TickListProperty = DependencyProperty.Register(nameof(TickList), typeof(int), typeof(LadTextBox), new PropertyMetadata(0, OnPropertyChanged_Tick));
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(nameof(TickMax), typeof(int), typeof(LadTextBox), new PropertyMetadata(10, OnPropertyChanged_Tick));
        public static readonly DependencyProperty RectOutProperty = DependencyProperty.Register(nameof(RectOut), typeof(Rect), typeof(LadTextBox), new PropertyMetadata(new Rect(0, 0, 100, 100), OnPropertyChanged_Tick));
        public static readonly DependencyProperty RectInProperty = DependencyProperty.Register(nameof(RectIn), typeof(Rect), typeof(LadTextBox), new PropertyMetadata(new Rect(0, 0, 100, 100), OnPropertyChanged_Tick));
        public static readonly DependencyProperty IsFreezedProperty = DependencyProperty.Register(nameof(IsFreezed), typeof(bool), typeof(LadTextBox), new PropertyMetadata(false, OnPropertyChanged_Tick));
        public static readonly DependencyProperty IsListOpenedProperty = DependencyProperty.Register(nameof(IsListOpened), typeof(bool), typeof(LadTextBox), new PropertyMetadata(false));
        /// <summary>
        /// Until a text change builds a list, List is an empty array.
        /// </summary>
        public static readonly DependencyProperty ListProperty = DependencyProperty.Register(nameof(List), typeof(IList), typeof(LadTextBox), new PropertyMetadata(new object[] { }));

        /// <summary>
        /// 程序（给出局部变量和参数的补全）
        /// </summary>
        public ILad Lad { get => (ILad)GetValue(LadProperty); set => SetValue(LadProperty, value); }
        /// <summary>
        /// 编辑的值
        /// </summary>
        public ILadVal LadVal { get => (ILadVal)GetValue(LadValProperty); set => SetValue(LadValProperty, value); }
        /// <summary>
        /// 编辑的FBD值；设置时，LadVal 为它的梯图值
        /// </summary>
        public IFbdVal FbdVal { get => (IFbdVal)GetValue(FbdValProperty); set => SetValue(FbdValProperty, value); }
        /// <summary>
        /// 监视时输入要写入的值，而不是编辑程序
        /// </summary>
        public bool IsMonitor { get => (bool)GetValue(IsMonitorProperty); set => SetValue(IsMonitorProperty, value); }
        /// <summary>
        /// 由键盘输入打开：文本已由输入开始，不再由值载入
        /// </summary>
        public bool IsInputing { get => (bool)GetValue(IsInputingProperty); set => SetValue(IsInputingProperty, value); }
        /// <summary>
        /// 文本框的位置格式
        /// </summary>
        public Enum_LadTextBoxMode Mode { get => (Enum_LadTextBoxMode)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public int Tick { get => (int)GetValue(TickProperty); set => SetValue(TickProperty, value); }
        public int TickList { get => (int)GetValue(TickListProperty); set => SetValue(TickListProperty, value); }
        public int TickMax { get => (int)GetValue(TickMaxProperty); set => SetValue(TickMaxProperty, value); }
        /// <summary>
        /// 整个单元的区域（在视图的 CV_Out 中）
        /// </summary>
        public Rect RectOut { get => (Rect)GetValue(RectOutProperty); set => SetValue(RectOutProperty, value); }
        /// <summary>
        /// 值在 RectOut 中的区域
        /// </summary>
        public Rect RectIn { get => (Rect)GetValue(RectInProperty); set => SetValue(RectInProperty, value); }
        /// <summary>
        /// While true, UpdateTick leaves opacity, visibility and place as they are.
        /// </summary>
        public bool IsFreezed { get => (bool)GetValue(IsFreezedProperty); set => SetValue(IsFreezedProperty, value); }
        public bool IsListOpened { get => (bool)GetValue(IsListOpenedProperty); set => SetValue(IsListOpenedProperty, value); }
        public IList List { get => (IList)GetValue(ListProperty); set => SetValue(ListProperty, value); }

        private static void OnPropertyChanged_Val(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadTextBox me) me.LoadText();
        }
        /// <summary>
        /// Only forwards to LadVal, whose own callback reloads the text; a null FbdVal makes LadVal
        /// null, and LoadText then keeps the current Text.
        /// </summary>
        private static void OnPropertyChanged_FbdVal(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadTextBox me) me.LadVal = me.FbdVal?.LadVal;
        }
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadTextBox me) me.OnTextChanged();
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadTextBox me) me.UpdateTick();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes the value's text (its shown value while monitoring), unless input has started.
        /// </summary>
        protected void LoadText()
        {
            // Once typing has opened the box, a value change must not overwrite the typed text; a
            // null value also leaves Text as it is.
            if (IsInputing || LadVal == null) return;
            Text = (IsMonitor ? LadVal.ShowValue : LadVal.Text) ?? string.Empty;
            // Selecting all only while shown lets the next keystroke replace the loaded text; a
            // hidden box selects all when it becomes visible instead.
            if (IsVisible) TB_Text.SelectAll();
        }

        /// <summary>
        /// Keeps the text box in step and, while editing, offers the values that match the text:
        /// the program's local keys, its arguments, then the registers of the value's type.
        /// </summary>
        protected void OnTextChanged()
        {
            // The inequality checks here and in TB_Text_TextChanged stop the two texts from
            // updating each other without end.
            if (TB_Text.Text != Text) TB_Text.Text = Text;
            // Monitoring, a value without a type, or an empty text leaves this empty list, which
            // closes the suggestions.
            IList go = new List<object>();
            if (!IsMonitor && LadVal?.Type != null && !string.IsNullOrEmpty(Text))
            {
                // Either key source may be null when Lad is null; only existing lists are joined,
                // and the register matches always come last.
                IQList<IValInputKey> iks = Lad?.GetLocalInputKeys(Text);
                var argiks = Lad?.GetArgInputKeys(Text);
                if (argiks != null) iks = iks == null ? argiks : new QListConcat<IValInputKey>(iks, argiks);
                var liks = new LadValMatchList(Draverio.Common.App.VS, LadVal.Type, Text);
                iks = iks == null ? liks : new QListConcat<IValInputKey>(iks, liks);
                // QListFace gives the joined lists the IList form that List and the popup's
                // indexing need.
                go = new QListFace<IValInputKey>(iks);
            }
            List = go;
            IsListOpened = go.Count > 0;
            // A new list starts with nothing selected, so Return confirms the text until a row is
            // chosen by keyboard.
            UI_Popup.SelectedIndex = -1;
        }

        /// <summary>
        /// Fades by Tick / TickMax and places the box so that the text lies on RectIn of RectOut.
        /// </summary>
        public void UpdateTick()
        {
            // A frozen box keeps its look; a TickMax of 0 or less would divide by zero, so nothing
            // changes then either.
            if (IsFreezed || TickMax <= 0) return;
            Opacity = (double)Tick / TickMax;
            // Hidden rather than collapsed, so the box keeps its layout size while invisible.
            Visibility = Tick == 0 ? Visibility.Hidden : Visibility.Visible;
            GD_Main.Width = RectOut.Width;
            GD_Main.Height = RectOut.Height;
            // The margin trims RectOut down to RectIn: RectOut 100 by 40 and RectIn at (10, 5)
            // sized 60 by 20 give margins 10, 5, 30 and 15.
            TB_Text.Margin = new Thickness(RectIn.X, RectIn.Y, RectOut.Width - RectIn.Right, RectOut.Height - RectIn.Bottom);
            UI_Popup.PlacementTarget = TB_Text;
            // The popup opens only while both the box and the list are showing or fading in;
            // TickList 4 of 10 gives it opacity 0.4.
            UI_Popup.IsOpen = Tick > 0 && TickList > 0;
            UI_Popup.Opacity = (double)TickList / TickMax;
            Canvas.SetLeft(this, RectOut.X);
            Canvas.SetTop(this, RectOut.Y);
        }

        /// <summary>
        /// Puts the picked register in place of the text.
        /// </summary>
        public void PopupSelect(object item)
        {
            // A register's info is taken directly or from an input key. An item that is neither a
            // register nor a special key leaves Text unchanged, but the caret still moves to the
            // end.
            IValInfo info = item as IValInfo ?? (item as IValInputKey)?.Info;
            if (info != null) Text = info.Address;
            else if (item is ISpecialInputKey sik) Text = sik.Text;
            TB_Text.CaretIndex = Text.Length;
        }

        #endregion

        #region Events

        /// <summary>
        /// Return (confirm) and Escape (cancel).
        /// </summary>
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                // On becoming visible, a box opened by typing keeps the typed start and puts the
                // caret after it; any other box selects everything so typing replaces it.
                if (!(bool)e.OldValue && (bool)e.NewValue)
                {
                    Keyboard.Focus(TB_Text);
                    if (IsInputing) TB_Text.CaretIndex = Text.Length;
                    else TB_Text.SelectAll();
                }
                // Clearing Text on hide also empties the suggestion list through OnTextChanged, so
                // the next opening starts fresh.
                if ((bool)e.OldValue && !(bool)e.NewValue)
                {
                    Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Keys handled in this preview pass never reach the inner text box, so the arrows move the
        /// suggestion selection instead of the caret.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                // Return takes a suggestion only if the keyboard made the selection; a row
                // selected by the mouse does not stop Return from confirming.
                if (IsListOpened && UI_Popup.SelectedIndex >= 0 && UI_Popup.LastDevice == Enum_LadTextLinePopup_Device.Keyboard)
                    PopupSelect(List[UI_Popup.SelectedIndex]);
                else
                    Yes?.Invoke(this, e);
            }
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                No?.Invoke(this, e);
            }
            if (IsListOpened && (e.Key == Key.Up || e.Key == Key.Down))
            {
                e.Handled = true;
                UI_Popup.LastDevice = Enum_LadTextLinePopup_Device.Keyboard;
                // Up and Down clamp instead of wrapping: with 3 items, Down from -1 gives 0, Up at
                // 0 stays 0, and Down at 2 stays 2.
                UI_Popup.SelectedIndex = Math.Max(0, Math.Min(List.Count - 1, UI_Popup.SelectedIndex + (e.Key == Key.Up ? -1 : 1)));
            }
        }

        private void TB_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Copies the typing into Text, which rebuilds the suggestions.
            if (Text != TB_Text.Text) Text = TB_Text.Text;
        }

        #endregion
    }
}
