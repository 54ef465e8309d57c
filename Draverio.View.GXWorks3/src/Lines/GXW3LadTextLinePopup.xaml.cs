/*
 * A pop-up list control for a ladder text line. Assigning ItemsSource shows the control and
 * selects the first item when the list has entries, or collapses it and clears the selection when
 * it is null or empty. A mouse press on an item view makes that view's DataContext the selected
 * item, and a double-click raises Decided. Handlers of Decided read the choice from SelectedItem.
 */
using Draverio.View.GXWorks3.Units;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;

namespace Draverio.View.GXWorks3.Lines
{
    /// <summary>
    /// GXW3LadTextLinePopup.xaml の相互作用ロジック
    /// </summary>
    public partial class GXW3LadTextLinePopup : UserControl
    {
        /// <summary>項目用のソース</summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(System.Collections.IList), typeof(GXW3LadTextLinePopup), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_ItemsSource)));

        /// <summary>項目用のソース</summary>
        public System.Collections.IList ItemsSource
        {
            get { return (System.Collections.IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>項目用のソースの変更通知イベント</summary>
        private static void OnPropertyChanged_ItemsSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is GXW3LadTextLinePopup) ((GXW3LadTextLinePopup)d).OnItemsSourceChanged(e);
        }

        /// <summary>項目用のソースの変更通知イベント</summary>
        protected virtual void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            // Every assignment resets the selection to the first entry, so a previous choice does
            // not survive a new list.
            if (ItemsSource != null && ItemsSource.Count > 0)
            {
                Visibility = Visibility.Visible;
                SelectedItem = ItemsSource[0];
            }
            else
            {
                Visibility = Visibility.Collapsed;
                SelectedItem = null;
            }
        }

        /// <summary>選択項目</summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register("SelectedItem", typeof(object), typeof(GXW3LadTextLinePopup), new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_SelectedItem)));

        /// <summary>選択項目</summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>選択項目の変更通知イベント</summary>
        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so it forwards to the instance method, which derived classes
            // can override. The base version does nothing.
            if (d is GXW3LadTextLinePopup) ((GXW3LadTextLinePopup)d).OnSelectedItemChanged(e);
        }

        /// <summary>選択項目の変更通知イベント</summary>
        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>決定イベント</summary>
        public event RoutedEventHandler Decided;

        /// <summary>コンストラクタ</summary>
        public GXW3LadTextLinePopup() { InitializeComponent(); }

        /// <summary>
        /// Presses from any sender other than an item view are ignored. The view's DataContext is
        /// used as the selected item.
        /// </summary>
        private void GXW3LadTextLineItemView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is GXW3LadTextLineItemView)) return;
            GXW3LadTextLineItemView g = (GXW3LadTextLineItemView)sender;
            SelectedItem = g.DataContext;
        }

        private void GXW3LadTextLineItemView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The sender is this control, and the mouse event arguments are passed on as they are.
            // Nothing is raised when no handler is attached.
            if (Decided != null) Decided(this, e);
        }

    }
}
