/*
 * Lets the user choose one recently opened file. ItemsSource supplies the entries and SelectedItem
 * holds the choice; both ways to confirm, the Yes button and a double-click on the list, raise Yes
 * only when something is selected, while No is raised with no check.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Draverio.Common;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// Lists the recently opened files; the one picked is SelectedItem when Yes is raised
    /// (double-clicking a file picks it too).
    /// </summary>
    public partial class RecentFileListDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(RecentFileListDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(RecentFileListDialog), new PropertyMetadata(null));

        public RecentFileListDialog()
        {
            this.InitializeComponent();
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Title is looked up in App.LS each time it is read, so the caption follows the language
        /// in force at that moment.
        /// </summary>
        public object Title => App.LS["Dialog.RecentFileList"];

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, Yes is not raised, so a Yes handler can rely on SelectedItem
            // being non-null.
            if (SelectedItem != null) Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e) => No?.Invoke(this, e);

        private void LB_Files_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A new empty RoutedEventArgs is passed here rather than the mouse arguments, so
            // handlers see the same kind of args as from the button.
            if (SelectedItem != null) Yes?.Invoke(this, new RoutedEventArgs());
        }
    }
}
