/*
 * Converts a bool binding source to a Visibility for WPF bindings, and converts it back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Draverio.Common.Converters.Controls
{
    /// <summary>
    /// true shows the element, false collapses it.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(Visibility))]
    public class FalseCollapsed : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a bool true, null included, gives Collapsed.
            return (value is bool b && b) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Visible maps back to true; Hidden and Collapsed both give false.
            return value is Visibility v && v == Visibility.Visible;
        }
    }
}
