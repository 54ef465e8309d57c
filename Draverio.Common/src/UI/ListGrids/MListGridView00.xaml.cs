/*
 * A grid cell control that stretches to fill its slot. It switches between a grey gradient with a
 * mid-grey border and a flat light fill with a black border. UpdateBase picks the look from live
 * mouse state and runs from the constructor, from IsMouseOver changes and from left-button presses
 * and releases. The pressed look therefore shows only while the pointer is inside and the left
 * button is held.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI.ListGrids
{
    /// <summary>
    /// MListGridView00.xaml 的交互逻辑
    /// </summary>
    public partial class MListGridView00 : UserControl
    {
        public MListGridView00()
        {
            InitializeComponent();
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            // Sets the first look. IsMouseOver is false at this point, so the default brushes are
            // used.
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
            // Relative coordinates, so the gradient runs top to bottom, from the lighter stop at 0
            // to the darker stop at 1.
            StartPoint = new Point(0.0, 0.0),
            EndPoint = new Point(0.0, 1.0),
        };
        /// <summary>
        /// 当鼠标按下时的颜色资源
        /// </summary>
        public static Brush Background_MouseDown = new SolidColorBrush(Color.FromArgb(255, 252, 252, 252));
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
        public static Thickness BorderThickness_Default = new Thickness(1.0, 1.0, 1.0, 1.0);
        #endregion

        /// <summary>
        /// 当鼠标状态改变的时候调整色彩
        /// </summary>
        protected void UpdateBase ()
        {
            // Reads the mouse device directly instead of event arguments, so the same call serves
            // property changes and button events alike.
            bool MouseState = IsMouseOver && (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed);

            Background = MouseState ? Background_MouseDown : Background_Default;
            BorderBrush = MouseState ? BorderBrush_MouseDown : BorderBrush_Default;
            // Always the uniform one-unit border, whatever the mouse state.
            BorderThickness = BorderThickness_Default;
        }
        
        /// <summary>
        /// 当其他属性产生变化的时候触发的动作
        /// </summary>
        /// <param name="e">DependencyPropertyChangedEventArgs 类实例</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Leaving the control makes IsMouseOver false, so this restores the default look even
            // when the button is released elsewhere.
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
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            UpdateBase();
        }
    }
}
