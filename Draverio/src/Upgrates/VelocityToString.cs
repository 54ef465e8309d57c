/*
 * One-way WPF converter that formats a long speed in bytes per second, scaling by 1024 per unit.
 * Example: 2048 gives "2 KB/s" through integer division, and 3145728 gives "3.00 MB/s". Values
 * that are not boxed longs show the placeholder text, and ConvertBack always returns 0.
 */
using System;
using System.Windows.Data;

namespace Draverio.Upgrates
{
    [ValueConversion(typeof(long), typeof(string))]
    public class VelocityToString : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is long)
            {
                long velocity = (long)value;
                if (velocity < 1024)
                {
                    return string.Format("{0} bytes/s", velocity);
                }
                else if (velocity < 1048576)
                {
                    return string.Format("{0} KB/s", velocity / 1024);
                }
                else if (velocity < 1073741824)
                {
                    return string.Format("{0:f2} MB/s", velocity / 1048576.0);
                }
                else if (velocity < 1099511627776)
                {
                    return string.Format("{0:f2} GB/s", velocity / 1073741824.0);
                }
                else
                {
                    return "> 1 tb";
                }
            }
            return "正在计算...";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return 0;
        }

        #endregion IValueConverter 成员
    }
}
