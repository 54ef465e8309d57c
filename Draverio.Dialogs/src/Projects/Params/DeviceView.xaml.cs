/*
 * A user control that shows an IProjectParams in the UI_dg grid and calls InvalidateItemsForce on
 * the grid whenever a non-null object is assigned to Core.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Params;

namespace Draverio.Dialogs.Projects.Params {
    /// <summary>
    /// DeviceView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceView : UserControl {

        /// <summary>
        /// Registered with a null default; every change goes through OnPropertyChanged_Core to
        /// OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IProjectParams), typeof(DeviceView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IProjectParams Core {
            get { return (IProjectParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is DeviceView) {
                ((DeviceView)d).OnCoreChanged(e);
            }
        }

        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            // Setting Core to null leaves the grid untouched; only a non-null value triggers the
            // refresh.
            if(e.NewValue != null) {
                UI_dg.InvalidateItemsForce();
            }
        }

        #region Functions

        public DeviceView() {
            InitializeComponent();
        }

        #endregion
    }
}
