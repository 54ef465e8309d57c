/*
 * Collects a search text and a search range for a value table, both read by the Yes handler. E is
 * stored for the caller and defaults to ValElemList. The two radio buttons and Range are kept in
 * step both ways: checking a button writes Range, and writing Range rechecks the buttons.
 */
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Dialogs;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// Asks for the text to search in a value table (E says which: element, initial-value or
    /// monitor table) and whether to search the current row on or the whole table; both are read
    /// when Yes is raised.
    /// </summary>
    public partial class SearchDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty EProperty = DependencyProperty.Register("E", typeof(Enum_SearchDialog), typeof(SearchDialog), new PropertyMetadata(Enum_SearchDialog.ValElemList));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(SearchDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// Range defaults to Current, and its callback runs only on an actual change, so the
        /// default value alone never checks a radio button.
        /// </summary>
        public static readonly DependencyProperty RangeProperty = DependencyProperty.Register("Range", typeof(Enum_SearchRange), typeof(SearchDialog), new PropertyMetadata(Enum_SearchRange.Current, OnPropertyChanged_Range));

        public SearchDialog()
        {
            this.InitializeComponent();
            // Without this the dialog would open with neither button checked, because Range starts
            // at its default and OnPropertyChanged_Range has not run.
            RB_Current.IsChecked = true;
        }

        public Enum_SearchDialog E
        {
            get => (Enum_SearchDialog)GetValue(EProperty);
            set => SetValue(EProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Enum_SearchRange Range
        {
            get => (Enum_SearchRange)GetValue(RangeProperty);
            set => SetValue(RangeProperty, value);
        }

        private static void OnPropertyChanged_Range(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SearchDialog v)
            {
                // Both buttons are set so the one Range names is checked and the other cleared;
                // when this runs from a Checked handler, the checked button is set to the value it
                // already has.
                v.RB_Current.IsChecked = v.Range == Enum_SearchRange.Current;
                v.RB_All.IsChecked = v.Range == Enum_SearchRange.All;
            }
        }

        public object Title => App.LS["Dialog.Search"];

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// If Range already holds the value being written, the callback does not run and the
        /// buttons stay as they are.
        /// </summary>
        private void RB_Current_Checked(object sender, RoutedEventArgs e) => Range = Enum_SearchRange.Current;
        private void RB_All_Checked(object sender, RoutedEventArgs e) => Range = Enum_SearchRange.All;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // A null or empty Text raises nothing, so Yes handlers always receive a non-empty
            // search text.
            if (!string.IsNullOrEmpty(Text)) Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e) => No?.Invoke(this, e);
    }
}
