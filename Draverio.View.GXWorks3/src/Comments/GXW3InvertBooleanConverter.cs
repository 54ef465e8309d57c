using System;
using System.Globalization;
using System.Windows.Data;

namespace Draverio.View.GXWorks3.Comments
{
    /// <summary>
    /// true to false and back, for the commentor's resources (CNV_InvertBooleanValue). A value
    /// that is no bool stays as it is.
    /// </summary>
    public class GXW3InvertBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }
    }
}
