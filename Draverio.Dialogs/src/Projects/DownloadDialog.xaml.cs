using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// DownloadDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadDialog : UserControl, IDialog, IDialogCannotResize
    {
        public DownloadDialog()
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
                "Core", typeof(ICommUserInterface), typeof(DownloadDialog),
                new PropertyMetadata(null, OnPropertyChanged_Core)
            );
        /// <summary>
        /// Static callback required by the dependency property system; it forwards to the instance
        /// only when the sender is this dialog type.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DownloadDialog v)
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
        public object Title => App.LS["Dialog.Download"];

        /// <summary>
        /// 通信设置被点击事件。
        /// </summary>
        public event RoutedEventHandler CommSetting;
        /// <summary>
        /// 初始化设置被点击事件。
        /// </summary>
        public event RoutedEventHandler InitSetting;
        /// <summary>
        /// 工程设置被点击事件。
        /// </summary>
        public event RoutedEventHandler ProjSetting;
        /// <summary>
        /// 工程内存评估被点击事件。
        /// </summary>
        public event RoutedEventHandler MemoryAccessment;
        /// <summary>
        /// 测试被点击事件。
        /// </summary>
        public event RoutedEventHandler Test;
        /// <summary>
        /// 探测被点击事件。
        /// </summary>
        public event RoutedEventHandler Detect;
        /// <summary>
        /// 探测网络被点击事件。
        /// </summary>
        public event RoutedEventHandler DetectDevicesInNetworks;
        /// <summary>
        /// 是按钮被点击事件。
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// 否按钮被点击事件。
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// 属性变化事件。
        /// </summary>
        /// <param name="e">事件参数。</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == UIElement.IsVisibleProperty)
            {
                // Runs on each showing, so the NotClearHolding flag follows the project setting at
                // that moment, not when the dialog was built.
                if (!(bool)e.OldValue && (bool)e.NewValue)     //从false到true
                {
                    // With no project or no link, the flag is left as it was before.
                    if (App.MC.Pro == null)
                    {
                        return;
                    }
                    if (App.MC.Com == null)
                    {
                        return;
                    }
                    // NotClear sets NotClearHolding and returns early; otherwise the flag is
                    // cleared, so exactly one branch applies.
                    if (App.MC.Pro.Para.Hold.NotClear)
                    {
                        App.MC.Com.UICore.DownloadConfig |= Enum_DownloadConfig.NotClearHolding;
                        return;
                    }
                    // Clears only NotClearHolding; the other DownloadConfig flags keep their values.
                    App.MC.Com.UICore.DownloadConfig &= ~Enum_DownloadConfig.NotClearHolding;
                }
            }
        }

        /// <summary>
        /// 测试按钮被点击事件。
        /// </summary>
        private void BN_Test_Click(object sender, RoutedEventArgs e)
        {
            Test?.Invoke(this, e);
        }

        /// <summary>
        /// 探测按钮被点击事件。
        /// </summary>
        private void BN_Detect_Click(object sender, RoutedEventArgs e)
        {
            Detect?.Invoke(this, e);
        }

        /// <summary>
        /// 是按钮被点击事件。
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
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
            CommSetting?.Invoke(this, e);
        }

        /// <summary>
        /// 工程设置。
        /// </summary>
        private void OnProjSetting(object sender, RoutedEventArgs e)
        {
            ProjSetting?.Invoke(this, e);
        }

        /// <summary>
        /// 工程内存评估。
        /// </summary>
        private void OnProjMemoryAccessment(object sender, RoutedEventArgs e)
        {
            MemoryAccessment?.Invoke(this, e);
        }

        /// <summary>
        /// 初始化设置。
        /// </summary>
        private void OnInitSetting(object sender, RoutedEventArgs e)
        {
            InitSetting?.Invoke(this, e);
        }

        /// <summary>
        /// 探测网络。
        /// </summary>
        private void OnDetectingNetwork(object sender, RoutedEventArgs e)
        {
            DetectDevicesInNetworks?.Invoke(this, e);
        }
    }
}
