/*
 * Lets the user choose which alerts an alert table or alert scroll object shows, using two lists:
 * the object's own Alerts collection as the active list and UnactiveAlertList for the rest. When
 * Core changes, the control shows itself only for those two kinds and rebuilds the inactive list
 * from every alert in App.MC.UDV that Core does not already hold. The button and double-click
 * handlers then move alerts between the two lists, removing from one and adding to the other. This
 * keeps the lists apart as long as they start that way. Every handler repeats the same steps for
 * the table case and the scroll case.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// Interaction logic for UDVAlertShowerSetting.xaml
    /// </summary>
    public partial class UDVAlertShowerSetting : UserControl
    {
        public UDVAlertShowerSetting()
        {
            InitializeComponent();
            // Each instance gets its own ObservableCollection, which raises change notifications
            // as items are added and removed. The handlers only clear, add to and remove from it
            // and never replace it.
            UnactiveAlertList = new ObservableCollection<IUDVAlertBase>();
        }

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVAlertShowerSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVAlertShowerSetting)
                ((UDVAlertShowerSetting)d).OnCoreChanged(e);
        }

        /// <summary>
        /// Runs whenever Core takes a different value, so switching from one table to another
        /// rebuilds the inactive list for the new one.
        /// </summary>
        private void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            Visibility = (Core is IUDVAlertTable || Core is IUDVAlertScroll) ? Visibility.Visible : Visibility.Collapsed;
            RefreshUnactiveAlertList();
        }

        /// <summary>
        /// Typed as IList, so a caller may supply any list. The callback is empty, so assigning a
        /// new list triggers no refresh.
        /// </summary>
        public static readonly DependencyProperty UnactiveAlertListProperty = DependencyProperty.Register("UnactiveAlertList", typeof(IList<IUDVAlertBase>), typeof(UDVAlertShowerSetting), new PropertyMetadata(new List<IUDVAlertBase>(), OnPropertyChanged_UnactiveAlertList));
        public IList<IUDVAlertBase> UnactiveAlertList
        {
            get { return (IList<IUDVAlertBase>)GetValue(UnactiveAlertListProperty); }
            set { SetValue(UnactiveAlertListProperty, value); }
        }

        private static void OnPropertyChanged_UnactiveAlertList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVAlertShowerSetting)
                ((UDVAlertShowerSetting)d).OnUnactiveAlertListChanged(e);
        }

        private void OnUnactiveAlertListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The alert that the Unactive button and the active-list double-click act on.
        /// SelectedUnactiveAlert below plays the same role for the Active button and the
        /// inactive-list double-click.
        /// </summary>
        public static readonly DependencyProperty SelectedActiveAlertProperty = DependencyProperty.Register("SelectedActiveAlert", typeof(IUDVAlertBase), typeof(UDVAlertShowerSetting), new PropertyMetadata(null, OnPropertyChanged_SelectedActiveAlert));
        public IUDVAlertBase SelectedActiveAlert
        {
            get { return (IUDVAlertBase)GetValue(SelectedActiveAlertProperty); }
            set { SetValue(SelectedActiveAlertProperty, value); }
        }

        private static void OnPropertyChanged_SelectedActiveAlert(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVAlertShowerSetting)
                ((UDVAlertShowerSetting)d).OnSelectedActiveAlertChanged(e);
        }

        private void OnSelectedActiveAlertChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty SelectedUnactiveAlertProperty = DependencyProperty.Register("SelectedUnactiveAlert", typeof(IUDVAlertBase), typeof(UDVAlertShowerSetting), new PropertyMetadata(null, OnPropertyChanged_SelectedUnactiveAlert));
        public IUDVAlertBase SelectedUnactiveAlert
        {
            get { return (IUDVAlertBase)GetValue(SelectedUnactiveAlertProperty); }
            set { SetValue(SelectedUnactiveAlertProperty, value); }
        }

        private static void OnPropertyChanged_SelectedUnactiveAlert(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVAlertShowerSetting)
                ((UDVAlertShowerSetting)d).OnSelectedUnactiveAlertChanged(e);
        }

        private void OnSelectedUnactiveAlertChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the inactive list as the difference between all alerts and Core's alerts. With
        /// App.MC.UDV holding A, B, C and Core holding B, the list becomes A, C in that order.
        /// </summary>
        protected void RefreshUnactiveAlertList()
        {
            if (Core is IUDVAlertTable)
            {
                IUDVAlertTable core = Core as IUDVAlertTable;
                if (core == null)
                    return;
                var uDV = App.MC.UDV;
                if (uDV == null)
                    return;
                // Clearing happens only after both checks pass, so a missing Core or UDV leaves
                // the previous contents in place.
                UnactiveAlertList.Clear();
                foreach (var item in uDV.Alerts)
                    if (!core.Alerts.Contains(item))
                        UnactiveAlertList.Add(item);
            }
            else if (Core is IUDVAlertScroll)
            {
                IUDVAlertScroll core = Core as IUDVAlertScroll;
                if (core == null)
                    return;
                var uDV = App.MC.UDV;
                if (uDV == null)
                    return;
                UnactiveAlertList.Clear();
                foreach (var item in uDV.Alerts)
                    if (!core.Alerts.Contains(item))
                        UnactiveAlertList.Add(item);
            }
        }

        /// <summary>
        /// Moves the selected inactive alert to the end of Core's Alerts and does nothing when no
        /// inactive alert is selected. Continuing the example, activating A leaves Core with B, A
        /// and the inactive list with C.
        /// </summary>
        private void BN_Active_Click(object sender, RoutedEventArgs e)
        {
            var selAlert = SelectedUnactiveAlert;
            if (selAlert == null)
                return;
            if (Core is IUDVAlertTable)
            {
                IUDVAlertTable core = Core as IUDVAlertTable;
                // Removing from the inactive list before adding to Core means the alert never
                // appears in both lists at once.
                UnactiveAlertList.Remove(selAlert);
                core.Alerts.Add(selAlert);
            }
            else if (Core is IUDVAlertScroll)
            {
                IUDVAlertScroll core = Core as IUDVAlertScroll;
                UnactiveAlertList.Remove(selAlert);
                core.Alerts.Add(selAlert);
            }
        }

        /// <summary>
        /// Reverse of BN_Active_Click: takes the selected active alert out of Core and appends it
        /// to the end of the inactive list. After that, the list no longer follows App.MC.UDV order
        /// until the next refresh.
        /// </summary>
        private void BN_Unactive_Click(object sender, RoutedEventArgs e)
        {
            var selAlert = SelectedActiveAlert;
            if (selAlert == null)
                return;
            if (Core is IUDVAlertTable)
            {
                IUDVAlertTable core = Core as IUDVAlertTable;
                core.Alerts.Remove(selAlert);
                UnactiveAlertList.Add(selAlert);
            }
            else if (Core is IUDVAlertScroll)
            {
                IUDVAlertScroll core = Core as IUDVAlertScroll;
                core.Alerts.Remove(selAlert);
                UnactiveAlertList.Add(selAlert);
            }
        }

        private void BN_ActiveAll_Click(object sender, RoutedEventArgs e)
        {
            // Snapshots the list because it is cleared next and then iterated. An empty snapshot
            // returns before anything is cleared.
            var tmpUAList = UnactiveAlertList.ToList();
            if (tmpUAList.Count() == 0)
                return;
            // Alerts are appended to Core in the inactive list's current order, after those Core
            // already holds.
            UnactiveAlertList.Clear();
            if (Core is IUDVAlertTable)
            {
                IUDVAlertTable core = Core as IUDVAlertTable;
                foreach (var item in tmpUAList)
                    core.Alerts.Add(item);
            }
            else if (Core is IUDVAlertScroll)
            {
                IUDVAlertScroll core = Core as IUDVAlertScroll;
                foreach (var item in tmpUAList)
                    core.Alerts.Add(item);
            }
        }

        /// <summary>
        /// Does nothing when Core is neither a table nor a scroll object, or when Core has no
        /// alerts.
        /// </summary>
        private void BN_UnactiveAll_Click(object sender, RoutedEventArgs e)
        {
            if (Core is IUDVAlertTable)
            {
                IUDVAlertTable core = Core as IUDVAlertTable;
                // A copy is taken first because Clear would otherwise empty the collection being
                // iterated. The items are appended after whatever the inactive list already holds.
                var tmpAList = core.Alerts.ToList();
                if (tmpAList.Count() == 0)
                    return;
                core.Alerts.Clear();
                foreach (var item in tmpAList)
                    UnactiveAlertList.Add(item);
            }
            else if (Core is IUDVAlertScroll)
            {
                IUDVAlertScroll core = Core as IUDVAlertScroll;
                var tmpAList = core.Alerts.ToList();
                if (tmpAList.Count() == 0)
                    return;
                core.Alerts.Clear();
                foreach (var item in tmpAList)
                    UnactiveAlertList.Add(item);
            }
        }

        /// <summary>
        /// Performs the same move as BN_Unactive_Click on the same selected alert.
        /// </summary>
        private void LX_Active_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var selAlert = SelectedActiveAlert;
            if (selAlert == null)
                return;
            if (Core is IUDVAlertTable)
            {
                IUDVAlertTable core = Core as IUDVAlertTable;
                core.Alerts.Remove(selAlert);
                UnactiveAlertList.Add(selAlert);
            }
            else if (Core is IUDVAlertScroll)
            {
                IUDVAlertScroll core = Core as IUDVAlertScroll;
                core.Alerts.Remove(selAlert);
                UnactiveAlertList.Add(selAlert);
            }
        }

        /// <summary>
        /// Performs the same move as BN_Active_Click on SelectedUnactiveAlert.
        /// </summary>
        private void LX_Unactive_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var selAlert = SelectedUnactiveAlert;
            if (selAlert == null)
                return;
            if (Core is IUDVAlertTable)
            {
                IUDVAlertTable core = Core as IUDVAlertTable;
                UnactiveAlertList.Remove(selAlert);
                core.Alerts.Add(selAlert);
            }
            else if (Core is IUDVAlertScroll)
            {
                IUDVAlertScroll core = Core as IUDVAlertScroll;
                UnactiveAlertList.Remove(selAlert);
                core.Alerts.Add(selAlert);
            }
        }
    }
}
