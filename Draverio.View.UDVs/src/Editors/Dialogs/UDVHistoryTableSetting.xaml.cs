/*
 * Shows the history table panel only while Core is a history table, and fills HistoryList with the
 * project's histories for the user to pick from. Both happen in OnCoreChanged, which the static
 * Core callback calls on every change.
 */
using Draverio.Common;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVHistoryTableSetting.xaml 的交互逻辑：历史数据表格所显示的历史记录。
    /// </summary>
    public partial class UDVHistoryTableSetting : UserControl
    {
        public UDVHistoryTableSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVHistoryTableSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVHistoryTableSetting) ((UDVHistoryTableSetting)d).OnCoreChanged(e);
        }
        /// <summary>
        /// The list holds the open project's histories as they are when the table is set.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Rebuilt even when the new Core is not a table and the panel is hidden. A null
            // project or history collection gives an empty list, so the binding never receives
            // null.
            HistoryList = App.MC.UDV?.Histories?.ToList() ?? new List<IUDVHistory>();
            Visibility = Core is IUDVHistoryTable ? Visibility.Visible : Visibility.Collapsed;
        }

        public IList<IUDVHistory> HistoryList
        {
            get { return (IList<IUDVHistory>)GetValue(HistoryListProperty); }
            set { SetValue(HistoryListProperty, value); }
        }
        public static readonly DependencyProperty HistoryListProperty =
            DependencyProperty.Register("HistoryList", typeof(IList<IUDVHistory>), typeof(UDVHistoryTableSetting), new PropertyMetadata(null));
    }
}
