/*
 * Provides a button whose read-only Text follows its Mode. Each change of Mode to GCode, Jog or
 * Theme sets a Chinese label, while None and any other value leave Text as it was. WPF does not
 * run the change callback for the default value None, so a new button has a null Text until Mode
 * is first set to another value.
 */
namespace Draverio.View.UDVs.Visuals
{
    using System.Windows;
    using System.Windows.Controls;
    using Draverio.UDVs.Interfaces.Robots;


    /// <summary>
    /// 运行模式选择按钮
    /// </summary>
    public partial class UDVRouteSimulateModeButton : Button
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UDVRouteSimulateModeButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 运行模式
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            "Mode",
            typeof(Enum_RouteSimulateMode),
            typeof(UDVRouteSimulateModeButton),
            new PropertyMetadata(Enum_RouteSimulateMode.None, OnPropertyChanged_Mode));
        /// <summary>
        /// 运行模式
        /// </summary>
        public Enum_RouteSimulateMode Mode
        {
            get { return (Enum_RouteSimulateMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        private static void OnPropertyChanged_Mode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulateModeButton)
            {
                ((UDVRouteSimulateModeButton)d).OnModeChanged(e);
            }
        }
        /// <summary>
        /// 引发事件:运行模式
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnModeChanged(DependencyPropertyChangedEventArgs e)
        {
            // The default branch returns without touching Text, so switching back to None keeps
            // the previous label.
            switch(Mode)
            {
                default: return;
                case Enum_RouteSimulateMode.GCode: Text = "G代码"; return;
                case Enum_RouteSimulateMode.Jog: Text = "点动"; return;
                case Enum_RouteSimulateMode.Theme: Text = "场景"; return;
            }
        }

        /// <summary>
        /// 文本
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(UDVRouteSimulateModeButton),
            new PropertyMetadata(null, OnPropertyChanged_Text));
        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            // Only this class and its subclasses can set Text, so outside code changes the label
            // through Mode.
            protected set { SetValue(TextProperty, value); }
        }
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVRouteSimulateModeButton)
            {
                ((UDVRouteSimulateModeButton)d).OnTextChanged(e);
            }
        }
        /// <summary>
        /// 引发事件:文本
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
