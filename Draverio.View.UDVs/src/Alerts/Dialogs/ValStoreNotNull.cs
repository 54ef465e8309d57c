/*
 * Turns any non-null value into true and null into false for WPF bindings. ConvertBack returns
 * null, so the converter is only useful for one-way bindings.
 */
using System;
using System.Windows.Data;

namespace Draverio.View.UDVs.Alerts.Dialogs
{
    [ValueConversion(typeof(Common.Programs.Values.IValStore), typeof(bool))]
    public class ValStoreNotNull : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value == null ? false : true);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
