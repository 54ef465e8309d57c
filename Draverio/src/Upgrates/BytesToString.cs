/*
 * One-way WPF converter that formats a long byte count as text, scaling by 1024 per unit. Counts
 * of KB and above use integer division and are truncated: 1536 gives "1 KBs". Larger units use two
 * decimals: 1572864 / 1048576.0 gives "1.50 MBs". A negative count such as the Downloader's -1
 * (size not yet known) falls in the first branch and shows as "-1 bytes".
 */
using System;
using System.Windows.Data;

namespace Draverio.Upgrates
{
    [ValueConversion(typeof(long), typeof(string))]
    public class BytesToString : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is long)
            {
                long bytescount = (long)value;
                if (bytescount < 1024)
                {
                    return string.Format("{0} bytes", bytescount);
                }
                else if (bytescount < 1048576)
                {
                    return string.Format("{0} KBs", bytescount / 1024);
                }
                else if (bytescount < 1073741824)
                {
                    return string.Format("{0:f2} MBs", bytescount / 1048576.0);
                }
                else if (bytescount < 1099511627776)
                {
                    return string.Format("{0:f2} GBs", bytescount / 1073741824.0);
                }
                else
                {
                    return "> 1 tb";
                }
            }
            // Any value that is not a boxed long, including null or a boxed int, shows this
            // placeholder text.
            return "正在计算...";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns 0 whatever the input is, so a two-way binding writes 0 back.
            return 0;
        }

        #endregion IValueConverter 成员
    }
}
