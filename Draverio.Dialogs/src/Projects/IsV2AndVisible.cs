/*
 * Returns Visible only when the bound value is an IDevice whose IsRT1061 flag is true; null, any
 * other object, or a false flag collapses the element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Draverio.Common.Programs.Devices;

namespace Draverio.Dialogs.Projects
{
    [ValueConversion(typeof(IDevice), typeof(Visibility))]
    public class IsV2AndVisible : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IDevice dev && dev.IsRT1061 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// One-way converter: converting back always yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
