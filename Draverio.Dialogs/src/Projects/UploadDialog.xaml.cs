/*
 * The upload dialog holds the link settings object and the IsComparing flag, and forwards each
 * button or command to a matching event. Every handler raises its event with the dialog as sender
 * and passes the original args on. The dialog checks nothing itself, so validating the link and
 * the chosen parts falls to the event handlers.
 */
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// The upload dialog: the link to use and what to read back from the PLC (program, comment,
    /// initial values, settings). While IsComparing, the upload is for a compare and the parts
    /// are fixed.
    /// </summary>
    public partial class UploadDialog : UserControl, IDialog, IDialogCannotResize
    {
        /// <summary>
        /// Core has no change callback, and the dialog does not subscribe to anything on it.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ICommUserInterface), typeof(UploadDialog), new PropertyMetadata(null));
        /// <summary>
        /// IsComparing defaults to false and has no callback, so code here does not react when it
        /// flips; it is a plain value for the page to read.
        /// </summary>
        public static readonly DependencyProperty IsComparingProperty = DependencyProperty.Register("IsComparing", typeof(bool), typeof(UploadDialog), new PropertyMetadata(false));

        public UploadDialog()
        {
            this.InitializeComponent();
        }

        public ICommUserInterface Core
        {
            get => (ICommUserInterface)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }

        public bool IsComparing
        {
            get => (bool)GetValue(IsComparingProperty);
            set => SetValue(IsComparingProperty, value);
        }

        /// <summary>
        /// The caption is read from App.LS on each access, so it follows the current language.
        /// </summary>
        public object Title => App.LS["Dialog.Upload"];

        public event RoutedEventHandler CommSetting;
        public event RoutedEventHandler DetectDevicesInNetworks;
        public event RoutedEventHandler Test;
        public event RoutedEventHandler Detect;
        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Test_Click(object sender, RoutedEventArgs e) => Test?.Invoke(this, e);
        private void BN_Detect_Click(object sender, RoutedEventArgs e) => Detect?.Invoke(this, e);
        private void BN_Yes_Click(object sender, RoutedEventArgs e) => Yes?.Invoke(this, e);
        private void BN_No_Click(object sender, RoutedEventArgs e) => No?.Invoke(this, e);
        /// <summary>
        /// The sender becomes the dialog rather than the control that fired, while the original
        /// args, including Source and Handled, are passed through unchanged.
        /// </summary>
        private void OnCommSetting(object sender, RoutedEventArgs e) => CommSetting?.Invoke(this, e);
        private void OnDetectingNetwork(object sender, RoutedEventArgs e) => DetectDevicesInNetworks?.Invoke(this, e);
    }
}
