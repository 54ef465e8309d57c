using System;
using System.Globalization;
using System.Windows.Data;

namespace Draverio.View.GXWorks3.Units
{
    /// <summary>
    /// Converts a ViewModes value to a flag that is true only for List1, for binding mode toggles
    /// such as radio buttons.
    /// </summary>
    [ValueConversion(typeof(ViewModes), typeof(bool))]
    public class IsList1 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((value is ViewModes) && (ViewModes)value == ViewModes.List1);
        }

        /// <summary>
        /// A true flag selects List1; false leaves the mode as it is, since a toggle is cleared
        /// when another one is chosen, and that one writes its own mode.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool && (bool)value) ? ViewModes.List1 : Binding.DoNothing;
        }
    }

    [ValueConversion(typeof(ViewModes), typeof(bool))]
    public class IsTree : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((value is ViewModes) && (ViewModes)value == ViewModes.Tree);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Clearing the Tree toggle leaves the mode to the toggle that was chosen.
            return (value is bool && (bool)value) ?ViewModes.Tree : Binding.DoNothing;
        }
    }

    [ValueConversion(typeof(ViewModes), typeof(bool))]
    public class IsList3 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((value is ViewModes) && (ViewModes)value == ViewModes.List3);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Clearing the List3 toggle leaves the mode to the toggle that was chosen.
            return (value is bool && (bool)value) ? ViewModes.List3 : Binding.DoNothing;
        }
    }
}
