/*
 * A grid cell control that shows its DataContext object as its content. It uses the same pressed
 * and default brushes as the other cells, but its default border has no top edge (left 1, top 0,
 * right 1, bottom 1). UpdateBase sets brushes, border and content together. It runs on
 * construction, on DataContext and IsMouseOver changes, on left-button press and on the tunneling
 * release. On load it keeps the nearest MListGrid ancestor in root; on unload it drops that
 * reference and clears any binding on Width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI.ListGrids
{
    /// <summary>
    /// MListGridView0Y.xaml 的交互逻辑
    /// </summary>
    public partial class MListGridView0Y : UserControl
    {
        public MListGridView0Y()
        {
            InitializeComponent();
            // Content starts from whatever DataContext holds at construction. The DataContext
            // change handler refreshes it later.
            UpdateBase();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// 当鼠标状态改变的时候调整色彩
        /// </summary>
        protected void UpdateBase()
        {
            bool MouseState = IsMouseOver && (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed);

            Background = MouseState ? Background_MouseDown : Background_Default;
            Foreground = MouseState ? Foreground_MouseDown : Foreground_Default;
            BorderBrush = MouseState ? BorderBrush_MouseDown : BorderBrush_Default;
            BorderThickness = BorderThickness_Default;

            // Replacing Content on every refresh keeps it equal to DataContext, so the shown
            // content follows the data without a binding.
            Content = DataContext;
        }

        /// <summary>
        /// 当卸载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            root = null;
            // Drops the ancestor reference so the control keeps no link to a grid it has left, and
            // removes any Width binding along with it.
            BindingOperations.ClearBinding(this, WidthProperty);
        }

        /// <summary>
        /// 当加载完成时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The found ancestor stays in root until the control is unloaded.
            _ = (root = this.FindAncestor<MListGrid>());
        }

        /// <summary>
        /// 根控件
        /// </summary>
        private MListGrid root;

        /// <summary>
        /// 当其他属性产生变化的时候触发的动作
        /// </summary>
        /// <param name="e">DependencyPropertyChangedEventArgs 类实例</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // A DataContext change must rerun UpdateBase, because that is where Content is copied
            // from DataContext.
            if (e.Property == FrameworkElement.DataContextProperty) { UpdateBase(); }
            if (e.Property == UIElement.IsMouseOverProperty) { UpdateBase(); }
        }

        /// <summary>
        /// 当按下鼠标按键的时候触发的动作
        /// </summary>
        /// <param name="e">MouseButtonEventArgs 类实例</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            UpdateBase();
        }

        /// <summary>
        /// 当松开鼠标按键的时候触发的动作
        /// </summary>
        /// <param name="e">MouseButtonEventArgs 类实例</param>
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Uses the preview release, which tunnels down from the root before the bubbling
            // release event, so the refresh runs early in the route.
            base.OnPreviewMouseLeftButtonUp(e);
            UpdateBase();
        }

        #region 作图坐标及参数
        /// <summary>
        /// 当鼠标未按下时的颜色资源
        /// </summary>
        public static Brush Background_Default = new LinearGradientBrush(
            new GradientStopCollection()
            {
                new GradientStop(Color.FromArgb(255,252,252,252),0),
                new GradientStop(Color.FromArgb(255,208,208,208),1.0),
            })
        {
            // Vertical gradient, lighter at the top and darker at the bottom. Both foreground
            // brushes are black, so text colour stays the same when pressed.
            StartPoint = new Point(0.0, 0.0),
            EndPoint = new Point(0.0, 1.0),
        };
        /// <summary>
        /// 当鼠标未按下时的颜色资源
        /// </summary>
        public static Brush Foreground_Default = Brushes.Black;
        /// <summary>
        /// 当鼠标按下时的颜色资源
        /// </summary>
        public static Brush Background_MouseDown = new SolidColorBrush(Color.FromArgb(255, 252, 252, 252));
        /// <summary>
        /// 当鼠标按下时的颜色资源
        /// </summary>
        public static Brush Foreground_MouseDown = Brushes.Black;
        /// <summary>
        /// 当鼠标未按下时的颜色资源
        /// </summary>
        public static Brush BorderBrush_Default = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));
        /// <summary>
        /// 当鼠标按下时的颜色资源
        /// </summary>
        public static Brush BorderBrush_MouseDown = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
        /// <summary>
        /// 单元格的边界宽度道具 - 作为首个元素时的边界宽度
        /// </summary>
        public static Thickness BorderThickness_First = new Thickness(1.0);
        /// <summary>
        /// 单元格的边界宽度道具 - 默认值
        /// </summary>
        public static Thickness BorderThickness_Default = new Thickness(1.0, 0.0, 1.0, 1.0);
        #endregion
    }
}
