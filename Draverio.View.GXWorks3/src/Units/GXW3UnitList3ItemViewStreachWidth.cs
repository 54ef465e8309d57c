/*
 * Converts a bound width to one 20 smaller and back again by adding 20; for example, 300 becomes
 * 280, and 280 converts back to 300.
 */
using Draverio.View.GXWorks3;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Draverio.View.GXWorks3.Units
{
    /// <summary>
    /// 应用容纳多个单元的布局的宽度伸展
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class GXW3UnitList3ItemViewStreachWidth : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                return (double)value - 20;
            }
            // A non-double input yields 0.0, and ConvertBack's fallback of 20.0 is its matching
            // inverse.
            return 0.0;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                return (double)value + 20;
            }
            return 20.0;
        }
    }
}
