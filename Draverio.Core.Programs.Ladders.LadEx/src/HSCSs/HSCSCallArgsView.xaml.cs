/*
 * Dialog body for editing a counter item's call arguments. The hosting dialog reads Title, sets
 * Core, and listens for the Yes and No events that the two buttons raise.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
    /// <summary>
    /// HSCSCallArgsView.xaml の相互作用ロジック
    /// </summary>
    public partial class HSCSCallArgsView : UserControl, IDialog
    {
        /// <summary>
        /// The change callback only forwards to OnCoreChanged, which is empty here and is left for
        /// subclasses to override.
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(HSCSItem), typeof(HSCSCallArgsView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public HSCSCallArgsView()
        {
            this.InitializeComponent();
        }

        public object Title
        {
            // The title is looked up in App.LS on every read instead of being cached.
            get { return App.LS["Dialog.HSCS.CallArguments"]; }
        }

        public HSCSItem Core
        {
            get { return (HSCSItem)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HSCSCallArgsView) ((HSCSCallArgsView)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The click is passed on with this control as sender, and with no subscriber it is
            // ignored.
            this.Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
