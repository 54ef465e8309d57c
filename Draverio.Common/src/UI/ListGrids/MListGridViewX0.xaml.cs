/*
 * A grid cell control that shows its DataContext as content, collapses itself when there is none,
 * and takes its width from the ColumnWidth of the nearest MListGrid ancestor. Its ID dependency
 * property is bound one-way to the data item's ID. Every ID change, DataContext or IsMouseOver
 * change, size change and left-button press or release reruns UpdateBase. UpdateBase chooses the
 * brushes from live mouse state and the border from ID: a cell with an ID above zero leaves out
 * its left edge. Loaded makes the width binding and Unloaded removes it, with root recording
 * whether it was made.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Draverio.Common.UI.ListGrids
{
    /// <summary>
    /// MListGridViewX0.xaml 的交互逻辑
    /// </summary>
    public partial class MListGridViewX0 : UserControl
    {
        public MListGridViewX0()
        {
            InitializeComponent();
            // Adds one extra unit of padding on the left side only.
            Padding = new Thickness(2.0, 1.0, 1.0, 1.0);

            // No Source is set, so the ID path is read from the DataContext. If that object has no
            // ID property, the binding fails and ID stays at its default of 0, which gives the
            // full border.
            Binding bIndex = new Binding("ID")
            {
                Mode = BindingMode.OneWay,
            };
            // Set in the constructor so ID follows every later DataContext change. Because the
            // binding is OneWay, assigning ID in code replaces it.
            BindingOperations.SetBinding(this, IDProperty, bIndex);

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        #region 绑定值的道具

        /// <summary>
        /// ID - 依赖道具
        /// </summary>
        public static readonly DependencyProperty IDProperty = DependencyProperty.Register
            ("ID", typeof(int), typeof(MListGridViewX0), new PropertyMetadata
                (
                0,
                OnPropertyChanged_ID
                ));

        /// <summary>
        /// ID - 封装属性器
        /// </summary>
        public int ID
        {
            get { return (int)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }

        /// <summary>
        /// 当 ID 绑定内容产生变化
        /// </summary>
        /// <param name="d">响应依赖道具变动的对象(须为该类)</param>
        /// <param name="e">变更事件</param>
        private static void OnPropertyChanged_ID(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Property callbacks are static, so this forwards to the virtual OnIDChanged of the
            // instance, where derived cells can also react.
            if (d is MListGridViewX0) { (d as MListGridViewX0).OnIDChanged(e); }
        }

        /// <summary>
        /// 带有改变ID的通知
        /// </summary>
        /// <param name="e">变化前后</param>
        protected virtual void OnIDChanged (DependencyPropertyChangedEventArgs e)
        {
            // The border depends on ID, so a changed ID needs a redraw. An override that skips the
            // base call keeps the old border.
            UpdateBase();
        }

        #endregion

        /// <summary>
        /// 当鼠标状态改变的时候调整色彩
        /// </summary>
        protected void UpdateBase()
        {
            bool MouseState = IsMouseOver && (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed);

            // Collapsed rather than hidden, so a cell without data takes no space in layout.
            Visibility = DataContext != null ? Visibility.Visible : Visibility.Collapsed;

            Background = MouseState ? Background_MouseDown : Background_Default;
            Foreground = MouseState ? Foreground_MouseDown : Foreground_Default;
            BorderBrush = MouseState ? BorderBrush_MouseDown : BorderBrush_Default;
            // Example: ID 0 or a negative ID uses the one-unit border on all four sides. ID 3 uses
            // left 0, top 1, right 1, bottom 1, which drops the left edge.
            BorderThickness = ID > 0 ? BorderThickness_Default : BorderThickness_First;

            Content = DataContext;
        }
        
        /// <summary>
        /// 当卸载时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The Width binding exists only when Loaded found a grid, so a non-null root tells
            // whether there is a binding to clear.
            if (root != null)
            {
                BindingOperations.ClearBinding(this, WidthProperty);
            }
            root = null;
        }

        /// <summary>
        /// 当加载完成时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on each load, so a cell moved under a different grid binds to the new one. The
            // nameof expression yields the path text ColumnWidth.
            if ((root = this.FindAncestor<MListGrid>()) != null)
            {
                Binding b = new Binding()
                {
                    Source = root,
                    Path = new PropertyPath(nameof(root.ColumnWidth)),
                    Mode = BindingMode.OneWay
                };
                // One-way: the grid's ColumnWidth drives this cell's Width, and a local Width
                // assignment would replace the binding.
                BindingOperations.SetBinding(this, WidthProperty, b);
            }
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
            if (e.Property == FrameworkElement.DataContextProperty) { UpdateBase(); }
            if (e.Property == UIElement.IsMouseOverProperty) { UpdateBase(); }
        }

        /// <summary>
        /// 渲染尺寸被修改的时候触发的动作
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Also reruns on every size change, such as when the bound ColumnWidth changes the
            // width.
            UpdateBase();
        }

        /// <summary>
        /// 当鼠标移动到控件上方时触发的动作
        /// </summary>
        /// <param name="e">MouseEventArgs 类实例</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // The hover look comes through the IsMouseOver check in OnPropertyChanged, so these
            // pointer overrides only call the base.
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// 当鼠标移动离开控件上方时触发的动作
        /// </summary>
        /// <param name="e">MouseEventArgs 类实例</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// 当鼠标移动的时触发的动作
        /// </summary>
        /// <param name="e">MouseEventArgs 类实例</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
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
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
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
        public static Thickness BorderThickness_Default = new Thickness(0.0, 1.0, 1.0, 1.0);
        /// <summary>
        /// 箭头填充颜色
        /// </summary>
        public static Brush Fill_Arrow = new SolidColorBrush(Color.FromArgb(255, 128, 128, 128));

        #endregion
    }
}
