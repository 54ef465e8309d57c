/*
 * Edits the process-data mapping of one EtherCAT slave: which PDOs a sync manager carries, and
 * which entries a PDO holds. Setting Core clears both selections. A new SmWrapper refills the
 * assignment list with the PDOs that fit its direction, and checking or unchecking one there
 * writes or clears that PDO's SmWrapper. PdoWrapper names the PDO whose entries are added through
 * a lazily built dialog or removed from the content grid. Edits are refused while the slave's
 * MonitorEnable is set, and accepted edits call NoticeModify on the current project.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.Bus;
using Draverio.Common.MotionControls.Bus.Wrappers;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.MotionControls.EtherCats.Slaves
{
    /// <summary>
    /// ProcessDataPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProcessDataPage : UserControl
    {
        public ProcessDataPage()
        {
            InitializeComponent();
        }

        #region 核心

        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(IEtherCatSlave), typeof(ProcessDataPage), new PropertyMetadata(null, OnPropertyChanged_Core));
        public IEtherCatSlave Core
        {
            get => (IEtherCatSlave)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProcessDataPage pdp)
                pdp.OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Assigning null fires the SmWrapper and PdoWrapper callbacks only when they held a
            // value, because a dependency property reports only real changes; those callbacks then
            // clear the list and restore the plain headers.
            SmWrapper = null;
            PdoWrapper = null;
        }

        #endregion
        #region SmWrapper

        public static readonly DependencyProperty SmWrapperProperty = DependencyProperty.Register(nameof(SmWrapper), typeof(ISmWrapper), typeof(ProcessDataPage), new PropertyMetadata(null, OnPropertyChanged_SmWrapper));
        public ISmWrapper SmWrapper
        {
            get => (ISmWrapper)GetValue(SmWrapperProperty);
            set => SetValue(SmWrapperProperty, value);
        }
        static void OnPropertyChanged_SmWrapper(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProcessDataPage pdp)
                pdp.OnSmWrapperChanged(e);
        }
        protected virtual void OnSmWrapperChanged(DependencyPropertyChangedEventArgs e)
        {
            /* 填写UI_PdoAssign数据 */
            _ui_pdoassign_ignore = true;
            // The ignore flag set above stays on for the whole refill, so
            // UI_PdoAssign_SelectionChanged does not read these programmatic selection changes as
            // user edits.
            UI_PdoAssign.UpdateItemSource(new List<object>());
            GB_PdoAssign.Header = Draverio.Common.Properties.Resources.MC_Pdo_Assignment;
            if (this.SmWrapper != null)
            {
                // The list is a lazy iterator over Core.Pdos, walked once for the item source and
                // again by the Where below; it needs Core to be set whenever an SmWrapper is.
                var list = GetPdosHereOrNull(this.SmWrapper);
                UI_PdoAssign.UpdateItemSource(list);
                // Only PDOs already assigned to this SM start selected; unassigned candidates are
                // shown unselected.
                UI_PdoAssign.SetItems(list.Where(pdo => pdo.SmWrapper == this.SmWrapper));
                // The header appends the SM's ConfigPdoIndex in parentheses; with no SM chosen it
                // keeps the plain label set above.
                GB_PdoAssign.Header = $"{Draverio.Common.Properties.Resources.MC_Pdo_Assignment}({this.SmWrapper.ConfigPdoIndex})";
            }
            _ui_pdoassign_ignore = false;
        }

        #endregion
        #region PdoWrapper

        public static readonly DependencyProperty PdoWrapperProperty = DependencyProperty.Register(nameof(PdoWrapper), typeof(IPdoWrapper), typeof(ProcessDataPage), new PropertyMetadata(null, OnPropertyChanged_PdoWrapper));
        public IPdoWrapper PdoWrapper
        {
            get => (IPdoWrapper)GetValue(PdoWrapperProperty);
            set => SetValue(PdoWrapperProperty, value);
        }
        static void OnPropertyChanged_PdoWrapper(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ProcessDataPage pdp)
                pdp.OnPdoWrapperChanged(e);
        }
        protected virtual void OnPdoWrapperChanged(DependencyPropertyChangedEventArgs e)
        {
            // With no PDO chosen the content header shows the plain label; otherwise the PDO's
            // Index is appended in parentheses.
            if (this.PdoWrapper == null)
                GB_PdoContent.Header = Draverio.Common.Properties.Resources.MC_Pdo_Content;
            else
                GB_PdoContent.Header = $"{Draverio.Common.Properties.Resources.MC_Pdo_Content}({this.PdoWrapper.Index})";
        }

        #endregion

        /// <summary>
        /// 在不考虑类型兼容性问题的情况下获取能与sm匹配的Pdo（无所谓此时是否正在通讯）。
        /// </summary>
        /// <param name="sm"></param>
        /// <returns></returns>
        IEnumerable<IPdoWrapper> GetPdosHereOrNull(ISmWrapper sm)
        {
            // An "Outputs" SM takes receive PDOs and an "Inputs" SM takes transmit PDOs; any other
            // Type string yields nothing. A match is kept only if it is unassigned or already on
            // this SM, so PDOs held by another SM are left out.
            foreach (IPdoWrapper p in this.Core.Pdos)
            {
                if (sm.Type == "Outputs" && p.IsRxPdo || sm.Type == "Inputs" && p.IsTxPdo)
                    if (p.SmWrapper == null || p.SmWrapper == sm)
                        yield return p;
            }
        }
        /// <summary>
        /// True while the page itself changes the selection of UI_PdoAssign; the handler then
        /// returns at once, so programmatic selections do not assign or clear PDOs.
        /// </summary>
        private bool _ui_pdoassign_ignore = false;
        private void UI_PdoAssign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_ui_pdoassign_ignore) return;
            var ioe = this.Core;
            if (ioe == null) return;
            var pro = App.MC?.Pro;
            if (pro == null) return;

            // A null AddedItems or RemovedItems gives an empty list, so the count checks below
            // need no null tests.
            var added = e.AddedItems?.Cast<object>().ToList() ?? new List<object>();
            var removed = e.RemovedItems?.Cast<object>().ToList() ?? new List<object>();

            // While monitoring, the change is undone: newly selected items are unselected and
            // removed ones selected again. This runs under the ignore flag so that the reversal
            // does not re-enter this handler.
            if (this.Core.MonitorEnable)
            {
                /* 不能修改 */
                _ui_pdoassign_ignore = true;
                foreach (var item in added)
                    this.UI_PdoAssign.UnSelectedItem(item);
                this.UI_PdoAssign.SelectItems(removed);
                _ui_pdoassign_ignore = false;
                return;
            }

            /* 修改 */
            if (added.Count() > 0)
            {
                // Deferred query: it is evaluated again for each added item, so a PDO assigned
                // earlier in this same event is also checked against.
                var pdos = this.Core.Pdos.Where(pdo => pdo.SmWrapper != null);
                foreach (var item in added)
                {
                    var pdo0 = (IPdoWrapper)item;
                    foreach (var pdo1 in pdos)
                    {
                        // An added PDO is rejected when any PDO already on an SM lists its Index
                        // in Excludes. The warning names both PDOs, the item is unselected, and
                        // the handler stops without handling the remaining added items.
                        if (pdo1.Excludes?.Contains(pdo0.Index) == true)
                        {
                            App.MW.ShowUnder(string.Format(Draverio.Common.Properties.Resources.MC_Excluded_Pdo, $"pdo({pdo0})", $"pdo({pdo1})"), Enum_MessageBoxIcon.To_Warning);
                            _ui_pdoassign_ignore = true;
                            /* 拿掉 */
                            this.UI_PdoAssign.UnSelectedItem(pdo0);
                            _ui_pdoassign_ignore = false;

                            return;
                        }
                    }

                    /* 加上 */
                    pdo0.SmWrapper = this.SmWrapper;
                }
                pro.NoticeModify();
            }
            if (removed.Count > 0)
            {
                // Clearing SmWrapper frees the PDO, so GetPdosHereOrNull offers it again to any SM
                // of the matching direction.
                foreach (IPdoWrapper pdo in e.RemovedItems)
                    /* 取消 */
                    pdo.SmWrapper = null;

                pro.NoticeModify();
            }
        }

        /// <summary>
        /// Built on first use and reused afterwards; its Yes handler is attached only once, so
        /// reopening the dialog does not stack handlers.
        /// </summary>
        private Dialogs.AddPdoEntry addentrydialog;

        /// <summary>
        /// Opens the entry dialog over the slave's object dictionary; its chosen item joins the
        /// shown PDO.
        /// </summary>
        private void BN_Add_Click(object sender, RoutedEventArgs e)
        {
            var ioe = this.Core;
            if (ioe == null) return;
            if (ioe.MonitorEnable) return;
            if (this.PdoWrapper == null)
            {
                App.MW.ShowUnder(Draverio.Common.Properties.Resources.MC_PleaseSelectPdoWrapperFirst, Enum_MessageBoxIcon.To_Warning);
                return;
            }
            if (addentrydialog == null)
            {
                addentrydialog = new Dialogs.AddPdoEntry();
                addentrydialog.Yes += AddPdoEntry_Yes;
            }
            // Core is set on every open, so the dialog lists the current slave's objects even
            // after Core has changed.
            addentrydialog.Core = ioe;
            App.MW.DialogEnter(addentrydialog);
        }

        /// <summary>
        /// The chosen object item becomes an entry of the shown PDO, read as an ESI entry
        /// (index, subindex, bit size, name, data type).
        /// </summary>
        private void AddPdoEntry_Yes(object sender, RoutedEventArgs e)
        {
            var item = addentrydialog.SelectedItem;
            // Entries are reached only through the concrete PdoWrapper; any other IPdoWrapper
            // implementation makes the handler do nothing.
            var pdo = this.PdoWrapper as Draverio.Core.MotionControls.Bus.Wrappers.PdoWrapper;
            var pro = App.MC?.Pro;
            if (item == null || pdo == null || pro == null) return;
            // The chosen item is turned into an ESI Entry element and parsed back through
            // EntryType.Load. BitSize is ByteCount times 8, so a 4-byte object gives 32.
            var xe = new System.Xml.Linq.XElement("Entry",
                new System.Xml.Linq.XElement("Index", item.Index.Value.ToString()),
                new System.Xml.Linq.XElement("BitSize", item.ByteCount * 8),
                new System.Xml.Linq.XElement("Name", item.Name),
                new System.Xml.Linq.XElement("DataType", item.DataType));
            // SubIndex is written only when the item has one; otherwise the entry has no SubIndex
            // element.
            if (item.SubIndex.HasValue)
                xe.Add(new System.Xml.Linq.XElement("SubIndex", item.SubIndex.Value.Value.ToString()));
            var entry = Draverio.Core.MotionControls.Parser.ESI.EntryType.Load(xe);
            pdo.Entries.Add(new Draverio.Core.MotionControls.Bus.Wrappers.PdoEntryWrapper(pdo, entry));
            pro.NoticeModify();
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            var ioe = this.Core;
            if (ioe == null) return;
            if (ioe.MonitorEnable) return;
            var pdo = this.PdoWrapper;
            if (pdo == null) return;
            var pro = App.MC?.Pro;
            if (pro == null) return;

            if (App.MW.ShowYesNo(Draverio.Common.Properties.Resources.MC_Message_Delete) == Enum_MessageBoxResult.To_Yes)
            {
                // The selection is copied to a list first, because removing entries changes
                // DG_PdoContent.SelectedItems while it is being enumerated.
                foreach (var entry in DG_PdoContent.SelectedItems.Cast<IPdoEntryWrapper>().ToList())
                    pdo.Entries.Remove(entry);
                pro.NoticeModify();
            }
        }
    }
}
