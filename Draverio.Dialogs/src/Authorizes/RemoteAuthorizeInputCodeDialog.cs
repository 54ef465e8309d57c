/*
 * Dialog that collects a code string through a dependency property that starts as an empty string,
 * and hands the decision to its host through Yes and No events raised by its two buttons. The
 * change hook for the code is empty and virtual, so a derived class can react to edits.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Authorizes
{
    public partial class RemoteAuthorizeInputCodeDialog : UserControl, Common.Dialogs.IDialog
    {
        public RemoteAuthorizeInputCodeDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// [属性]密码
        /// </summary>
        public string AuthorizeCode
        {
            // Going through GetValue lets bindings supply the value, and before any set it is an
            // empty string, not null.
            get { return (string)this.GetValue(AuthorizeCodeProperty); }
            set { this.SetValue(AuthorizeCodeProperty, value); }
        }
        
        /// <summary>
        /// [依赖属性]密码
        /// </summary>
        public static readonly DependencyProperty AuthorizeCodeProperty =
            DependencyProperty.Register("AuthorizeCode", typeof(string), typeof(RemoteAuthorizeInputCodeDialog),
                new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPropertyChanged_AuthorizeCode)));
        /// <summary>
        /// [依赖属性改变事件捕获]密码
        /// </summary>
        private static void OnPropertyChanged_AuthorizeCode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards the static callback to the instance hook of the dialog whose value changed.
            if (d is RemoteAuthorizeInputCodeDialog source)
            {
                source.OnAuthorizeCodeChanged(e);
            }
        }
        /// <summary>
        /// [属性]密码发生改变后触发
        /// </summary>
        /// <param name="e">内含密码改变前和改变后的数值</param>
        protected virtual void OnAuthorizeCodeChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// The title is always empty, unlike dialogs that read a localized key.
        /// </summary>
        public object Title { get => string.Empty; }

        /// <summary>
        /// “确认”事件句柄，负责响应用户按下“确认”按钮后产生的事件
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// "取消"事件句柄，负责响应用户按下”取消“按钮后产生的事件
        /// </summary>
        public event RoutedEventHandler No;


        /// <summary>
        /// 执行1次“确认”事件触发操作
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Passes the dialog itself as sender, and nothing is raised when no handler is
            // attached.
            Yes?.Invoke(this, e);
        }

        /// <summary>
        /// 执行1次“取消”事件触发操作
        /// </summary>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}
