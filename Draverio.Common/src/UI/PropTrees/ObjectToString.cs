/*
 * One-way WPF converter that shows any bound value as text through its ToString, passing null
 * through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Draverio.Common.UI.PropTrees
{
    /// <summary>
    /// プロパティを文字列に変換する
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class ObjectToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;

            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack returns null for any input, so the converter provides no path from text
            // back to a value.
            return null;
        }
    }
}
