/*
 * Tool-box button that changes its image border to show hover and press, and raises its own Click
 * event. Each mouse override calls the base handler first and then Update, which reads the live
 * pointer and left-button state rather than tracking it. UDVToolBox handles Click and reads the
 * button's DataContext.
 */
using Draverio.Common.UDVs.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Draverio.View.UDVs.Editors
{
    /// <summary>
    /// UDVToolButton.xaml 的交互逻辑
    /// </summary>
    public partial class UDVToolButton : UserControl
    {
        /// <summary>
        /// 创建 UDV工具箱按钮
        /// </summary>
        public UDVToolButton()
        {
            this.InitializeComponent();
        }

        #region Method

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Pressed gives a heavier top-left border (2,2,1,1), hover alone gives a heavier
            // bottom-right border (1,1,2,2), and otherwise there is no border.
            if (this.IsMouseOver &&
                Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
                this.BD_ImageBorder.BorderThickness = new Thickness(2,2,1,1);
            else if (this.IsMouseOver)
                this.BD_ImageBorder.BorderThickness = new Thickness(1,1,2,2);
            else
                this.BD_ImageBorder.BorderThickness = new Thickness(0);
        }

        #endregion

        #region Click Event

        /// <summary>
        /// 鼠标点击
        /// </summary>
        public event RoutedEventHandler Click;

        #endregion
        #region Mouse Event

        /// <summary>
        /// 鼠标进入控件
        /// </summary>
        /// <param name="e">与此事件相关联的状态信息和事件数据</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            // The entering pointer may already hold the left button, so Update can show the
            // pressed look at once.
            this.Update();
        }
        /// <summary>
        /// 鼠标离开控件
        /// </summary>
        /// <param name="e">与此事件相关联的状态信息和事件数据</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            // IsMouseOver is false after leaving, so the border is cleared.
            this.Update();
        }

        /// <summary>
        /// 鼠标左键 按下
        /// </summary>
        /// <param name="e">与此事件相关联的状态信息和事件数据</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Switches to the pressed border while the button is held down.
            this.Update();
        }
        /// <summary>
        /// 鼠标左键 释放
        /// </summary>
        /// <param name="e">与此事件相关联的状态信息和事件数据</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            this.Update();

            // Raised after the border returns to the hover look. The mouse event args serve as the
            // routed args, and this button is the sender.
            this.Click?.Invoke(this, e);
        }

        #endregion
    }
}
