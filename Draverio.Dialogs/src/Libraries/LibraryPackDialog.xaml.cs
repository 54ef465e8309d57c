/*
 * Shows a library pack dialog whose title comes from the App.LS string table. SelectLine jumps to
 * a given range in the memory editor inside UI_Suit. The Yes and No buttons re-raise their clicks
 * as events for the host, and Core changes reach a virtual hook that is empty here.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Libraries.Values;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Libraries
{
    /// <summary>
    /// LibraryPackDialog.xaml 的交互逻辑
    /// </summary>
    public partial class LibraryPackDialog : UserControl, IDialog
    {
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
            ("Core", typeof(ILibrary), typeof(LibraryPackDialog), new PropertyMetadata(null, OnPropertyChanged_Core));

        public LibraryPackDialog()
        {
            InitializeComponent();
        }

        public ILibrary Core
        {
            get { return (ILibrary)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LibraryPackDialog)
            {
                ((LibraryPackDialog)d).OnCoreChanged(e);
            }
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public object Title { get { return App.LS["Dialog.Library.Pack"]; } }

        /// <summary>
        /// The tab is switched before the lookup, so it changes even when the range is missing.
        /// IndexOf searches the filtered MemoriesList, so a range that was filtered out, such as a
        /// Lib one in block 2, returns -1 and no row is selected.
        /// </summary>
        public void SelectLine(ILibValRange range)
        {
            UI_Suit.UI_TabControl.SelectedIndex = 2;
            int Idx = UI_Suit.UI_Memory.MemoriesList.IndexOf(range);
            if (Idx >= 0)
            {
                UI_Suit.UI_Memory.UI_Grid.SelectLine(Idx);
            }
        }

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;
        /// <summary>
        /// Handlers get the dialog as sender, and with no subscriber the click does nothing.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (Yes != null)
            {
                Yes(this, e);
            }
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null)
            {
                No(this, e);
            }
        }
    }
}
