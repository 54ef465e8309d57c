/*
 * Backs a dialog that edits one history definition: its sampling mode, what happens when it is
 * full, and its list of items. Setting Core fills the IsTimer, IsTrigger and IsClock mode flags,
 * the full-handle check flags and the Items view from the history. Later changes to those flags
 * are written straight back into Core. Adding and changing items goes through one shared item
 * dialog, whose Yes and No handlers apply or discard its template item. Apply checks Core and then
 * either loads it into OldCore or adds it to the project's histories, showing any failure through
 * App.MW.ShowUnder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.Maths;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;
using Draverio.Common.Programs.Values;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.UI.DataGrids;
using Draverio.UDVs.Histories;

namespace Draverio.View.UDVs.Histories.Dialogs
{
    /// <summary>
    /// UDVHistoryDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UDVHistoryDialog : UserControl, IDialogWithSize
    {
        /// <summary>
        /// One child dialog is reused for add, change and double-click edits. Its OldCores list
        /// tells ItemDialog_Yes which mode it is in: an empty list means add, and a non-empty list
        /// means the listed items are being edited.
        /// </summary>
        private UDVHistoryItemDialog itemdialog = new UDVHistoryItemDialog();

        public UDVHistoryDialog()
        {
            InitializeComponent();  
            // Subscribed once here, so every confirm or cancel in the child dialog goes through
            // ItemDialog_Yes or ItemDialog_No for the lifetime of this control.
            itemdialog.Yes += new RoutedEventHandler(ItemDialog_Yes);
            itemdialog.No += new RoutedEventHandler(ItemDialog_No);
        }

        /// <summary>获取或设置核。</summary>
        public IUDVHistory Core
        {
            get
            {
                return (IUDVHistory)GetValue(CoreProperty);
            }
            set
            {
                SetValue(CoreProperty, value);
            }
        }
        /// <summary>
        /// Changing Core derives every other editable property again through OnCoreChanged.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVHistory), typeof(UDVHistoryDialog), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnCoreChanged(e);
        }
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null Core clears the full-handle targets and shows an empty list. In that case the
            // mode flags and the full-handle check flags keep their previous values.
            if (Core != null)
            {
                IUDVStopSample toStop = null;
                IUDVNotice toNotice = null;
                // Setting one mode flag to true clears the other two through its change callback.
                // Because Core's mode already has the matching type, that callback does not
                // reassign Core.SampleMode.
                if (Core.SampleMode is IUDVTimerSample)
                { IsTimer = true; }
                else if (Core.SampleMode is IUDVTriggerSample)
                { IsTrigger = true; }
                else if (Core.SampleMode is IUDVClockSample)
                { IsClock = true; }
                // Scans the list of available handles (FullHandleList), not the active ones
                // (FullHandles), so the targets are found even when they are not enabled. If
                // several handles of one kind are present, the last one wins.
                foreach (IUDVHistoryFullHandle item in Core.FullHandleList)
                {
                    if (item is IUDVStopSample) toStop = (IUDVStopSample)item;
                    if (item is IUDVNotice) toNotice = (IUDVNotice)item;
                }
                // The targets are nulled before the check flags are set, so OnIsFullToStopChanged
                // and OnIsFullToNoticeChanged return early. They therefore add or remove no
                // handles in Core while the flags are only being loaded from it. The real targets
                // are stored only after that.
                FullToStop = null;
                FullToNotice = null;
                IsFullToStop = toStop != null && Core.FullHandles.Contains(toStop);
                IsFullToNotice = toNotice != null && Core.FullHandles.Contains(toNotice);
                FullToStop = toStop;
                FullToNotice = toNotice;
                // The grid's list is a QListFace built from Core, so it is rebuilt whenever a
                // different history is assigned.
                Items = new QListFace<IUDVHistoryItem>(Core);
            }
            else
            {
                FullToStop = null;
                FullToNotice = null;
                Items = new List<IUDVHistoryItem>();
            }
        }

        /// <summary>获取或设置旧核。</summary>
        public IUDVHistory OldCore
        {
            get
            {
                return (IUDVHistory)GetValue(OldCoreProperty);
            }
            set
            {
                SetValue(OldCoreProperty, value);
            }
        }
        /// <summary>
        /// When this is set, Apply copies the edited Core into this existing history instead of
        /// adding Core to the project.
        /// </summary>
        public static readonly DependencyProperty OldCoreProperty = DependencyProperty.Register("OldCore", typeof(IUDVHistory), typeof(UDVHistoryDialog), new PropertyMetadata(null, OnPropertyChanged_OldCore));
        private static void OnPropertyChanged_OldCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnOldCoreChanged(e);
        }
        protected void OnOldCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>获取或设置项列表。</summary>
        public IList<IUDVHistoryItem> Items
        {
            get
            {
                return (IList<IUDVHistoryItem>)GetValue(ItemsProperty);
            }
            set
            {
                SetValue(ItemsProperty, value);
            }
        }
        /// <summary>
        /// The empty default list is created once in the metadata, so every dialog instance shares
        /// it until Items is assigned.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(IList<IUDVHistoryItem>), typeof(UDVHistoryDialog), new PropertyMetadata(new List<IUDVHistoryItem>(), OnPropertyChanged_Items));
        private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnItemsChanged(e);
        }
        protected void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>获取或设置是否定时。</summary>
        public bool IsTimer
        {
            get
            {
                return (bool)GetValue(IsTimerProperty);
            }
            set
            {
                SetValue(IsTimerProperty, value);
            }
        }
        public static readonly DependencyProperty IsTimerProperty = DependencyProperty.Register("IsTimer", typeof(bool), typeof(UDVHistoryDialog), new PropertyMetadata(false, OnPropertyChanged_IsTimer));
        private static void OnPropertyChanged_IsTimer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnIsTimerChanged(e);
        }
        /// <summary>
        /// Only the change to true does anything. It clears the other two mode flags and, if Core's
        /// mode is not a timer mode, picks the first timer mode from SampleModeList, or null if
        /// that list has none. Setting the flag to false leaves Core.SampleMode unchanged.
        /// </summary>
        protected void OnIsTimerChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsTimer)
            {
                IsTrigger = false;
                IsClock = false;
                if (Core != null && !(Core.SampleMode is IUDVTimerSample))
                {
                    Core.SampleMode = (from _sm in Core.SampleModeList where _sm is IUDVTimerSample select _sm).FirstOrDefault();
                }
            }
        }

        /// <summary>获取或设置是否触发。</summary>
        public bool IsTrigger
        {
            get
            {
                return (bool)GetValue(IsTriggerProperty);
            }
            set
            {
                SetValue(IsTriggerProperty, value);
            }
        }
        public static readonly DependencyProperty IsTriggerProperty = DependencyProperty.Register("IsTrigger", typeof(bool), typeof(UDVHistoryDialog), new PropertyMetadata(false, OnPropertyChanged_IsTrigger));
        private static void OnPropertyChanged_IsTrigger(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnIsTriggerChanged(e);
        }
        /// <summary>
        /// Follows the same rule as OnIsTimerChanged, for trigger sampling. Apply later requires
        /// the chosen trigger to be a PLC value with a resolved Store.
        /// </summary>
        protected void OnIsTriggerChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsTrigger)
            {
                IsTimer = false;
                IsClock = false;
                if (Core != null && !(Core.SampleMode is IUDVTriggerSample))
                {
                    Core.SampleMode = (from _sm in Core.SampleModeList where _sm is IUDVTriggerSample select _sm).FirstOrDefault();
                }
            }
        }

        /// <summary>获取或设置是否时钟。</summary>
        public bool IsClock
        {
            get
            {
                return (bool)GetValue(IsClockProperty);
            }
            set
            {
                SetValue(IsClockProperty, value);
            }
        }
        public static readonly DependencyProperty IsClockProperty = DependencyProperty.Register("IsClock", typeof(bool), typeof(UDVHistoryDialog), new PropertyMetadata(false, OnPropertyChanged_IsClock));
        private static void OnPropertyChanged_IsClock(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnIsClockChanged(e);
        }
        /// <summary>
        /// Follows the same rule as OnIsTimerChanged, for clock sampling.
        /// </summary>
        protected void OnIsClockChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsClock)
            {
                IsTimer = false;
                IsTrigger = false;
                if (Core != null && !(Core.SampleMode is IUDVClockSample))
                {
                    Core.SampleMode = (from _sm in Core.SampleModeList where _sm is IUDVClockSample select _sm).FirstOrDefault();
                }
            }
        }

        /// <summary>获取或设置是否因满而停。</summary>
        public bool IsFullToStop
        {
            get
            {
                return (bool)GetValue(IsFullToStopProperty);
            }
            set
            {
                SetValue(IsFullToStopProperty, value);
            }
        }
        public static readonly DependencyProperty IsFullToStopProperty = DependencyProperty.Register("IsFullToStop", typeof(bool), typeof(UDVHistoryDialog), new PropertyMetadata(false, OnPropertyChanged_IsFullToStop));
        private static void OnPropertyChanged_IsFullToStop(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnIsFullToStopChanged(e);
        }
        /// <summary>
        /// Keeps the presence of FullToStop in Core.FullHandles in step with the check flag. The
        /// Contains tests stop the handle from being added twice or removed when it is absent.
        /// Nothing happens when there is no Core or no target.
        /// </summary>
        protected void OnIsFullToStopChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core == null) return;
            if (FullToStop == null) return;
            if (IsFullToStop)
            {
                if (!Core.FullHandles.Contains(FullToStop))
                { Core.FullHandles.Add(FullToStop); }
            }
            else
            {
                if (Core.FullHandles.Contains(FullToStop))
                { Core.FullHandles.Remove(FullToStop); }
            }
        }

        /// <summary>获取或设置是否因满而发出通知。</summary>
        public bool IsFullToNotice
        {
            get
            {
                return (bool)GetValue(IsFullToNoticeProperty);
            }
            set
            {
                SetValue(IsFullToNoticeProperty, value);
            }
        }
        public static readonly DependencyProperty IsFullToNoticeProperty = DependencyProperty.Register("IsFullToNotice", typeof(bool), typeof(UDVHistoryDialog), new PropertyMetadata(false, OnPropertyChanged_IsFullToNotice));
        private static void OnPropertyChanged_IsFullToNotice(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnIsFullToNoticeChanged(e);
        }
        /// <summary>
        /// Mirrors OnIsFullToStopChanged for the notice handle. An enabled notice is checked again
        /// in Apply.
        /// </summary>
        protected void OnIsFullToNoticeChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Core == null) return;
            if (FullToNotice == null) return;
            if (IsFullToNotice)
            {
                if (!Core.FullHandles.Contains(FullToNotice))
                { Core.FullHandles.Add(FullToNotice); }
            }
            else
            {
                if (Core.FullHandles.Contains(FullToNotice))
                { Core.FullHandles.Remove(FullToNotice); }
            }
        }

        /// <summary>获取或设置因满而停采样。</summary>
        public IUDVStopSample FullToStop
        {
            get
            {
                return (IUDVStopSample)GetValue(FullToStopProperty);
            }
            set
            {
                SetValue(FullToStopProperty, value);
            }
        }
        /// <summary>
        /// The handle that the IsFullToStop flag adds to or removes from Core.FullHandles.
        /// OnCoreChanged takes it from Core.FullHandleList.
        /// </summary>
        public static readonly DependencyProperty FullToStopProperty = DependencyProperty.Register("FullToStop", typeof(IUDVStopSample), typeof(UDVHistoryDialog), new PropertyMetadata(null, OnPropertyChanged_FullToStop));
        private static void OnPropertyChanged_FullToStop(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnFullToStopChanged(e);
        }
        protected void OnFullToStopChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>获取或设置因满而发出通知。</summary>
        public IUDVNotice FullToNotice
        {
            get
            {
                return (IUDVNotice)GetValue(FullToNoticeProperty);
            }
            set
            {
                SetValue(FullToNoticeProperty, value);
            }
        }
        /// <summary>
        /// The handle that the IsFullToNotice flag adds to or removes from Core.FullHandles.
        /// OnCoreChanged takes it from Core.FullHandleList.
        /// </summary>
        public static readonly DependencyProperty FullToNoticeProperty = DependencyProperty.Register("FullToNotice", typeof(IUDVNotice), typeof(UDVHistoryDialog), new PropertyMetadata(null, OnPropertyChanged_FullToNotice));
        private static void OnPropertyChanged_FullToNotice(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryDialog) ((UDVHistoryDialog)d).OnFullToNoticeChanged(e);
        }
        protected void OnFullToNoticeChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>获取标题。</summary>
        public object Title
        {
            // Localised title, looked up from App.LS by key.
            get { return App.LS["Dialog.UDV.History"]; }
        }
        /// <summary>
        /// 获取宽度。
        /// </summary>
        double IDialogWithSize.Width
        {
            // Fixed size of 800 by 600, reported through IDialogWithSize.
            get { return 800; }
        }
        /// <summary>
        /// 获取高度。
        /// </summary>
        double IDialogWithSize.Height
        {
            get { return 600; }
        }
        /// <summary>应用。</summary>
        public bool Apply()
        {
            // Every check throws, so one catch block shows the first failure message and returns
            // false. Apply returns true only when every check and the final store succeed.
            try
            {
                IUDVProject udv = App.MC.UDV;
                if (udv == null) throw new Exception("未加载UDV工程。");
                if (Core == null) throw new Exception("未加载数据核。");
                if (string.IsNullOrEmpty(Core.Name)) throw new Exception(Draverio.Common.Properties.Resources.Message_NameEmpty);
                // A trigger sample is accepted only when its trigger is a PLC value whose PlcValue
                // has a Store. Because of the ?. operator, a null PlcValue fails the same way as a
                // null Store.
                if (Core.SampleMode is IUDVTriggerSample)
                {
                    IUDVTriggerSample sm = (IUDVTriggerSample)Core.SampleMode;
                    if (!(sm.Trigger is IUDVPlcValue)) throw new Exception(Draverio.Common.Properties.Resources.Message_UDVTriggerSampleUnsupportedTrigger);
                    if (((IUDVPlcValue)sm.Trigger).PlcValue?.Store == null) throw new Exception(Draverio.Common.Properties.Resources.Message_UDVTriggerSampleInvalidAddress);
                }
                // Only the active handles in FullHandles are checked, so a disabled notice with a
                // bad signal does not block Apply.
                foreach (IUDVHistoryFullHandle item in Core.FullHandles)
                {
                    if (item is IUDVNotice)
                    {
                        IUDVNotice no = (IUDVNotice)item;
                        if (!(no.Signal is IUDVPlcValue)) throw new Exception(Draverio.Common.Properties.Resources.Message_UDVFullHandleUnsupportedSignal);
                        if (((IUDVPlcValue)no.Signal).PlcValue?.Store == null) throw new Exception(Draverio.Common.Properties.Resources.Message_UDVFullHandleInvalidAddress);
                    }
                }
                // In edit mode, the existing history takes the edited state through Load, and its
                // name is then made unique among the project's histories, with the history itself
                // passed to GetUniqueName. In add mode, Core is renamed the same way before it is
                // added.
                if (OldCore != null)
                {
                    OldCore.Load(Core);
                    OldCore.Name = udv.Histories.GetUniqueName(OldCore.Name, (_history) => { return _history.Name; }, OldCore);
                }
                else
                {
                    Core.Name = udv.Histories.GetUniqueName(Core.Name, (_history) => { return _history.Name; }, Core);
                    udv.Histories.Add(Core);
                }
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        public event RoutedEventHandler Yes;
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (Yes != null) Yes(this, e);
        }
        public event RoutedEventHandler No;
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null) No(this, e);
        }

        private void BN_AddItem_Click(object sender, RoutedEventArgs e)
        {
            // Add mode. Clearing OldCores makes ItemDialog_Yes create new items, and the template
            // is a fresh item tied to this history.
            UDVHistory core = Core as UDVHistory; if (core == null) return;
            itemdialog.OldCores.Clear();
            itemdialog.Core = new UDVHistoryItem(core);
            itemdialog.StartEdit();
            App.MW.DialogEnter(itemdialog);
        }
        private void BN_ChangeItem_Click(object sender, RoutedEventArgs e)
        {
            UDVHistory core = Core as UDVHistory; if (core == null) return;
            // SelectedRect rows are inclusive, so rows 2 to 4 give three indices. Null results
            // from the indexer are skipped, and the first collected item is cloned as the template
            // shown in the child dialog. If no item is collected, nothing opens.
            IntRect rect = DG_Items.SelectedRect;
            itemdialog.OldCores.Clear();
            for (int i = rect.Y0; i <= rect.Y1; i++)
            {
                IUDVHistoryItem item = core[i];
                if (item != null) itemdialog.OldCores.Add(item);
            }
            if (itemdialog.OldCores.Count() <= 0) return;
            itemdialog.Core = itemdialog.OldCores[0].Clone(core);
            itemdialog.StartEdit();
            App.MW.DialogEnter(itemdialog);
        }
        private void BN_RemoveItem_Click(object sender, RoutedEventArgs e)
        {
            UDVHistory core = Core as UDVHistory; if (core == null) return;
            // Collects the selected rows the same way as BN_ChangeItem, then removes them all in
            // one RemoveRange call.
            IntRect rect = DG_Items.SelectedRect;
            List<IUDVHistoryItem> items = new List<IUDVHistoryItem>();
            for (int i = rect.Y0; i <= rect.Y1; i++)
            {
                IUDVHistoryItem item = core[i];
                if (item != null) items.Add(item);
            }
            if (items.Count() <= 0) return;
            core.RemoveRange(items);
        }
        private void BN_RemoveAllItems_Click(object sender, RoutedEventArgs e)
        {
            // Removes every item from the history straight away, with no prompt.
            UDVHistory core = Core as UDVHistory; if (core == null) return;
            core.Clear();
        }
        private void ItemDialog_Yes(object sender, RoutedEventArgs e)
        {
            UDVHistory core = Core as UDVHistory; if (core == null) return;
            IUDVHistoryItem item = itemdialog.Core;
            if (item == null) return;
            // Each failed check marks the event handled, shows an error and returns before the
            // template is disposed, so the child dialog keeps its Core.
            if (string.IsNullOrEmpty(item.Name))
            {
                e.Handled = true;
                App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_NameEmpty, Enum_MessageBoxIcon.Error);
                return;
            }
            if (!(item.Getter is IUDVPlcValue))
            {
                e.Handled = true;
                App.MW.ShowUnder(Draverio.Common.Properties.Resources.Message_UnsupportedGetterForUDVHistoryItem, Enum_MessageBoxIcon.Error);
                return;
            }
            IUDVPlcValue getter = (IUDVPlcValue)item.Getter;
            if (getter.PlcValue.Error != null)
            {
                e.Handled = true;
                App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.Format_AddressError_0Error, getter.PlcValue.Error.Message), Enum_MessageBoxIcon.Error);
                return;
            }
            List<IUDVHistoryItem> items = new List<IUDVHistoryItem>();
            //add
            if (itemdialog.OldCores.Count() <= 0)
            {
                // Add mode creates Number copies of the template. For a Number of 3 and the name
                // "T", the names are "T", "T1" and "T2", and MoveGetterAddress is called with 0, 1
                // and 2 on the copies in turn. All the copies are added together with AddRange.
                for (int i = 0; i < itemdialog.Number; i++)
                {
                    IUDVHistoryItem it = item.Clone(core);
                    it.Name = i == 0 ? item.Name : string.Format("{0}{1}", item.Name, i);
                    it.MoveGetterAddress(i);
                    items.Add(it);
                }
                core.AddRange(items);
            }
            //edit
            else
            {
                // Edit mode writes a field from the template into each old item only when the
                // uniform context does not mark that field as differing among the selected items.
                // Fields with mixed values are left as they are.
                UDVHistoryItemUniformContext cntx = itemdialog.Uniform;
                int it = 0;
                foreach (IUDVHistoryItem itm in itemdialog.OldCores)
                {
                    if (!cntx.IsLanguageNotUniform) itm.Language = item.Language;
                    if (!cntx.IsDataTypeNotUniform) itm.DataType = item.DataType;
                    if (!cntx.IsShowTypeNotUniform) itm.ShowType = item.ShowType;
                    if (!cntx.IsTotalPointsNotUniform) itm.TotalPoints = item.TotalPoints;
                    if (!cntx.IsDecimalPointsNotUniform) itm.DecimalPoints = item.DecimalPoints;
                    if (!cntx.IsScaledNotUniform) itm.IsScaled = item.IsScaled;
                    if (!cntx.IsProfitNotUniform) itm.Profit = item.Profit;
                    if (!cntx.IsOffsetNotUniform) itm.Offset = item.Offset;
                    // For the getter, each old item first receives the template's address text and
                    // then MoveGetterAddress with its position in OldCores, so the first item gets
                    // 0, the second 1, and so on. An item is skipped when its getter or the
                    // template's getter is not a PLC value, but it still advances the position.
                    if (!cntx.IsGetterNotUniform)
                    {
                        IUDVPlcValue from = item.Getter as IUDVPlcValue;
                        IUDVPlcValue to = itm.Getter as IUDVPlcValue;
                        if (from?.PlcValue != null && to?.PlcValue != null)
                        {
                            to.PlcValue.Text = from.PlcValue.Text;
                            itm.MoveGetterAddress(it);
                        }
                    }
                    it++;
                }
            }
            //dispose
            item.Dispose();
            // The template was disposed just above and is detached here in both modes. In add mode
            // only its clones remain.
            itemdialog.Core = null;
        }
        private void ItemDialog_No(object sender, RoutedEventArgs e)
        {
            // Cancel discards the template without touching the history. Items being edited stay
            // unchanged, because the changes were only ever made to the clone.
            if (!(Core is UDVHistory)) return;
            IUDVHistoryItem item = itemdialog.Core;
            if (item == null) return;
            //dispose
            item.Dispose();
            itemdialog.Core = null;
        }
        private void DG_Items_Created(object sender, MDataGridCreateEventArgs e)
        {
            // Builds a new item from text typed into the grid's new-row cell. The column is
            // recognised by comparing its header text with resource strings. A typed name becomes
            // the item name, and for any other unrecognised column the item is added with its
            // defaults.
            IValSystem valsys = App.VS;
            if (valsys == null) return;
            UDVHistory core = Core as UDVHistory; if (core == null) return;
            UDVHistoryItem item = new UDVHistoryItem(core);
            if (e.Column.Header.ToString().Equals(Draverio.Common.Properties.Resources.UDVHistoryItem_Name))
            {
                item.Name = e.Text;
            }
            else if (e.Column.Header.ToString().Equals(Draverio.Common.Properties.Resources.UDVHistoryItem_Address))
            {
                // If the value system cannot resolve the address, or the address has no base, the
                // method returns without adding an item or setting NewItem.
                IValInfo info = valsys.GetInfo(e.Text); if (info == null) return;
                if (info.Bas == null) return;
                // For counters C200 and above (32-bit), data type Int is chosen. Otherwise, a base
                // whose default data type is BOOL gets data type Boolean, and any other address keeps the
                // item's default data type.
                if (info.Bas.E == Enum_IValBaseType.C && info.Idx >= 200)
                {
                    item.DataType = (from _dt in item.DataTypeList where _dt.E == Enum_UDVHistoryItemDataType.Int select _dt).FirstOrDefault();
                }
                else if (info.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                {
                    item.DataType = (from _dt in item.DataTypeList where _dt.E == Enum_UDVHistoryItemDataType.Boolean select _dt).FirstOrDefault();
                }
                // The address text goes into the getter only after the data type has been chosen.
                // A getter that is not a PLC value also drops the new item.
                IUDVPlcValue getter = item.Getter as IUDVPlcValue;
                if (getter?.PlcValue == null) return;
                getter.PlcValue.Text = e.Text;
            }
            // The item joins the history and is handed back to the grid as the created row.
            core.Add(item);
            e.NewItem = item;
        }
        private void MDataGridColumn_MouseDown(object sender, MDataGridControlGroupEventArgs<MouseButtonEventArgs> _e)
        {
            MouseButtonEventArgs e = _e.InternalEvent;
            UDVHistory core = Core as UDVHistory; if (core == null) return;
            IUDVHistoryItem item = _e.Data as IUDVHistoryItem; if (item == null) return;
            // A double left click edits just this row. OldCores holds the one item and the child
            // dialog works on a clone, so ItemDialog_Yes applies the changes in edit mode.
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
            {
                itemdialog.OldCores.Clear();
                itemdialog.OldCores.Add(item);
                itemdialog.Core = item.Clone(core);
                App.MW.DialogEnter(itemdialog);
            }
        }
    }
}
