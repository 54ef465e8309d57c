/*
 * A dialog for picking one of the project's text resources from Core. Each time Core is replaced,
 * the selection is cleared. Each newly selected item's template copies its style onto the TB_Demo
 * preview, so the preview shows that resource's font. Yes and No only raise their events, and the
 * choice is read from SelectedItem.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UDVs.Objects;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVTextResourceViewer.xaml 的交互逻辑：从工程的文本素材（字体模板）中选取一条（MainCore.UDVTextSelect）。
    /// </summary>
    public partial class UDVTextResourceViewer : UserControl, IDialogWithMinSize
    {
        public UDVTextResourceViewer()
        {
            InitializeComponent();
        }

        public IUDVTextResources Core
        {
            get { return (IUDVTextResources)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVTextResources), typeof(UDVTextResourceViewer), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Clearing on a new Core keeps an item from the previous resource set from staying
            // selected.
            if (d is UDVTextResourceViewer viewer) viewer.SelectedItem = null;
        }

        /// <summary>
        /// The chosen text resource, its preview text set in the resource's own font.
        /// </summary>
        public IUDVTextResourceItem SelectedItem
        {
            get { return (IUDVTextResourceItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(IUDVTextResourceItem), typeof(UDVTextResourceViewer), new PropertyMetadata(null, OnPropertyChanged_SelectedItem));
        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Clearing the selection, or choosing an item with no template, leaves the preview in
            // the style it last had.
            if (d is UDVTextResourceViewer viewer)
                (e.NewValue as IUDVTextResourceItem)?.Template?.MakeSameStyle(viewer.TB_Demo);
        }

        public object Title
        {
            // Read from App.LS on every access, not cached.
            get { return App.LS["UDV.Dialogs.TextResources"]; }
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// Explicit interface members pass the control's MinWidth and MinHeight to readers of
        /// IDialogWithMinSize.
        /// </summary>
        double IDialogWithMinSize.MinWidth
        {
            get { return MinWidth; }
        }
        double IDialogWithMinSize.MinHeight
        {
            get { return MinHeight; }
        }
    }
}
