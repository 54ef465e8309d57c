/*
 * A page-setup dialog panel that implements IDialog. It exposes a bindable IPrinterPage Core and a
 * fixed Title read from the resource strings. Its Yes and No events are raised by the confirm and
 * cancel button handlers, with this panel as sender. Closing or applying the dialog is left to
 * whoever subscribes to those events.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Printers;

namespace Draverio.Dialogs.Printers
{
    /// <summary>
    /// 纸张页属性面板
    /// </summary>
    public partial class PrinterPageDialog : UserControl, IDialog
    {
        #region 构造

        /// <summary>
        /// 构造函数
        /// </summary>
        public PrinterPageDialog()
        {
            this.InitializeComponent();
        }

        #endregion

        #region 属性

        /// <summary>
        /// 绑定属性
        /// </summary>
        public IPrinterPage Core
        {
            get { return (IPrinterPage)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// 绑定属性
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IPrinterPage), typeof(PrinterPageDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Forwards WPF's static change notification for Core to the instance hook.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PrinterPageDialog)
            {
                ((PrinterPageDialog)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Empty hook that runs after each Core change. It is virtual so a derived panel can react
        /// to the new page settings in e.NewValue.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            
        }
        /// <summary>
        /// 大标题
        /// </summary>
        public object Title { get { return Draverio.Common.Properties.Resources.Print_PageName_Setup; } }
        #endregion

        #region 事件方法

        /// <summary>
        /// "确认"按钮动作
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// "取消"按钮动作
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 点击"确定"按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // If nothing is subscribed, the click does nothing. The RoutedEventArgs from the
            // button is passed on unchanged.
            if (this.Yes != null)
            {
                this.Yes(this, e);
            }
        }
        /// <summary>
        /// 点击"取消"按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // Works like the confirm path: No is raised only when something has subscribed to it.
            if (this.No != null)
            {
                this.No(this, e);
            }
        }
        #endregion
    }
}
