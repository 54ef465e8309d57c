/*
 * Edits the sectors of a pie chart held in Core. A new Core shows the control only for an IUDVPie
 * and loads its items into ItemList and ItemsCount. When the count box loses focus, SaveCore
 * resizes the chart at its end to ItemsCount, and LoadCore then shows the result. The list is a
 * new list of the chart's own items, so a count change reaches the chart only through SaveCore.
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
    /// UDVPieSetting.xaml 的交互逻辑：饼状图的数据项（名称与读取的寄存器）。
    /// </summary>
    public partial class UDVPieSetting : UserControl
    {
        public UDVPieSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVPieSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Static change callback of CoreProperty, forwarding to the overridable OnCoreChanged.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVPieSetting) ((UDVPieSetting)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Any Core that is not a pie, including null, collapses the control, and LoadCore then
            // gives an empty list and a count of 0.
            Visibility = Core is IUDVPie ? Visibility.Visible : Visibility.Collapsed;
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
            DependencyProperty.Register("ItemsCount", typeof(int), typeof(UDVPieSetting), new PropertyMetadata(0));

        public IList<IUDVPieItem> ItemList
        {
            get { return (IList<IUDVPieItem>)GetValue(ItemListProperty); }
            set { SetValue(ItemListProperty, value); }
        }
        public static readonly DependencyProperty ItemListProperty =
            DependencyProperty.Register("ItemList", typeof(IList<IUDVPieItem>), typeof(UDVPieSetting), new PropertyMetadata(null));

        /// <summary>
        /// Shows the chart's items and their number.
        /// </summary>
        public void LoadCore()
        {
            IUDVPie chart = Core as IUDVPie;
            // Example: a pie with 2 sectors gives ItemList [chart[0], chart[1]] and ItemsCount 2.
            ItemList = chart == null ? new List<IUDVPieItem>()
                : Enumerable.Range(0, chart.Count).Select(_i => chart[_i]).ToList();
            ItemsCount = ItemList.Count;
        }
        /// <summary>
        /// Gives the chart ItemsCount items, removing from the end or adding at the end.
        /// A new sector copies the last one; the first sector reads a short register.
        /// </summary>
        public void SaveCore()
        {
            IUDVPie chart = Core as IUDVPie;
            if (chart == null) return;
            // Drops sectors from the end. The Count > 0 test ends the loop at an empty chart if
            // ItemsCount is negative.
            while (chart.Count > ItemsCount && chart.Count > 0)
                chart.Remove(chart[chart.Count - 1]);
            while (chart.Count < ItemsCount)
            {
                // A clone keeps the last sector's settings, and only an empty chart starts from a
                // new short item. Example: growing 0 to 2 adds a new item named "1", then its
                // clone named "2".
                IUDVPieItem item = chart.Count > 0 ? chart[chart.Count - 1].Clone() : new UDVPieItem<short>();
                item.Name = (chart.Count + 1).ToString();
                chart.Add(item);
            }
        }

        private void VX_Count_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The typed count goes to the chart first, and the reload then shows the chart's real
            // items and count.
            SaveCore();
            LoadCore();
        }
    }
}
