/*
 * WPF binding converter that shows an element only when the bound condition implements
 * IUDVDisAlertCondition1 and collapses it otherwise; it converts one way only.
 */
using Draverio.Common.UDVs.Alerts;
using System;
using System.Windows;
using System.Windows.Data;

namespace Draverio.View.UDVs.Alerts.Dialogs
{
    /// <summary>
    /// 当提供的是一个含有1个值的判定条件时，返回可见，否则返回折叠。
    /// </summary>
    [ValueConversion(typeof(IUDVDisAlertCondition), typeof(Visibility))]
    public class ConditionHasValue1AndVisible : IValueConverter
    {
        /// <summary>
        /// 当覆盖在派生类中时，转换源值以用于绑定目标。
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An is test fails on null, so a missing condition also gives Collapsed.
            return value is IUDVDisAlertCondition1 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 当覆盖在派生类中时，调用此函数。
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Nothing is converted back; null gives the binding no source value.
            return null;
        }
    }
}
