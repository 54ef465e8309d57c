/*
 * Hosts the other-settings panel bound to a GlobalSetting object; a new Core value is routed
 * through the static callback to an overridable hook that does nothing here.
 */
using Draverio.Common;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Configs.Views
{
    /// <summary>
    /// MVC3 V1 VIEW 
    /// 其他配置界面
    /// </summary>
    public partial class ConfigOtherView : UserControl
    {
        /// <summary>
        /// 绑定主动配置属性
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(GlobalSetting), typeof(ConfigOtherView),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        public GlobalSetting Core
        {
            get { return (GlobalSetting)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigOtherView c)
            {
                c.OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Left empty; an override receives the previous and new GlobalSetting in e.OldValue and
        /// e.NewValue.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public ConfigOtherView()
        {
            InitializeComponent();
        }
    }
}
