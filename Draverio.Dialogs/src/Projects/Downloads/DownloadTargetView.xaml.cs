/*
 * Presents one DownloadTargetItem as a row and turns its controls into events for the host.
 * Choosing a target raises TargetChanged, and the run and remove buttons raise TargetExecuted and
 * TargetRemoved, each carrying the item. Setting Core shows or hides the row, and Superior is
 * stored with no change callback.
 */
using Draverio.Common.Comm.Downloads;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Downloads
{
    /// <summary>
    /// One target row of the superior download dialog: the target, its device, icon text or file,
    /// and buttons to run the row alone or remove it.
    /// </summary>
    public partial class DownloadTargetView : UserControl
    {
        /// <summary>
        /// The change callback runs on every Core assignment, so clearing Core to null hides the
        /// row instead of showing empty controls.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(DownloadTargetItem), typeof(DownloadTargetView), new PropertyMetadata(null, OnPropertyChanged_Core));
        public static readonly DependencyProperty SuperiorProperty = DependencyProperty.Register(nameof(Superior), typeof(IDownloadSuperiorSystem), typeof(DownloadTargetView), new PropertyMetadata(null));

        public DownloadTargetView()
        {
            InitializeComponent();
        }

        public DownloadTargetItem Core
        {
            get { return (DownloadTargetItem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public IDownloadSuperiorSystem Superior
        {
            get { return (IDownloadSuperiorSystem)GetValue(SuperiorProperty); }
            set { SetValue(SuperiorProperty, value); }
        }

        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A row whose Core is null is collapsed and takes no layout space; assigning an item
            // makes it visible again.
            if (d is DownloadTargetView v) v.Visibility = v.Core == null ? Visibility.Collapsed : Visibility.Visible;
        }

        public event EventHandler TargetChanged;
        public event DownloadTargetEventHandler TargetExecuted;
        public event DownloadTargetEventHandler TargetRemoved;

        private void CB_Target_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection change that leaves Core or its Target null raises nothing, so
            // TargetChanged handlers can read Core.Target without a null check.
            if (Core?.Target != null) TargetChanged?.Invoke(this, EventArgs.Empty);
        }

        private void BN_Execute_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons pass Core in the event args, and a click on a row without a Core is
            // ignored.
            if (Core != null) TargetExecuted?.Invoke(this, new DownloadTargetEventArgs(Core));
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            if (Core != null) TargetRemoved?.Invoke(this, new DownloadTargetEventArgs(Core));
        }
    }
}
