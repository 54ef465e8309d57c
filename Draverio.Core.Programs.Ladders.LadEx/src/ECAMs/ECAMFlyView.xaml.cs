/*
 * Shows an ECAM bound through the Core dependency property. The static change callback forwards to
 * the overridable OnCoreChanged, which does nothing here. When an argument box loses focus, the
 * view asks the current Core to Update.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs {
    public partial class ECAMFlyView : UserControl {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core",
            typeof(ECAM),
            typeof(ECAMFlyView),
            new PropertyMetadata(null, OnPropertyChanged_Core)
            );

        public ECAMFlyView() {
            InitializeComponent();
        }

        public ECAM Core {
            get { return (ECAM)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is ECAMFlyView v) {
                v.OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {

        }
        private void ArgumentBox_LostFocus(object sender, RoutedEventArgs e) {
            // Does nothing when no Core is bound.
            Core?.Update();
        }
    }
}
