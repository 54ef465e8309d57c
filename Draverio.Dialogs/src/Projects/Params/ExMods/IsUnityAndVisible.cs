/*
 * Converts a filter mode into a visibility: Visible only when the value is an IExModUnitFilterMode
 * whose E is Unity, Collapsed for null, any other mode or any other type. ConvertBack returns
 * null, giving the source nothing back.
 */
using Draverio.Common.Params;
using System;
using System.Windows;
using System.Windows.Data;

namespace Draverio.Dialogs.Projects.Params.ExMods
{
    [ValueConversion(typeof(IExModUnitFilterMode), typeof(Visibility))]
    public class IsUnityAndVisible : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value is IExModUnitFilterMode && ((IExModUnitFilterMode)value).E == Enum_ExModUnitFilterMode.Unity ?
                Visibility.Visible :
                Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
