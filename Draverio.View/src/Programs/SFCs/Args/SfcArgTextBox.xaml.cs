/*
 * Provides a small input panel for a unit's two integer arguments. When Unit is assigned, Arg0 and
 * Arg1 are copied from it, and the label is filled from the meaning of the unit type's first
 * argument. Tick and TickMax control a fade, applied only when UpdateTick is called. When the
 * panel turns visible, the keyboard moves into the first argument's box. Return raises Yes and
 * Escape raises No, so the host decides whether to accept or drop the entry.
 */
using Draverio.Common.Programs.SFCs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.Programs.SFCs.Args
{
    /// <summary>
    /// SFC命令 テキストボックス
    /// </summary>
    public partial class SfcArgTextBox : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SfcArgTextBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register(
            nameof(Unit),
            typeof(ISfcUnit),
            typeof(SfcArgTextBox),
            new PropertyMetadata(
                default(ISfcUnit),
                new PropertyChangedCallback(OnPropertyChanged_Unit)));
        /// <summary>
        /// 対象の単位
        /// </summary>
        public ISfcUnit? Unit
        {
            get => (ISfcUnit?)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }
        private static void OnPropertyChanged_Unit(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only SfcArgTextBox instances are forwarded, so the virtual hook can be overridden to
            // react to a new unit.
            if (d is SfcArgTextBox c) c.OnUnitChanged(e);
        }
        /// <summary>
        /// この描写が接続している対象の単位が変更された
        /// </summary>
        protected virtual void OnUnitChanged(DependencyPropertyChangedEventArgs e)
        {
            // If Unit is set to null, nothing is reset. Arg0, Arg1 and the label keep the values
            // from the previous unit.
            if (Unit != null)
            {
                Arg0 = Unit.Arg0;
                Arg1 = Unit.Arg1;
                // The label describes what the first argument means for this unit's type. It is
                // looked up through GetMessage, so a type with no known meaning gives an empty
                // label.
                TL_Arg0.Text = GetMessage(Unit.Type.Arg0Mean);
            }
        }
        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty Arg0Property = DependencyProperty.Register(
            nameof(Arg0),
            typeof(int),
            typeof(SfcArgTextBox),
            new PropertyMetadata(
                default(int),
                new PropertyChangedCallback(OnPropertyChanged_Arg0)));
        /// <summary>
        /// 第一引数
        /// </summary>
        public int Arg0
        {
            get => (int)GetValue(Arg0Property);
            set => SetValue(Arg0Property, value);
        }
        private static void OnPropertyChanged_Arg0(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcArgTextBox c) c.OnArg0Changed(e);
        }
        /// <summary>
        /// この描写が接続している第一引数が変更された
        /// </summary>
        protected virtual void OnArg0Changed(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty Arg1Property = DependencyProperty.Register(
            nameof(Arg1),
            typeof(int),
            typeof(SfcArgTextBox),
            new PropertyMetadata(
                default(int),
                new PropertyChangedCallback(OnPropertyChanged_Arg1)));
        /// <summary>
        /// 第二引数
        /// </summary>
        public int Arg1
        {
            get => (int)GetValue(Arg1Property);
            set => SetValue(Arg1Property, value);
        }
        private static void OnPropertyChanged_Arg1(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcArgTextBox c) c.OnArg1Changed(e);
        }
        /// <summary>
        /// この描写が接続している第二引数が変更された
        /// </summary>
        protected virtual void OnArg1Changed(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(
            nameof(Tick),
            typeof(int),
            typeof(SfcArgTextBox),
            new PropertyMetadata(
                default(int),
                new PropertyChangedCallback(OnPropertyChanged_Tick)));
        /// <summary>
        /// 刻みの値
        /// </summary>
        public int Tick
        {
            get => (int)GetValue(TickProperty);
            set => SetValue(TickProperty, value);
        }
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcArgTextBox c) c.OnTickChanged(e);
        }
        /// <summary>
        /// この描写が接続している刻みの値が変更された
        /// </summary>
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 依存プロパティ
        /// </summary>
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(
            nameof(TickMax),
            typeof(int),
            typeof(SfcArgTextBox),
            new PropertyMetadata(
                20,
                new PropertyChangedCallback(OnPropertyChanged_TickMax)));
        /// <summary>
        /// 刻みの最大値
        /// </summary>
        public int TickMax
        {
            get => (int)GetValue(TickMaxProperty);
            set => SetValue(TickMaxProperty, value);
        }
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SfcArgTextBox c) c.OnTickMaxChanged(e);
        }
        /// <summary>
        /// この描写が接続している刻みの最大値が変更された
        /// </summary>
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// 引数の名前
        /// </summary>
        protected string GetMessage(Enum_ArgMean e)
        {
            // Only the stage and identify meanings have resource strings. Every other value falls
            // to the default branch and returns an empty string.
            switch (e)
            {
                case Enum_ArgMean.Stage:
                    return Draverio.Common.Properties.Resources.StageNumber;
                case Enum_ArgMean.Identify:
                    return Draverio.Common.Properties.Resources.IdentifyNumber;
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// 刻みの描写の更新
        /// </summary>
        public void UpdateTick()
        {
            // The cast makes this a floating-point division. With the default TickMax of 20, a
            // Tick of 10 gives an opacity of 0.5. A TickMax of 0 gives an infinite or NaN opacity
            // rather than an exception.
            Opacity = (double)Tick / TickMax;
            // A Tick of 0 or less collapses the panel whatever the opacity, so the fade ends with
            // the panel fully hidden.
            Visibility = Tick > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
        /// <summary>
        /// 命令が振られた
        /// </summary>
        public event RoutedEventHandler? Yes;
        /// <summary>
        /// 命令が捨てられた
        /// </summary>
        public event RoutedEventHandler? No;
        /// <summary>
        /// プロパティが変更された
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Focus is moved only on the change from hidden to visible, not on every property
            // change. Both logical focus and keyboard focus are set, so typing goes straight into
            // the first argument's box.
            if (e.Property == IsVisibleProperty && (bool)e.OldValue == false && (bool)e.NewValue == true)
            {
                VX_Arg0.Focus();
                Keyboard.Focus(VX_Arg0);
            }
        }
        /// <summary>
        /// キーボードを押した
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // This is the preview (tunnelling) key event, so it runs before the inner text boxes
            // see the key. Marking the event handled keeps Return and Escape from reaching them.
            base.OnPreviewKeyDown(e);
            // Return is always marked handled, even when nobody subscribes to Yes. The
            // KeyEventArgs is passed on as the routed event arguments.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                Yes?.Invoke(this, e);
            }
            // Escape is checked separately. It is marked handled and raises No, so the host can
            // drop the pending entry.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                No?.Invoke(this, e);
            }
        }
    }
}
