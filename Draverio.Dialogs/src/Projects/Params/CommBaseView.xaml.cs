/*
 * A WPF user control that edits one IPLCCommParams held in the Core dependency property. Each
 * change to Core passes through a static callback to an overridable hook. The reset button calls
 * Core.Reset only after the user answers Yes to a confirmation prompt.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Extentions;
using Draverio.Common.Params;

namespace Draverio.Dialogs.Projects.Params {
    /// <summary>
    /// CommBaseView.xaml 的交互逻辑
    /// </summary>
    public partial class CommBaseView : UserControl {

        /// <summary>
        /// Registered with a null default, so Core stays null until it is bound or set, and every
        /// change runs OnPropertyChanged_Core.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPLCCommParams), typeof(CommBaseView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IPLCCommParams Core {
            get { return (IPLCCommParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is CommBaseView) {
                ((CommBaseView)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Empty hook for subclasses; e.OldValue and e.NewValue give the replaced and the new
        /// object.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
        }

        public CommBaseView() {
            InitializeComponent();
            // Top-left alignment keeps the control at its own size instead of stretching to fill
            // the space its parent offers.
            this.VerticalAlignment = VerticalAlignment.Top;
            this.HorizontalAlignment = HorizontalAlignment.Left;
        }

        private void BN_Reset_Click(object sender, RoutedEventArgs e) {
            // Does nothing when no object is bound, so the prompt never appears without a target.
            if (Core == null) { return; }
            // Any answer other than Yes cancels the reset.
            if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.Quest_ResetDefaultValue) != Common.MessageBoxs.Enum_MessageBoxResult.Yes) {
                return;
            }
            Core.Reset();
        }
    }
}
