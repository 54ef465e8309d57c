/*
 * Edits the item list of an oscilloscope object held in Core. Setting Core shows the control only
 * for an IUDVOscillioscope and calls LoadCore, which copies the chart's items into ItemList and
 * their number into ItemsCount. When the count box loses keyboard focus, SaveCore trims or extends
 * the chart to ItemsCount, and LoadCore then reads the list back from the chart.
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
    /// UDVOscilloscopeSetting.xaml 的交互逻辑：趋势波的数据项（名称与读取的寄存器）。
    /// </summary>
    public partial class UDVOscilloscopeSetting : UserControl
    {
        public UDVOscilloscopeSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVOscilloscopeSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Static change callback of CoreProperty; it forwards to the instance's OnCoreChanged,
        /// which a derived class may override.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVOscilloscopeSetting) ((UDVOscilloscopeSetting)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null Core or any other kind of object collapses the control, but the list is still
            // reloaded and comes back empty.
            Visibility = Core is IUDVOscillioscope ? Visibility.Visible : Visibility.Collapsed;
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
            DependencyProperty.Register("ItemsCount", typeof(int), typeof(UDVOscilloscopeSetting), new PropertyMetadata(0));

        public IList<IUDVOscilloscopeItem> ItemList
        {
            get { return (IList<IUDVOscilloscopeItem>)GetValue(ItemListProperty); }
            set { SetValue(ItemListProperty, value); }
        }
        public static readonly DependencyProperty ItemListProperty =
            DependencyProperty.Register("ItemList", typeof(IList<IUDVOscilloscopeItem>), typeof(UDVOscilloscopeSetting), new PropertyMetadata(null));

        /// <summary>
        /// Shows the chart's items and their number.
        /// </summary>
        public void LoadCore()
        {
            IUDVOscillioscope chart = Core as IUDVOscillioscope;
            // Reads the items by index from 0 to Count-1 into a new list, and with no chart the
            // list is empty, so ItemsCount falls to 0. Example: a chart of 3 traces gives ItemList
            // [chart[0], chart[1], chart[2]] and ItemsCount 3.
            ItemList = chart == null ? new List<IUDVOscilloscopeItem>()
                : Enumerable.Range(0, chart.Count).Select(_i => chart[_i]).ToList();
            ItemsCount = ItemList.Count;
        }
        /// <summary>
        /// Gives the chart ItemsCount items, removing from the end or adding at the end.
        /// A new trace copies the last one; the first trace reads a short register.
        /// </summary>
        public void SaveCore()
        {
            IUDVOscillioscope chart = Core as IUDVOscillioscope;
            if (chart == null) return;
            // Removes the last trace until the count fits. The Count > 0 test stops the loop at an
            // empty chart when ItemsCount is negative. Example: 5 traces and ItemsCount 3 remove
            // trace 5, then trace 4.
            while (chart.Count > ItemsCount && chart.Count > 0)
                chart.Remove(chart[chart.Count - 1]);
            while (chart.Count < ItemsCount)
            {
                // Each added item is named by its 1-based position. Example: with 2 traces and
                // ItemsCount 4, trace 3 is a clone of trace 2 named "3", and trace 4 is a clone of
                // the new trace 3 named "4".
                IUDVOscilloscopeItem item = chart.Count > 0 ? chart[chart.Count - 1].Clone() : new UDVOscilloscopeItem<short>();
                item.Name = (chart.Count + 1).ToString();
                chart.Add(item);
            }
        }

        private void VX_Count_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Saving first applies the typed count, and reloading then makes ItemsCount and
            // ItemList show what the chart really holds.
            SaveCore();
            LoadCore();
        }
    }
}
