/*
 * Editor for one alert entry. Its Core, OldCore, IsNew and MultiCount are set and read by the
 * alert-set dialog, which subscribes to Yes and does the loading or the multi-item creation. The
 * editor raises Yes or No from its buttons and applies no changes itself. It also fills the
 * priority drop-down with levels 0 to 7 when it is built.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Properties;
using Draverio.Common.UDVs.Alerts;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Alerts.Dialogs
{
    /// <summary>
    /// 报警信息条目设置界面。
    /// </summary>
    public partial class UDVDisAlertItemDialog : UserControl, IDialog
    {
        /// <summary>
        /// 初始化报警信息条目设置界面。
        /// </summary>
        public UDVDisAlertItemDialog()
        {
            InitializeComponent();
            // The priority list is filled once at construction, after InitializeComponent has
            // created CB_Priority.
            CB_Priority_Initialize();
        }

        #region Core

        /// <summary>
        /// 获取或设置原始数据核。
        /// </summary>
        public static readonly DependencyProperty OldCorePropety
            = DependencyProperty.Register("OldCore", typeof(IUDVDisAlertItem), typeof(UDVDisAlertItemDialog),
                new PropertyMetadata(null, OnPropertyChanged_OldCore));

        /// <summary>
        /// 获取或设置原始数据核。
        /// </summary>
        public IUDVDisAlertItem OldCore
        {
            // Set only when an existing entry is edited: it is the entry that receives the edited
            // clone on Yes.
            get { return (IUDVDisAlertItem)GetValue(OldCorePropety); }
            set { SetValue(OldCorePropety, value); }
        }

        /// <summary>
        /// 当<see cref="OldCore"/>属性更改时发生的事件。
        /// </summary>
        private static void OnPropertyChanged_OldCore(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callback required by the dependency property, forwarding to the instance
            // hook; the hooks here are empty.
            if (d is UDVDisAlertItemDialog) ((UDVDisAlertItemDialog)d).OnOldCoreChanged(e);
        } /// <summary>
          /// 当<see cref="OldCore"/>属性更改时发生的事件。
          /// </summary>
        protected void OnOldCoreChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 获取或设置数据核。
        /// </summary>
        public static readonly DependencyProperty CorePropety
            = DependencyProperty.Register("Core", typeof(IUDVDisAlertItem), typeof(UDVDisAlertItemDialog),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        /// <summary>
        /// 获取或设置数据核。
        /// </summary>
        public IUDVDisAlertItem Core
        {
            // The entry being edited: a fresh item for a new entry, or a clone of the original for
            // an edit.
            get { return (IUDVDisAlertItem)GetValue(CorePropety); }
            set { SetValue(CorePropety, value); }
        }

        /// <summary>
        /// 当<see cref="Core"/>属性更改时发生的事件。
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDisAlertItemDialog) ((UDVDisAlertItemDialog)d).OnCoreChanged(e);
        }
        /// <summary>
        /// 当<see cref="Core"/>属性更改时发生的事件。
        /// </summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 获取或设置一个值，用于指示数据核是否为一个新的数据核。
        /// <para>
        /// 此属性影响应用设置时的行为。当此属性为true时，
        /// 将自动为数据核设置名称并添加到工程中；而若其为false时，
        /// 则应用设置时将把工程中原有数据核的内容更改成与数据核相同。
        /// </para>
        /// </summary>
        public static readonly DependencyProperty IsNewPropety
            = DependencyProperty.Register("IsNew", typeof(bool), typeof(UDVDisAlertItemDialog),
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
            // Read by the alert-set dialog on Yes: true expands Core into MultiCount items, false
            // loads Core into OldCore.
            get { return (bool)GetValue(IsNewPropety); }
            set { SetValue(IsNewPropety, value); }
        }

        /// <summary>
        /// 当<see cref="IsNew"/>属性更改时发生的事件。
        /// </summary>
        private static void OnPropertyChanged_IsNew(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDisAlertItemDialog) ((UDVDisAlertItemDialog)d).OnIsNewChanged(e);
        }
        /// <summary>
        /// 当<see cref="IsNew"/>属性更改时发生的事件。
        /// </summary>
        protected void OnIsNewChanged(DependencyPropertyChangedEventArgs e)
        { }

        /// <summary>
        /// 获取或设置连续数据条数。
        /// </summary>
        public static readonly DependencyProperty MultiCountPropety
            = DependencyProperty.Register("MultiCount", typeof(int), typeof(UDVDisAlertItemDialog),
                new PropertyMetadata(1, OnPropertyChanged_MultiCount));

        /// <summary>
        /// 获取或设置连续数据条数。
        /// </summary>
        public int MultiCount
        {
            // Defaults to 1, meaning one item is created. The alert-set dialog uses this count for
            // Core.CreateRange, stepping the trigger address once per item.
            get { return (int)GetValue(MultiCountPropety); }
            set { SetValue(MultiCountPropety, value); }
        }

        /// <summary>
        /// 当<see cref="MultiCount"/>属性更改时发生的事件。
        /// </summary>
        private static void OnPropertyChanged_MultiCount(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDisAlertItemDialog) ((UDVDisAlertItemDialog)d).OnMultiCountChanged(e);
        }
        /// <summary>
        /// 当<see cref="MultiCount"/>属性更改时发生的事件。
        /// </summary>
        protected void OnMultiCountChanged(DependencyPropertyChangedEventArgs e)
        { }
        #endregion

        #region Title
        /// <summary>
        /// 获取该对话框的标题。
        /// </summary>
        public object Title { get { return App.LS["UDV.Dialogs.Alert.Dis.Item"]; } }
        #endregion

        #region Priority
        /// <summary>
        /// 初始化优先级下拉菜单。
        /// </summary>
        protected void CB_Priority_Initialize()
        {
            // Clearing first keeps a repeated call from adding the levels twice.
            CB_Priority.Items.Clear();
            // Eight levels, 0 through 7, are added as int values.
            for (int i = 0; i < 8; i++)
            {
                CB_Priority.Items.Add(i);
            }
        }
        #endregion

        #region Dialog
        /// <summary>
        /// 当<see cref="Apply"/>引发真值后发生的事件。
        /// </summary>
        public event RoutedEventHandler Yes;

        /// <summary>
        /// 当<see cref="Apply"/>引发假值后发生的事件。
        /// </summary>
        public event RoutedEventHandler No;

        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // Only raises Yes. The alert-set dialog's ItemDialog_Yes creates or updates the
            // entries, and it may mark the args handled on error.
            Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // Raises No without touching Core or OldCore, so an edit made on the clone is simply
            // dropped.
            No?.Invoke(this, e);
        }
        #endregion
    }
}
