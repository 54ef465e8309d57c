/*
 * Lists candidate items in a popup. Pressing an item writes that item's name into the MLadValBox
 * the popup is placed on, then closes the popup. Hovering drives SelectedItem: entering an item
 * selects it and records the mouse as the last device, leaving clears it, and each non-null
 * selection scrolls the list to that item. Replacing ItemsSource clears the selection. Panel is a
 * back-reference that the LadValSpVirStack inside the popup assigns when it loads.
 */
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.PlsBlocks;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// LadValSpPopup.xaml 的交互逻辑
    /// </summary>
    public partial class LadValSpPopup : Popup
    {
        public LadValSpPopup()
        {
            InitializeComponent();
        }

        #region Prop - ItemsSource

        /// <summary>
        /// The setter swallows any exception from SetValue, so a failed assignment silently keeps
        /// the previous list.
        /// </summary>
        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set { try { SetValue(ItemsSourceProperty, value); } catch (Exception) { } }
        }
        private static void OnPropertyChanged_ItemsSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValSpPopup)
                (d as LadValSpPopup).OnItemsSourceChanged(e);
        }
        /// <summary>
        /// The old selection may not exist in the new list, so it is dropped.
        /// </summary>
        protected virtual void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            SelectedItem = null;
        }
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IList), typeof(LadValSpPopup)
            , new PropertyMetadata(null, OnPropertyChanged_ItemsSource));

        #endregion

        #region Prop - SelectedItem

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set { try { SetValue(SelectedItemProperty, value); } catch (Exception) { } }
        }
        private static void OnPropertyChanged_SelectedItem(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValSpPopup)
                (d as LadValSpPopup).OnSelectedItemChanged(e);
        }
        /// <summary>
        /// Keeps the hovered or assigned item in view in UI_ListBox. A null selection scrolls
        /// nothing.
        /// </summary>
        protected virtual void OnSelectedItemChanged(DependencyPropertyChangedEventArgs e)
        {
            if (SelectedItem != null)
                UI_ListBox.ScrollIntoView(SelectedItem);
        }
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(LadValSpPopup)
            , new PropertyMetadata(null, OnPropertyChanged_SelectedItem));

        #endregion

        #region Prop - SelectedIndex

        /// <summary>
        /// Defaults to -1. Its change hook does nothing here.
        /// </summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }
        private static void OnPropertyChanged_SelectedIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValSpPopup)
                (d as LadValSpPopup).OnSelectedIndexChanged(e);
        }
        protected virtual void OnSelectedIndexChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(LadValSpPopup)
            , new PropertyMetadata(-1, OnPropertyChanged_SelectedIndex));

        #endregion

        #region Prop - LastDevice

        /// <summary>
        /// Defaults to None. Within this code it is set only to Mouse, on hover.
        /// </summary>
        public Enum_LadValSpPopup_Device LastDevice
        {
            get => (Enum_LadValSpPopup_Device)GetValue(LastDeviceProperty);
            set => SetValue(LastDeviceProperty, value);
        }
        private static void OnPropertyChanged_LastDevice(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValSpPopup)
                (d as LadValSpPopup).OnLastDeviceChanged(e);
        }
        protected virtual void OnLastDeviceChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public static readonly DependencyProperty LastDeviceProperty = DependencyProperty.Register(nameof(LastDevice), typeof(Enum_LadValSpPopup_Device), typeof(LadValSpPopup)
            , new PropertyMetadata(Enum_LadValSpPopup_Device.None, OnPropertyChanged_LastDevice));

        #endregion

        #region Prop - Panel

        /// <summary>
        /// Assigned and cleared by LadValSpVirStack.OnPopupChanged, not by the popup itself.
        /// </summary>
        internal LadValSpVirStack Panel
        {
            get => (LadValSpVirStack)GetValue(PanelProperty);
            set => SetValue(PanelProperty, value);
        }
        private static void OnPropertyChanged_Panel(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LadValSpPopup)
                (d as LadValSpPopup).OnPanelChanged(e);
        }
        protected virtual void OnPanelChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        public static readonly DependencyProperty PanelProperty = DependencyProperty.Register(nameof(Panel), typeof(LadValSpVirStack), typeof(LadValSpPopup)
            , new PropertyMetadata(null, OnPropertyChanged_Panel));

        #endregion

        #region Event

        /// <summary>
        /// Acts only when the hovered item differs from the current selection, so repeated enters
        /// don't rewrite LastDevice or SelectedItem.
        /// </summary>
        private void LadValSpItemView_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!(sender is FrameworkElement))
                return;
            FrameworkElement ele = (FrameworkElement)sender;
            if (SelectedItem != ele.DataContext)
            {
                LastDevice = Enum_LadValSpPopup_Device.Mouse;
                SelectedItem = ele.DataContext;
            }
        }
        /// <summary>
        /// Clears only when the item being left is the selected one. A leave that arrives after the
        /// pointer has already entered and selected another item therefore does not wipe the newer
        /// selection.
        /// </summary>
        private void LadValSpItemView_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!(sender is FrameworkElement))
                return;
            FrameworkElement ele = (FrameworkElement)sender;
            if (SelectedItem == ele.DataContext)
            {
                SelectedItem = null;
            }
        }
        /// <summary>
        /// Runs on the tunnelling press. Marking it handled keeps routed mouse-down handlers that
        /// ignore handled events from seeing it. Items whose DataContext is null are ignored
        /// entirely.
        /// </summary>
        private void LadValSpItemView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is FrameworkElement))
                return;
            FrameworkElement ele = (FrameworkElement)sender;
            if (ele.DataContext != null)
            {
                e.Handled = true;
                if (PlacementTarget is Common.UI.MLadValBox)
                {
                    Common.UI.MLadValBox ui = (Common.UI.MLadValBox)PlacementTarget;
                    // Separate checks: a context matching several kinds leaves the last match's
                    // name in the box.
                    if (ele.DataContext is ILad)
                    {
                        ILad lad = (ILad)ele.DataContext;
                        ui.Text = lad.Name;
                    }
                    if (ele.DataContext is IFunc)
                    {
                        IFunc func = (IFunc)ele.DataContext;
                        ui.Text = func.Name;
                    }
                    if (ele.DataContext is IModbus)
                    {
                        IModbus modbus = (IModbus)ele.DataContext;
                        ui.Text = modbus.Name;
                    }
                    if (ele.DataContext is ISDOModbus)
                    {
                        ISDOModbus sdo = (ISDOModbus)ele.DataContext;
                        ui.Text = sdo.Name;
                    }
                    if (ele.DataContext is IPlsBlockImage)
                    {
                        IPlsBlockImage pls = (IPlsBlockImage)ele.DataContext;
                        ui.Text = pls.Name;
                    }
                    // Copies the chosen text into the box's value. When that value's ID is the
                    // parent's type key id, the parent's type is resolved again from the new text
                    // through GetReal.
                    if (ui.LadVal != null)
                    {
                        ui.LadVal.Text = ui.Text;
                        if (ui.LadVal.Parent != null)
                            if (ui.LadVal.Parent.Type.KeyId == ui.LadVal.ID)
                                ui.LadVal.Parent.Type = ui.LadVal.Parent.Type.GetReal(ui.Text);
                    }
                }
                // Closes for any item with a context, even when PlacementTarget is not an
                // MLadValBox and nothing was written.
                IsOpen = false;
            }
        }

        #endregion

        #region Load And Unload

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
