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
        /// A true flag selects List1; false falls back to List3, so clearing this toggle always
        /// lands on List3.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value is bool && (bool)value) ? ViewModes.List1 : ViewModes.List3;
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
            // Clearing the Tree toggle falls back to List3, not to the previous mode.
            return (value is bool && (bool)value) ?ViewModes.Tree : ViewModes.List3;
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
            // Clearing the List3 toggle falls back to List1, so IsList1 and IsList3 each point at
            // the other when unset.
            return (value is bool && (bool)value) ? ViewModes.List3 : ViewModes.List1;
        }
    }
}
