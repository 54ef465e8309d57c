/*
 * Hosts an EtherCAT configuration as a bindable Core dependency property; a change to Core is
 * routed from the static metadata callback to the instance method OnCoreChanged, which does
 * nothing here but can be overridden by subclasses.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Draverio.View.MotionControls.Configs
{
    /// <summary>
    /// MCEtherCatConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class MCEtherCatConfigView : UserControl
    {
        public MCEtherCatConfigView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Registered with a null default, so Core stays null until something binds or assigns it.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core",
                typeof(Common.MotionControls.Bus.IEtherCatConfig),
                typeof(MCEtherCatConfigView),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        public Common.MotionControls.Bus.IEtherCatConfig Core
        {
            get
            {
                return (Common.MotionControls.Bus.IEtherCatConfig)this.GetValue(CoreProperty);
            }
            set
            {
                this.SetValue(CoreProperty, value);
            }
        }

        private static void OnPropertyChanged_Core(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            (d as MCEtherCatConfigView)?.OnCoreChanged(e);
        }

        /// <summary>
        /// Runs after every change of Core, including a change back to null, with the old and new
        /// values in e.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
