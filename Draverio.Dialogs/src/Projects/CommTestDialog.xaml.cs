/*
 * Provides a communication-setting dialog that holds no work of its own. Each click handler
 * re-raises one of the public events, with the dialog as sender, and leaves testing, detecting and
 * settings to the subscribers. Core is stored as a dependency property, but its change handler
 * here is empty, so setting it has no side effect unless a derived class overrides OnCoreChanged.
 */
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// CommTestDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CommTestDialog : UserControl, IDialog, IDialogCannotResize
    {
        public CommTestDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 核心。
        /// </summary>
        public ICommUserInterface Core
        {
            get => (ICommUserInterface)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        /// <summary>
        /// 核心。
        /// </summary>
        public static readonly DependencyProperty
            CoreProperty = DependencyProperty.Register
            (
                "Core", typeof(ICommUserInterface), typeof(CommTestDialog),
                new PropertyMetadata(null, OnPropertyChanged_Core)
            );
        /// <summary>
        /// Forwards the property change to the virtual OnCoreChanged so that subclasses can react
        /// to Core changes.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CommTestDialog v)
            {
                v.OnCoreChanged(e);
            }
        }

        /// <summary>
        /// 核心变更处理。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// 标题。
        /// </summary>
        public object Title => App.LS["Dialog.CommSetting"];

        /// <summary>
        /// 通信设置被点击事件。
        /// </summary>
        public event RoutedEventHandler CommSetting;
        /// <summary>
        /// 探测网络被点击事件。
        /// </summary>
        public event RoutedEventHandler DetectDevicesInNetworks;
        /// <summary>
        /// 测试被点击事件。
        /// </summary>
        public event RoutedEventHandler Test;
        /// <summary>
        /// 探测被点击事件。
        /// </summary>
        public event RoutedEventHandler Detect;
        /// <summary>
        /// 是按钮被点击事件。
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 否按钮被点击事件。
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 测试按钮被点击事件。
        /// </summary>
        private void BN_Test_Click(object sender, RoutedEventArgs e)
        {
            // The sender becomes this dialog instead of the clicked button, while the original
            // event arguments pass through unchanged.
            Test?.Invoke(this, e);
        }

        /// <summary>
        /// 探测按钮被点击事件。
        /// </summary>
        private void BN_Detect_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber, the null-conditional invoke makes the click do nothing.
            Detect?.Invoke(this, e);
        }

        /// <summary>
        /// 是按钮被点击事件。
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Yes and No only report the choice; closing or applying settings is left to whoever
            // subscribes.
            Yes?.Invoke(this, e);
        }

        /// <summary>
        /// 否按钮被点击事件。
        /// </summary>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// 通信设置。
        /// </summary>
        private void OnCommSetting(object sender, RoutedEventArgs e)
        {
            // Re-raised in the same way as the button handlers, so subscribers always see the
            // dialog as sender.
            CommSetting?.Invoke(this, e);
        }

        /// <summary>
        /// 探测网络。
        /// </summary>
        private void OnDetectingNetwork(object sender, RoutedEventArgs e)
        {
            // Raises DetectDevicesInNetworks, which is a separate event from Detect, so network
            // discovery and device detection can be handled apart.
            DetectDevicesInNetworks?.Invoke(this, e);
        }
    }
}
