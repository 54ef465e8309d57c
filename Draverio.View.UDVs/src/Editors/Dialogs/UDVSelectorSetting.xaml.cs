/*
 * Edits the options of a selector held in Core and switches it between word items and bit items.
 * Setting Core moves the CollectionChanged subscription from the old selector to the new one, so
 * any change of the selector's items reloads ItemList, ItemsCount and the word/bit radio buttons
 * through LoadItems. Changing ItemsCount calls the selector's SetCount, and checking a radio
 * button calls SetWordControl or SetBitControl. The _loading flag marks LoadItems' own writes so
 * they are not sent back into the selector as edits.
 */
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVSelectorSetting.xaml 的交互逻辑：选择器（下拉框、单选框组）的选项，按字或按位写入。
    /// </summary>
    public partial class UDVSelectorSetting : UserControl
    {
        public UDVSelectorSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVSelectorSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVSelectorSetting) ((UDVSelectorSetting)d).OnCoreChanged(e);
        }
        /// <summary>
        /// The item list follows the selector's own collection while it is the Core.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing the old selector stops a replaced Core from still reloading this
            // control when its items change.
            if (e.OldValue is IUDVSelector oldone)
                oldone.CollectionChanged -= OnItemsChanged;
            if (e.NewValue is IUDVSelector newone)
                newone.CollectionChanged += OnItemsChanged;
            Visibility = Core is IUDVSelector ? Visibility.Visible : Visibility.Collapsed;
            LoadItems();
        }

        public int ItemsCount
        {
            get { return (int)GetValue(ItemsCountProperty); }
            set { SetValue(ItemsCountProperty, value); }
        }
        public static readonly DependencyProperty ItemsCountProperty =
            DependencyProperty.Register("ItemsCount", typeof(int), typeof(UDVSelectorSetting), new PropertyMetadata(0, OnPropertyChanged_ItemsCount));
        private static void OnPropertyChanged_ItemsCount(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Writes made by LoadItems are skipped, so reloading does not resize the selector. A
            // null or non-selector Core ignores the count.
            if (d is UDVSelectorSetting s && !s._loading) (s.Core as IUDVSelector)?.SetCount((int)e.NewValue);
        }

        public IList<IUDVSelectorItem> ItemList
        {
            get { return (IList<IUDVSelectorItem>)GetValue(ItemListProperty); }
            set { SetValue(ItemListProperty, value); }
        }
        public static readonly DependencyProperty ItemListProperty =
            DependencyProperty.Register("ItemList", typeof(IList<IUDVSelectorItem>), typeof(UDVSelectorSetting), new PropertyMetadata(null));

        /// <summary>
        /// True only while LoadItems runs. ItemsCount's callback and both radio handlers return
        /// early while it is set.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Word items show their written value, bit items their bit; the radio buttons show which.
        /// </summary>
        protected void LoadItems()
        {
            IUDVSelector selector = Core as IUDVSelector;
            _loading = true;
            ItemList = selector == null ? new List<IUDVSelectorItem>()
                : Enumerable.Range(0, selector.Count).Select(_i => selector[_i]).ToList();
            // Example: a selector with 4 items gives ItemsCount 4, and no selector gives 0.
            ItemsCount = selector?.Count ?? 0;
            // The kind is read from the first item only. An empty list counts as word items, so
            // the word button is checked and the value column is shown.
            bool bits = ItemList.Count > 0 && ItemList[0] is IUDVSelectorBitItem;
            // Setting IsChecked raises the Checked handlers, which return at once because _loading
            // is set.
            RB_Bit.IsChecked = bits;
            RB_Word.IsChecked = !bits;
            DC_SetValue.Visibility = bits ? Visibility.Collapsed : Visibility.Visible;
            DC_Bit.Visibility = bits ? Visibility.Visible : Visibility.Collapsed;
            _loading = false;
        }
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            LoadItems();
        }

        private void RB_Word_Checked(object sender, RoutedEventArgs e)
        {
            // Skipped while LoadItems sets the buttons. Otherwise the selector turns to word
            // items, and the reload shows the converted list and columns.
            if (_loading) return;
            (Core as IUDVSelector)?.SetWordControl();
            LoadItems();
        }
        private void RB_Bit_Checked(object sender, RoutedEventArgs e)
        {
            // Same as the word handler, but turns the selector to bit items.
            if (_loading) return;
            (Core as IUDVSelector)?.SetBitControl();
            LoadItems();
        }
    }
}
