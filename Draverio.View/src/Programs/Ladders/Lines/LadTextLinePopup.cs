/*
 * Draws a completion list as a pooled column of LadTextLineItemView rows inside a scrolling,
 * bordered popup. Assigning ItemsSource decides which rows are shown, and SelectedIndex marks one
 * row and scrolls to it; both take effect through the property callbacks. Pointing at a row
 * selects it and records the mouse as LastDevice. Releasing the left button on a row walks up the
 * logical tree to the nearest LadTextLineBox or LadTextBox and passes the row's item to that box's
 * PopupSelect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.View.Programs.Ladders.Lines
{
    /// <summary>
    /// 梯图文本框的补全弹出：一行一个 LadTextLineItemView。
    /// The box that owns it (LadTextLineBox, LadTextBox) moves the selection by keyboard; a click
    /// on a row hands the row's item to the owner's PopupSelect.
    /// </summary>
    public class LadTextLinePopup : Popup
    {
        /// <summary>
        /// Rows drawn at most; longer lists are cut here.
        /// </summary>
        public const int RowMax = 200;

        /// <summary>
        /// Only assigning a new list fires the callback, because the popup does not watch the list
        /// itself. Items added to or removed from the same list stay undrawn until ItemsSource is
        /// set again.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IList), typeof(LadTextLinePopup), new PropertyMetadata(null, OnPropertyChanged_ItemsSource));
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            nameof(SelectedIndex), typeof(int), typeof(LadTextLinePopup), new PropertyMetadata(-1, OnPropertyChanged_SelectedIndex));

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        /// <summary>
        /// 最后一次改变选择的设备
        /// </summary>
        public Enum_LadTextLinePopup_Device LastDevice { get; set; } = Enum_LadTextLinePopup_Device.None;

        private static void OnPropertyChanged_ItemsSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadTextLinePopup p) p.UpdateRows();
        }
        private static void OnPropertyChanged_SelectedIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadTextLinePopup p) p.UpdateSelect();
        }

        private readonly StackPanel panel;
        private readonly ScrollViewer scroll;
        private readonly Border border;
        /// <summary>
        /// Row pool in panel order. It only grows, so rows made for a long list are kept and
        /// collapsed when a shorter list arrives.
        /// </summary>
        private readonly List<LadTextLineItemView> rows;

        public LadTextLinePopup()
        {
            rows = new List<LadTextLineItemView>();
            panel = new StackPanel();
            scroll = new ScrollViewer { Content = panel, MaxHeight = 240, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            border = new Border { Child = scroll, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Background = Brushes.White, MinWidth = 160 };
            Child = border;
            AllowsTransparency = true;
            StaysOpen = true;
            UpdateRows();
        }

        protected void UpdateRows()
        {
            IList list = ItemsSource;
            // The shown row count is the list's count capped at RowMax, and 0 for a null list: 350
            // items give 200 rows, no list gives 0.
            int count = Math.Min(list?.Count ?? 0, RowMax);
            while (rows.Count < count)
            {
                var row = new LadTextLineItemView();
                row.MouseEnter += OnRowMouseEnter;
                row.MouseLeftButtonUp += OnRowMouseLeftButtonUp;
                rows.Add(row);
                panel.Children.Add(row);
            }
            for (int i = 0; i < rows.Count; i++)
            {
                // Rows past the count are collapsed and drop their item, so entries from an
                // earlier list never show.
                rows[i].Visibility = i < count ? Visibility.Visible : Visibility.Collapsed;
                rows[i].DataContext = i < count ? list[i] : null;
            }
            // With no rows the border is collapsed too, so nothing is visible even while the popup
            // is open.
            border.Visibility = count > 0 ? Visibility.Visible : Visibility.Collapsed;
            // A selection beyond the new row count is cleared. The setter's callback already runs
            // UpdateSelect; the call below covers the case where the index did not change.
            if (SelectedIndex >= count) SelectedIndex = -1;
            UpdateSelect();
        }

        protected void UpdateSelect()
        {
            for (int i = 0; i < rows.Count; i++)
                rows[i].IsSelected = i == SelectedIndex;
            // Keeps a keyboard-moved selection visible inside the ScrollViewer; -1 scrolls
            // nothing.
            if (SelectedIndex >= 0 && SelectedIndex < rows.Count)
                rows[SelectedIndex].BringIntoView();
        }

        private void OnRowMouseEnter(object sender, MouseEventArgs e)
        {
            int ix = rows.IndexOf(sender as LadTextLineItemView);
            if (ix < 0) return;
            LastDevice = Enum_LadTextLinePopup_Device.Mouse;
            SelectedIndex = ix;
        }

        private void OnRowMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var row = sender as LadTextLineItemView;
            if (row?.DataContext == null) return;
            LastDevice = Enum_LadTextLinePopup_Device.Mouse;
            // The owner is the box whose XAML holds this popup.
            for (DependencyObject p = Parent; p != null; p = LogicalTreeHelper.GetParent(p))
            {
                if (p is LadTextLineBox line) { line.PopupSelect(row.DataContext); break; }
                if (p is LadTextBox box) { box.PopupSelect(row.DataContext); break; }
            }
            // Marks the click handled so it does not bubble further once the owner has taken the
            // item.
            e.Handled = true;
        }
    }
}
