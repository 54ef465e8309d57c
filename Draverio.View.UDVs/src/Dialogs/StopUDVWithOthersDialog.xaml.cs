/*
 * A user control that works as a yes/no dialog with a localized title and four boolean dependency
 * properties. Two of them, IsSimulating and IsMonitoring, default to false and report what is
 * running. The other two, IsStopSimulating and IsStopMonitoring, default to true and hold whether
 * each should be stopped. Each property's change callback forwards to a protected virtual hook
 * that is empty here. The two button handlers re-raise their clicks as the Yes and No events, with
 * the dialog as sender.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Properties;
using Draverio.Common.UDVs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Dialogs
{
    /// <summary>
    /// StopUDVWithOthersDialog.xaml 的交互逻辑
    /// </summary>
    public partial class StopUDVWithOthersDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty IsSimulatingProperty = DependencyProperty.Register
            ("IsSimulating", typeof(bool), typeof(StopUDVWithOthersDialog)
            , new PropertyMetadata(false, OnPropertyChanged_IsSimulating));
        public static readonly DependencyProperty IsMonitoringProperty = DependencyProperty.Register
            ("IsMonitoring", typeof(bool), typeof(StopUDVWithOthersDialog)
            , new PropertyMetadata(false, OnPropertyChanged_IsMonitoring));
        /// <summary>
        /// The default of true means stopping simulation is selected unless a caller or binding
        /// clears it.
        /// </summary>
        public static readonly DependencyProperty IsStopSimulatingProperty = DependencyProperty.Register
           ("IsStopSimulating", typeof(bool), typeof(StopUDVWithOthersDialog)
           , new PropertyMetadata(true, OnPropertyChanged_IsStopSimulating));
        public static readonly DependencyProperty IsStopMonitoringProperty = DependencyProperty.Register
            ("IsStopMonitoring", typeof(bool), typeof(StopUDVWithOthersDialog)
            , new PropertyMetadata(true, OnPropertyChanged_IsStopMonitoring));

        public StopUDVWithOthersDialog()
        {
            InitializeComponent();
        }

        public bool IsSimulating
        {
            get => (bool)GetValue(IsSimulatingProperty);
            set => SetValue(IsSimulatingProperty, value);
        }
        /// <summary>
        /// PropertyMetadata needs a static callback. The type test dispatches to the instance hook
        /// and ignores any other DependencyObject.
        /// </summary>
        private static void OnPropertyChanged_IsSimulating(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StopUDVWithOthersDialog obj) obj.OnIsSimulatingChanged(e);
        }
        /// <summary>
        /// The static callback calls this hook on every value change, so overriding it is how a
        /// subclass reacts.
        /// </summary>
        protected virtual void OnIsSimulatingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsMonitoring
        {
            get => (bool)GetValue(IsMonitoringProperty);
            set => SetValue(IsMonitoringProperty, value);
        }
        private static void OnPropertyChanged_IsMonitoring(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StopUDVWithOthersDialog obj) obj.OnIsMonitoringChanged(e);
        }
        protected virtual void OnIsMonitoringChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsStopSimulating
        {
            get => (bool)GetValue(IsStopSimulatingProperty);
            set => SetValue(IsStopSimulatingProperty, value);
        }
        private static void OnPropertyChanged_IsStopSimulating(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StopUDVWithOthersDialog obj) obj.OnIsStopSimulatingChanged(e);
        }
        protected virtual void OnIsStopSimulatingChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public bool IsStopMonitoring
        {
            get => (bool)GetValue(IsStopMonitoringProperty);
            set => SetValue(IsStopMonitoringProperty, value);
        }
        private static void OnPropertyChanged_IsStopMonitoring(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StopUDVWithOthersDialog obj) obj.OnIsStopMonitoringChanged(e);
        }
        protected virtual void OnIsStopMonitoringChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The text is looked up in App.LS on every read, so a changed language table shows on the
        /// next read.
        /// </summary>
        public object Title => App.LS["Dialog.UDV.StopExecuteWithOthers"];

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// Passing this instead of sender gives handlers the dialog itself, so they can read
        /// IsStopSimulating and IsStopMonitoring. The original event args go on unchanged.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber, the null-conditional call makes the click a no-op.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }
    }
}
