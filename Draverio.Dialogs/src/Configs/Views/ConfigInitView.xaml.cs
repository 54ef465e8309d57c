/*
 * A WPF user control holding one core settings object as a dependency property. Every change of
 * that value is forwarded to a protected virtual hook, which is empty here.
 */
namespace Draverio.Dialogs.Configs.Views
{
    using Draverio.Common;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ConfigInitView : UserControl
    {
        public ConfigInitView()
        {
            InitializeComponent();
        }

        #region Props.

        /// <summary>
        /// Unlike the general view's Core, this one has a change callback. The default is null, so
        /// the first non-null assignment fires the hook.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(GlobalSetting), typeof(ConfigInitView), new PropertyMetadata(default, OnPropertyChanged_Core));
        public GlobalSetting Core
        {
            get => (GlobalSetting)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigInitView control) { control.OnCoreChanged(e); }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion Props.
    }
}
