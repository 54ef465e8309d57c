/*
 * Implements one axis editor of the jog position page. PosValue holds the axis value, the add and
 * subtract buttons step it by PosValueDelta, and every actual change of PosValue is republished as
 * PosValueChanged for the hosting panel. E names the axis and defaults to X; changing it triggers
 * no behaviour in this code. Enum_UDVJogPosition lists None followed by the six axes, so its
 * default value is None even though the property default is X.
 */
namespace Draverio.View.UDVs.Visuals
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// UDVJogPosition.xaml 的交互逻辑
    /// </summary>
    public partial class UDVJogPosition : UserControl
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UDVJogPosition()
        {
            InitializeComponent();
        }

        /// <summary>
        /// E
        /// </summary>
        public static readonly DependencyProperty EProperty = DependencyProperty.Register(
            "E",
            typeof(Enum_UDVJogPosition),
            typeof(UDVJogPosition),
            new PropertyMetadata(Enum_UDVJogPosition.X, OnPropertyChanged_E));
        /// <summary>
        /// E
        /// </summary>
        public Enum_UDVJogPosition E
        {
            get { return (Enum_UDVJogPosition)GetValue(EProperty); }
            set { SetValue(EProperty, value); }
        }
        private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogPosition)
            {
                ((UDVJogPosition)d).OnEChanged(e);
            }
        }
        /// <summary>
        /// 引发事件:E
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// PosValue
        /// </summary>
        public static readonly DependencyProperty PosValueProperty = DependencyProperty.Register(
            "PosValue",
            typeof(double),
            typeof(UDVJogPosition),
            new PropertyMetadata(0.0, OnPropertyChanged_PosValue));
        /// <summary>
        /// PosValue
        /// </summary>
        public double PosValue
        {
            get { return (double)GetValue(PosValueProperty); }
            set { SetValue(PosValueProperty, value); }
        }
        private static void OnPropertyChanged_PosValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogPosition)
            {
                ((UDVJogPosition)d).OnPosValueChanged(e);
            }
        }
        /// <summary>
        /// 引发事件:PosValue
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnPosValueChanged(DependencyPropertyChangedEventArgs e)
        {
            // WPF calls this only when the new value differs from the old one, so setting the same
            // number raises no event; the arguments carry both the old and the new value.
            PosValueChanged?.Invoke(this, e);
        }
        /// <summary>
        /// 当 PosValue 发生变化时
        /// </summary>
        public event DependencyPropertyChangedEventHandler PosValueChanged;


        /// <summary>
        /// PosValueDelta
        /// </summary>
        public static readonly DependencyProperty PosValueDeltaProperty = DependencyProperty.Register(
            "PosValueDelta",
            typeof(double),
            typeof(UDVJogPosition),
            new PropertyMetadata(1.0, OnPropertyChanged_PosValueDelta));
        /// <summary>
        /// PosValueDelta
        /// </summary>
        public double PosValueDelta
        {
            // Defaults to 1.0, so one button click moves the axis by one unit.
            get { return (double)GetValue(PosValueDeltaProperty); }
            set { SetValue(PosValueDeltaProperty, value); }
        }
        private static void OnPropertyChanged_PosValueDelta(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVJogPosition)
            {
                ((UDVJogPosition)d).OnPosValueDeltaChanged(e);
            }
        }
        /// <summary>
        /// 引发事件:PosValueDelta
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnPosValueDeltaChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            // Goes through the PosValue setter, so each click raises PosValueChanged; for example,
            // PosValue 10 with delta 1 becomes 11.
            PosValue += PosValueDelta;
        }

        private void BN_Sub_Click(object sender, RoutedEventArgs e)
        {
            // For example, PosValue 10 with delta 0.5 becomes 9.5; a negative delta swaps the
            // effect of the two buttons.
            PosValue -= PosValueDelta;
        }
    }

    /// <summary>
    /// Enum_UDVJogPosition
    /// </summary>
    public enum Enum_UDVJogPosition
    {
        /// <summary>
        /// None: 空
        /// </summary>
        None,
        /// <summary>
        /// X:
        /// </summary>
        X,
        /// <summary>
        /// Y:
        /// </summary>
        Y,
        /// <summary>
        /// Z:
        /// </summary>
        Z,
        /// <summary>
        /// A:
        /// </summary>
        A,
        /// <summary>
        /// B:
        /// </summary>
        B,
        /// <summary>
        /// C:
        /// </summary>
        C,
    }
}
