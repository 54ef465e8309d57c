/*
 * Shows the text items of a text object as a stack of UDVTextItemSetting children in SP_TextItems,
 * one child per item. The list is rebuilt whenever Core is replaced or the object's item
 * collection raises CollectionChanged. The add and remove buttons only change the collection and
 * rely on that event to refresh the list. IsSourceReadOnly is copied to every child, and together
 * with Core's flags it controls the SP_ModifyItem buttons. A Core that is not an IUDVText leaves
 * the list empty.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVTextSetting.xaml 的互動邏輯
    /// </summary>
    public partial class UDVTextSetting : UserControl
    {
        public UDVTextSetting()
        {
            InitializeComponent();
        }

        #region Dependency Properties

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVObject),
            typeof(UDVTextSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d as UDVTextSetting == null) return; ((UDVTextSetting)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing stops a replaced object's collection from still triggering Reset on
            // this control.
            if (e.OldValue is IUDVText)
                ((IUDVText)e.OldValue).CollectionChanged -= OnTextItemColleChanged;
            if (e.NewValue is IUDVText)
                ((IUDVText)e.NewValue).CollectionChanged += OnTextItemColleChanged;
            // The add/remove buttons appear only when IsSourceReadOnly is true and the object has
            // neither the date-time nor the ASCII flag.
            this.SP_ModifyItem.Visibility = IsSourceReadOnly && Core != null && (Core.Flags & Enum_UDVFlag.DateTime) == 0 && (Core.Flags & Enum_UDVFlag.Ascii) == 0 ? Visibility.Visible : Visibility.Collapsed;
            Reset();
        }

        public bool IsSourceReadOnly
        {
            get { return (bool)GetValue(IsSourceReadOnlyProperty); }
            set { SetValue(IsSourceReadOnlyProperty, value); }
        }
        public static readonly DependencyProperty IsSourceReadOnlyProperty = DependencyProperty.Register("IsSourceReadOnly", typeof(bool),
                typeof(UDVTextSetting), new PropertyMetadata(false, OnPropertyChanged_IsSourceReadOnly));
        private static void OnPropertyChanged_IsSourceReadOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d as UDVTextSetting == null) return; ((UDVTextSetting)d).OnIsSourceReadOnlyChanged(e);
        }
        protected virtual void OnIsSourceReadOnlyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The cast in the loop holds because Reset only ever adds UDVTextItemSetting children.
            foreach (UDVTextItemSetting item in SP_TextItems.Children)
                item.IsSourceReadOnly = this.IsSourceReadOnly;
            this.SP_ModifyItem.Visibility = IsSourceReadOnly && Core != null && (Core.Flags & Enum_UDVFlag.DateTime) == 0 && (Core.Flags & Enum_UDVFlag.Ascii) == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Detaching clears each child's Core before its CoreParent, so the child's old-value
        /// branch still sees the parent flags and writes its editor text back into its item.
        /// Clearing CoreParent first would skip that write-back.
        /// </summary>
        public void Reset()
        {
            //clear items
            foreach (UDVTextItemSetting item in SP_TextItems.Children)
            { item.Core = null; item.CoreParent = null; }
            SP_TextItems.Children.Clear();
            //text check
            IUDVText text = this.Core as IUDVText;
            if (text == null) return;
            //reset context
            for (int i = 0; i < text.Count; i++)
            {
                var item = text[i];
                // After the Clear above, this loop adds exactly one child per item: a text with 3
                // items ends with 3 children, in the same order.
                while (SP_TextItems.Children.Count <= i)
                    SP_TextItems.Children.Add(new UDVTextItemSetting());
                var itemSetting = SP_TextItems.Children[i] as UDVTextItemSetting;
                // IsSourceReadOnly and CoreParent are set before Core because the child's Core
                // handler reads CoreParent's flags to decide whether to load the item's Getter.
                itemSetting.IsSourceReadOnly = IsSourceReadOnly; itemSetting.CoreParent = Core; itemSetting.Core = item;
            }
        }

        #endregion
        
        #region Events

        private void OnTextItemColleChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.Reset();
        }

        private void BN_AddItem_Click(object sender, RoutedEventArgs e)
        {
            IUDVText text = this.Core as IUDVText;
            if (text == null) return;
            // The new item is a clone of the last item, which carries over its other settings, but
            // it gets a fresh empty source. If the last entry is null, a default UDVTextItem is
            // used instead.
            var item = (text[text.Count - 1]?.Clone() as UDVTextItem) ?? new UDVTextItem();
            item.Getter = new UDVValue<string>() { Value = string.Empty };
            // Adding the item raises CollectionChanged, which calls Reset and rebuilds the child
            // list.
            text.Add(item);
        }

        private void BN_RemoveLast_Click(object sender, RoutedEventArgs e)
        {
            IUDVText text = this.Core as IUDVText;
            if (text == null) return;
            // At least one item is always kept: with a Count of 1 the click does nothing, and with
            // a Count of 3 only the third item is removed.
            if (text.Count <= 1) return;
            text.Remove(text[text.Count - 1]);
        }

        #endregion

    }
}
