/*
 * Maps a device to a visibility: Visible only when the value is an IDevice with IsRT1061 true,
 * Collapsed otherwise, null included. ConvertBack returns null, so nothing flows back to the
 * source.
 */
using Draverio.Common.Programs.Devices;
using System;
using System.Windows;
using System.Windows.Data;

namespace Draverio.Dialogs.Projects.Params.ExMods
{
    [ValueConversion(typeof(IDevice), typeof(Visibility))]
    public class IsRT1061AndVisible : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is IDevice && ((IDevice)value).IsRT1061 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
