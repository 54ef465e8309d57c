/*
 * Edits a bar chart's item list through a count box. LoadCore copies the chart's items into
 * ItemList and sets ItemsCount to their number, while SaveCore trims or grows the chart to
 * ItemsCount. Leaving the count box runs SaveCore then LoadCore, so the list and the count show
 * the chart as it ends up.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVHistogramSetting.xaml 的交互逻辑：柱状图的数据项（名称与读取的寄存器）。
    /// </summary>
    public partial class UDVHistogramSetting : UserControl
    {
        public UDVHistogramSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVHistogramSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistogramSetting) ((UDVHistogramSetting)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            Visibility = Core is IUDVHistogram ? Visibility.Visible : Visibility.Collapsed;
            // Also runs when Core is not a chart, which empties the list and sets the count to 0.
            LoadCore();
        }

        /// <summary>
        /// The number of items SaveCore gives the chart.
        /// </summary>
        public int ItemsCount
        {
            get { return (int)GetValue(ItemsCountProperty); }
            set { SetValue(ItemsCountProperty, value); }
        }
        public static readonly DependencyProperty ItemsCountProperty =
            DependencyProperty.Register("ItemsCount", typeof(int), typeof(UDVHistogramSetting), new PropertyMetadata(0));

        public IList<IUDVHistogramItem> ItemList
        {
            get { return (IList<IUDVHistogramItem>)GetValue(ItemListProperty); }
            set { SetValue(ItemListProperty, value); }
        }
        public static readonly DependencyProperty ItemListProperty =
            DependencyProperty.Register("ItemList", typeof(IList<IUDVHistogramItem>), typeof(UDVHistogramSetting), new PropertyMetadata(null));

        /// <summary>
        /// Shows the chart's items and their number.
        /// </summary>
        public void LoadCore()
        {
            IUDVHistogram chart = Core as IUDVHistogram;
            // The list is a new copy built by index, so it doesn't change when the chart later
            // gains or loses items.
            ItemList = chart == null ? new List<IUDVHistogramItem>()
                : Enumerable.Range(0, chart.Count).Select(_i => chart[_i]).ToList();
            ItemsCount = ItemList.Count;
        }
        /// <summary>
        /// Gives the chart ItemsCount items, removing from the end or adding at the end.
        /// A new bar copies the last one (its range and colour); the first bar reads a short register over 0 to 100.
        /// </summary>
        public void SaveCore()
        {
            IUDVHistogram chart = Core as IUDVHistogram;
            if (chart == null) return;
            // Removes from the end; the Count > 0 test also stops a zero or negative ItemsCount at
            // an empty chart. With 3 bars and ItemsCount 1, bars 3 and then 2 are removed.
            while (chart.Count > ItemsCount && chart.Count > 0)
                chart.Remove(chart[chart.Count - 1]);
            while (chart.Count < ItemsCount)
            {
                IUDVHistogramItem item = chart.Count > 0 ? chart[chart.Count - 1].Clone() : new UDVHistogramItem<short>() { Mininum = new UDVValue<short>() { Value = 0 }, Maxinum = new UDVValue<short>() { Value = 100 } };
                // Named by its 1-based position before Add: growing from 3 to 5 bars adds clones
                // named 4 and 5, and existing names are left as they are.
                item.Name = (chart.Count + 1).ToString();
                chart.Add(item);
            }
        }

        private void VX_Count_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // SaveCore must come first so LoadCore reads the resized chart; a count the chart
            // can't reach, such as -2, is reset to the real count.
            SaveCore();
            LoadCore();
        }
    }
}
