/*
 * Shows the table settings panel only when Core is a table object. The panel keeps no state and
 * reads no items, so the only code is the visibility switch run on each Core change.
 */
using Draverio.Common.UDVs.Objects;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVTableSetting.xaml 的交互逻辑：表格（报警、历史）的外观。
    /// </summary>
    public partial class UDVTableSetting : UserControl
    {
        public UDVTableSetting()
        {
            InitializeComponent();
        }

        public IUDVObject Core
        {
            get { return (IUDVObject)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVObject), typeof(UDVTableSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Forwards each Core change to the overridable OnCoreChanged.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVTableSetting) ((UDVTableSetting)d).OnCoreChanged(e);
        }
        /// <summary>
        /// Every table kind shows the panel; the check box and brushes bind to the table itself.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null Core collapses the panel too.
            Visibility = Core is IUDVTable ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
