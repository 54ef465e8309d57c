/*
 * Shows the date and time format panel only for a text part whose getter is a date-and-time
 * source, and offers the formats a user can choose for it. Core changes reach OnCoreChanged
 * through the static property callback, and the format list is fixed when the control is built.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Editors.Dialogs
{
    /// <summary>
    /// UDVDateTimeTextSetting.xaml 的交互逻辑：日期时间文本的显示格式。
    /// </summary>
    public partial class UDVDateTimeTextSetting : UserControl
    {
        public UDVDateTimeTextSetting()
        {
            InitializeComponent();
        }

        public IUDVTextItem Core
        {
            get { return (IUDVTextItem)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IUDVTextItem), typeof(UDVDateTimeTextSetting), new PropertyMetadata(null, OnPropertyChanged_Core));
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UDVDateTimeTextSetting) ((UDVDateTimeTextSetting)d).OnCoreChanged(e);
        }
        /// <summary>
        /// Only a text part that shows the clock (its source is a date and time) shows the panel.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            Visibility = Core?.Getter is UDVDateAndTime ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Built once per control from every UDVTimeFormat value except None, so None can't be
        /// picked from the list.
        /// </summary>
        public UDVTimeFormat[] FormatList { get; } = Enum.GetValues(typeof(UDVTimeFormat)).Cast<UDVTimeFormat>()
            .Where(_f => _f != UDVTimeFormat.None).ToArray();
    }
}
