/*
 * A dialog body for picking a node from a project's image-resource tree. The tree view's selection
 * is mirrored into SelectedItem, which is cleared whenever Core is replaced. The Yes and No
 * buttons only raise events, leaving the host to read SelectedItem and close the dialog. Title and
 * the minimum size reach the host through properties and IDialogWithMinSize.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.UDVs.Objects;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVImageResourceViewer.xaml 的交互逻辑：从工程的图片素材中选取一张（MainCore.UDVImageSelect）。
    /// </summary>
    public partial class UDVImageResourceViewer : UserControl, IDialogWithMinSize
    {
        public UDVImageResourceViewer()
        {
            InitializeComponent();
        }

        public IUDVImageResources Core
        {
            get { return (IUDVImageResources)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVImageResources), typeof(UDVImageResourceViewer), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A new set of resources starts with nothing chosen.
            if (d is UDVImageResourceViewer viewer) viewer.SelectedItem = null;
        }

        /// <summary>
        /// The chosen node; a folder node without a picture can be chosen too, its Source is null.
        /// </summary>
        public IUDVImageResourcesTree SelectedItem
        {
            get { return (IUDVImageResourcesTree)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(IUDVImageResourcesTree), typeof(UDVImageResourceViewer), new PropertyMetadata(null));

        public object Title
        {
            get { return App.LS["UDV.Dialogs.ImageResources"]; }
        }

        private void TV_Items_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A selected tree item that is not an IUDVImageResourcesTree sets SelectedItem to
            // null.
            SelectedItem = e.NewValue as IUDVImageResourcesTree;
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// The click's own event args are passed on, so handlers see the button as the event's
        /// source.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        /// <summary>
        /// Explicit members forward the MinWidth and MinHeight this control inherits from
        /// FrameworkElement.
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
