/*
 * Wraps a dialog core supplied by an extension in a WPF UserControl that implements IDialog.
 * Setting the Core dependency property moves the Yes/No subscriptions from the old core to the new
 * one and shows the new core as this control's Content. From then on, the core's Yes and No events
 * are raised again as this control's own events, with this control as the sender. Title asks the
 * core for its text in the current resource culture.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Extensions.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Extensions
{
    public class ExtensionDialog : UserControl, IDialog
    {
        public IExtensionDialog Core
        {
            get { return (IExtensionDialog)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IExtensionDialog), typeof(ExtensionDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// The static callback that the dependency property metadata needs; it forwards to the
        /// instance method only when the changed object is an ExtensionDialog.
        /// </summary>
        static private void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ExtensionDialog)
            {
                var ed = (ExtensionDialog)d;
                ed.OnCoreChanged(e);
            }
        }
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing the old core first keeps a replaced core from still raising this
            // control's events; a null old or new value just skips its branch.
            if (e.OldValue is IExtensionDialog)
            {
                IExtensionDialog oldauthcore = (IExtensionDialog)e.OldValue;
                oldauthcore.Yes -= OnDialogYes;
                oldauthcore.No -= OnDialogNo;
            }
            if (e.NewValue is IExtensionDialog)
            {
                IExtensionDialog newauthcore = (IExtensionDialog)e.NewValue;
                newauthcore.Yes += OnDialogYes;
                newauthcore.No += OnDialogNo;
            }
            // Content is taken from Core, which now holds the new value, so setting Core to null
            // also clears what is displayed.
            this.Content = this.Core;
        }

        public object Title
        {
            get
            {
                if (this.Core == null) return null;
                else return this.Core.GetTitle(Draverio.Common.Properties.Resources.Culture);
            }
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// The event args are passed through unchanged; only the sender is replaced with this
        /// control.
        /// </summary>
        private void OnDialogYes(object sender, RoutedEventArgs e)
        {
            if (Yes != null)
                Yes(this, e);
        }
        private void OnDialogNo(object sender, RoutedEventArgs e)
        {
            if (No != null)
                No(this, e);
        }
    }
}
