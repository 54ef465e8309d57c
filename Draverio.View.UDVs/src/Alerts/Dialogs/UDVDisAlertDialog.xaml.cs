/*
 * Code-behind for the editor of one display-alert set: the entries of Core are shown through
 * Items, and a single reused item dialog creates or edits entries. A new entry is expanded into
 * MultiCount items with stepped trigger addresses. An edited entry is worked on as a clone, which
 * is loaded back into the original only on Yes. Apply checks the PLC addresses of every entry,
 * then either adds Core to the project under a unique name or loads it into OldCore; errors show
 * as message boxes and make Apply return false.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI.DataGrids;
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Alerts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.View.UDVs.Alerts.Dialogs
{
    /// <summary>
    /// 报警信息设置界面。
    /// <para>报警信息设置是UDV工程的一部分。</para>
    /// </summary>
    public partial class UDVDisAlertDialog : UserControl, IDialog
    {
        /// <summary>
        /// 初始化报警信息设置界面。
        /// </summary>
        public UDVDisAlertDialog()
        {
            InitializeComponent();
            // One item dialog serves both new and edited entries; BN_New_Click and the
            // double-click handler set its Core, OldCore and IsNew before each use.
            itemdialog = new UDVDisAlertItemDialog();
            // Subscribed once here, so the item dialog's Yes always ends in ItemDialog_Yes.
            itemdialog.Yes += ItemDialog_Yes;
        } private UDVDisAlertItemDialog itemdialog;

        /// <summary>
        /// 获取或设置原始数据核。
        /// </summary>
        public static readonly DependencyProperty OldCoreProperty
            = DependencyProperty.Register("OldCore", typeof(IUDVDisAlert), typeof(UDVDisAlertDialog),
                new PropertyMetadata(null, OnPropertyChanged_OldCore));

        /// <summary>
        /// 获取或设置原始数据核。
        /// </summary>
        public IUDVDisAlert OldCore
        {
            get { return (IUDVDisAlert)GetValue(OldCoreProperty); }
            set { SetValue(OldCoreProperty, value); }
        }

        /// <summary>
        /// 当<see cref="OldCore"/>属性更改时发生的事件。
        /// </summary>
        private static void OnPropertyChanged_OldCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callback required by the dependency property; it forwards to the instance
            // hook that subclasses may override.
            if (d is UDVDisAlertDialog) ((UDVDisAlertDialog)d).OnOldCoreChanged(e);
        } /// <summary>
          /// 当<see cref="OldCore"/>属性更改时发生的事件。
          /// </summary>
        protected virtual void OnOldCoreChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 获取或设置数据核。
        /// </summary>
        public static readonly DependencyProperty CoreProperty
            = DependencyProperty.Register("Core", typeof(IUDVDisAlert), typeof(UDVDisAlertDialog),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// 获取或设置数据核。
        /// </summary>
        public IUDVDisAlert Core
        {
            get { return (IUDVDisAlert)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        /// <summary>
        /// 当<see cref="Core"/>属性更改时发生的事件。
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDisAlertDialog) ((UDVDisAlertDialog)d).OnCoreChanged(e);
        }
        /// <summary>
        /// 当<see cref="Core"/>属性更改时发生的事件。
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Items is rebuilt on each Core change, so the grid follows whichever alert set is
            // loaded.
            if (Core != null)
            {
                // Items becomes a QListFace built over Core, so the grid lists the entries of
                // Core.
                Items = new QListFace<IUDVDisAlertItem>(Core);
            }
            else
            {
                // With no Core, an empty list keeps Items non-null for the binding.
                Items = new List<IUDVDisAlertItem>();
            }
        }

        /// <summary>
        /// 获取或设置一个值，用于指示数据核是否为一个新的数据核。
        /// <para>
        /// 此属性影响应用设置时的行为。当此属性为true时，
        /// 将自动为数据核设置名称并添加到工程中；而若其为false时，
        /// 则应用设置时将把工程中原有数据核的内容更改成与数据核相同。
        /// </para>
        /// </summary>
        public static readonly DependencyProperty IsNewProperty
            = DependencyProperty.Register("IsNew", typeof(bool), typeof(UDVDisAlertDialog),
                new PropertyMetadata(false, OnPropertyChanged_IsNew));

        /// <summary>
        /// 获取或设置一个值，用于指示数据核是否为一个新的数据核。
        /// <para>
        /// 此属性影响应用设置时的行为。当此属性为true时，
        /// 将自动为数据核设置名称并添加到工程中；而若其为false时，
        /// 则应用设置时将把工程中原有数据核的内容更改成与数据核相同。
        /// </para>
        /// </summary>
        public bool IsNew
        {
            get { return (bool)GetValue(IsNewProperty); }
            set { SetValue(IsNewProperty, value); }
        }

        /// <summary>
        /// 当<see cref="IsNew"/>属性更改时发生的事件。
        /// </summary>
        private static void OnPropertyChanged_IsNew(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDisAlertDialog) ((UDVDisAlertDialog)d).OnIsNewChanged(e);
        }
        /// <summary>
        /// 当<see cref="IsNew"/>属性更改时发生的事件。
        /// </summary>
        protected virtual void OnIsNewChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// 获取或设置报警信息条目列表。
        /// </summary>
        public static readonly DependencyProperty ItemsProperty
            = DependencyProperty.Register("Items", typeof(IList<IUDVDisAlertItem>), typeof(UDVDisAlertDialog),
                new PropertyMetadata(new List<IUDVDisAlertItem>(), OnPropertyChanged_Items));

        /// <summary>
        /// 获取或设置报警信息条目列表。
        /// </summary>
        public IList<IUDVDisAlertItem> Items
        {
            get { return (IList<IUDVDisAlertItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// 当<see cref="Items"/>属性更改时发生的事件。
        /// </summary>
        private static void OnPropertyChanged_Items(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDisAlertDialog) ((UDVDisAlertDialog)d).OnItemsChanged(e);
        }
        /// <summary>
        /// 当<see cref="Items"/>属性更改时发生的事件。
        /// </summary>
        protected virtual void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// 获取该对话框的标题。
        /// </summary>
        public object Title { get { return App.LS["UDV.Dialogs.Alert.Dis"]; } }

        /// <summary>
        /// 应用设置。
        /// </summary>
        public bool Apply()
        {
            try
            {
                // Every failed check below throws; the catch turns the message into a stop box and
                // Apply returns false, leaving the project unchanged.
                IUDVProject project = App.MC.UDV;
                if (project == null)
                    throw new Exception("未加载UDV工程。");
                if (Core == null)
                    throw new Exception("未加载数据核。");
                // The name is checked before the entries, so an unnamed alert is rejected even
                // when all entries are valid.
                if (string.IsNullOrEmpty(Core.Name))
                    throw new Exception(Draverio.Common.Properties.Resources.Message_NameEmpty);
                // Each entry must have trigger values that are IUDVPlcValue with a non-null Store;
                // the first bad entry stops the loop.
                for (int i = 0; i < Core.Count; i++)
                {
                    IUDVDisAlertItem item = Core[i];
                    IUDVDisAlertCondition condition = item.Condition;
                    // The two condition checks are separate ifs, so a condition implementing both
                    // interfaces has both Value0 and Value1 checked.
                    if (condition is IUDVDisAlertCondition1)
                    {
                        IUDVDisAlertCondition1 condition1 = (IUDVDisAlertCondition1)condition;
                        if (!(condition1.Value0 is IUDVPlcValue))
                            throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_UDVUnsupportedTrigger_0Name, condition1.ValueName0));
                        if (((IUDVPlcValue)condition1.Value0).Store == null)
                            throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_UDVUnsupportedTrigger_0Name, condition1.ValueName0));
                    }
                    if (condition is IUDVDisAlertCondition2)
                    {
                        IUDVDisAlertCondition2 condition2 = (IUDVDisAlertCondition2)condition;
                        if (!(condition2.Value1 is IUDVPlcValue))
                            throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_UDVUnsupportedTrigger_0Name, condition2.ValueName1));
                        if (((IUDVPlcValue)condition2.Value1).Store == null)
                            throw new Exception(string.Format(Draverio.Common.Properties.Resources.Format_UDVUnsupportedTrigger_0Name, condition2.ValueName1));
                    }
                    // Notice settings are checked only when IsNotice is set. The setter must be a
                    // PLC value with a store, while NoticeSetValue and AutoResetValue are checked
                    // only if they are PLC values.
                    if (item.IsNotice)
                    {
                        if (!(item.NoticeSetter is IUDVPlcValue))
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVNoticeSetterUnsupportedTrigger);
                        if (((IUDVPlcValue)item.NoticeSetter).Store == null)
                            throw new Exception(Draverio.Common.Properties.Resources.Message_UDVNoticeSetterInvalidAddress);
                        if (item.NoticeSetValue is IUDVPlcValue)
                            if (((IUDVPlcValue)item.NoticeSetValue).Store == null)
                                throw new Exception(Draverio.Common.Properties.Resources.Message_UDVNoticeSetValueInvalidAddress);
                        if (item.AutoResetValue is IUDVPlcValue)
                            if (((IUDVPlcValue)item.AutoResetValue).Store == null)
                                throw new Exception(Draverio.Common.Properties.Resources.Message_UDVNoticeAutoResetValueInvalidAddress);
                    }
                }
                // If IsNew is false and OldCore is null, nothing is written, yet Apply still
                // returns true.
                if (IsNew)
                {
                    // The name is made unique against the project's alerts before adding; the
                    // alert itself is passed along with its name.
                    Core.Name = project.Alerts.GetUniqueName(Core.Name, _alert => _alert.Name, Core);
                    project.Alerts.Add(Core);
                }
                else if (OldCore != null)
                {
                    // The contents of Core are loaded into the existing alert first, and the
                    // renaming is done afterwards, against the names of the other alerts.
                    OldCore.Load(Core);
                    OldCore.Name = project.Alerts.GetUniqueName(OldCore.Name, _alert => _alert.Name, OldCore);
                }
            }
            catch (Exception e)
            {
                App.MW.ShowUnder(e.Message, Enum_MessageBoxIcon.Stop);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 当<see cref="Apply"/>引发真值后发生的事件。
        /// </summary>
        public event RoutedEventHandler Yes;

        /// <summary>
        /// 当<see cref="Apply"/>引发假值后发生的事件。
        /// </summary>
        public event RoutedEventHandler No;

        private void BN_New_Click(object sender, RoutedEventArgs e)
        {
            // Every new entry starts from a fresh UDVDisAlertItem. IsNew tells ItemDialog_Yes to
            // expand it rather than load it into OldCore.
            itemdialog.Core = new UDVDisAlertItem();
            itemdialog.IsNew = true;
            App.MW.DialogEnter(itemdialog);
        }

        private void BN_Remove_Click(object sender, RoutedEventArgs e)
        {
            // Only entries of the selection are gathered, and rows that are not IUDVDisAlertItem
            // are skipped; the removal happens in one RemoveRange call on Core.
            if (App.MW.ShowYesNo("是否删除所选报警信息？") == Enum_MessageBoxResult.Yes)
            {
                List<IUDVDisAlertItem> items = new List<IUDVDisAlertItem>();
                foreach (object obj in DG_Items.SelectedItems)
                {
                    if (obj is IUDVDisAlertItem)
                    {
                        items.Add((IUDVDisAlertItem)obj);
                    }
                }
                Core.RemoveRange(items);
            }
        }

        private void BN_RemoveAll_Click(object sender, RoutedEventArgs e)
        {
            if (App.MW.ShowYesNo("是否删除全部报警信息？") == Enum_MessageBoxResult.Yes)
            {
                // This clears Core itself, not just Items, after the user confirms.
                Core.Clear();
            }
        }

        private void BN_Import_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BN_Export_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Yes and No only raise the events; whoever hosts the dialog decides whether to call
            // Apply.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        private void BN_Help_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ItemDialog_Yes(object sender, RoutedEventArgs e)
        {
            try
            {
                // For a new entry the model is turned into MultiCount items. An edit only loads
                // the edited clone into the original entry.
                if (itemdialog.IsNew)
                {
                    IUDVDisAlertItem model = itemdialog.Core;
                    // A new entry expands into MultiCount items, each a copy of the model with its
                    // trigger address stepped from the model's address.
                    // These defaults apply when the model has no controller getter: the copies
                    // then keep the model's getter unchanged and only the counters advance.
                    string memory = "D";
                    int index = 0;
                    int arg = 0;
                    int dataType = 1;
                    bool isword = false;
                    bool isbit = false;
                    // The start address is read only from a PLC getter whose store is neither
                    // constant nor local; any other address throws, and the catch shows it as an
                    // error.
                    if (model != null)
                    {
                        if (model.Getter is IUDVPlcValue)
                        {
                            ILadVal lv = ((IUDVPlcValue)model.Getter).PlcValue;
                            IValStore rel = lv?.Store;
                            if (lv.Error != null) throw new ArgumentException("输入的地址不合法。");
                            if (rel == null) throw new ArgumentException("输入的地址不合法。");
                            if (rel.IsConst) throw new ArgumentException("输入的地址不合法。");
                            if (rel.IsLocal) throw new ArgumentException("输入的地址不合法。");
                            // The store is split into memory prefix, index and bit argument;
                            // IsWordBit and IsBitWord select the text format and the stepping used
                            // below.
                            memory = rel.Bas.E.ToString();
                            index = rel.Idx;
                            arg = rel.Arg;
                            isword = rel.IsWordBit;
                            isbit = rel.IsBitWord;
                            // Plain word addresses step by 2 for the four listed numeric types and
                            // by 1 otherwise; for example, Float from D100 gives D100, D102, D104.
                            switch (model.DataType.E)
                            {
                                case Enum_UDVAlertDataType.UnsignedInt:
                                case Enum_UDVAlertDataType.Int:
                                case Enum_UDVAlertDataType.BcdInt:
                                case Enum_UDVAlertDataType.Float:
                                    dataType = 2;
                                    break;
                            }
                        }
                    }
                    // One item per MultiCount. Each is loaded from the model, and then its getter
                    // text is replaced with the current address.
                    IList<IUDVDisAlertItem> items = Core.CreateRange(itemdialog.MultiCount);
                    for (int x = 0; x < items.Count(); x++)
                    {
                        IUDVDisAlertItem item = items[x];
                        item.Load(model);
                        if (item.Getter is IUDVPlcValue)
                        {
                            IUDVPlcValue getter = (IUDVPlcValue)item.Getter;
                            // Word-bit form "D100.15". Bit-word form "K{arg}{memory}{index}", e.g.
                            // arg 4 at index 0 gives "K4D0".
                            if (isword)
                            {
                                getter.PlcValue.Text = $"{memory}{index}.{arg}";
                            }
                            else if (isbit)
                            {
                                getter.PlcValue.Text = $"K{arg}{memory}{index}";
                            }
                            else
                            {
                                getter.PlcValue.Text = $"{memory}{index}";
                            }
                        }
                        // The counters step after the text is written, so the first item keeps the
                        // model's address. Word-bit: D100.15 is followed by D101.0, as arg wraps
                        // at 16. Bit-word: index advances by arg, so K4D0 is followed by K4D4.
                        if (isword)
                        {
                            arg++;
                            if (arg >= 16)
                            {
                                index++;
                                arg = 0;
                            }
                        }
                        else if (isbit)
                        {
                            index += arg;
                        }
                        else
                        {
                            index += dataType;
                        }
                    }
                }
                else if (itemdialog.OldCore != null)
                {
                    // For an edit, the clone's contents are loaded back into the entry shown in
                    // the grid.
                    itemdialog.OldCore.Load(itemdialog.Core);
                }
            }
            catch (Exception e2)
            {
                App.MW.ShowError(e2.Message);
                // After the error is shown, the event is marked handled.
                e.Handled = true;
            }
        }

        private void MDataGridColumn_MouseDown(object sender, MDataGridControlGroupEventArgs<MouseButtonEventArgs> _e)
        {
            MouseButtonEventArgs e = _e.InternalEvent;
            // Only clicks on rows holding an alert entry are handled.
            IUDVDisAlertItem item = _e.Data as IUDVDisAlertItem;
            if (item == null) return;
            // Only a left double-click opens the editor.
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
            {
                itemdialog.OldCore = item;
                // Editing works on a clone. The original is changed only when ItemDialog_Yes loads
                // the clone into OldCore, so cancelling leaves it as it was.
                itemdialog.Core = item.Clone();
                itemdialog.IsNew = false;
                App.MW.DialogEnter(itemdialog);
            }
        }
    }
}
