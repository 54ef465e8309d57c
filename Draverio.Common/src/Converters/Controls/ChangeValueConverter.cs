/*
 * WPF value converter that shifts a double by the binding's ConverterParameter: Convert adds it
 * and ConvertBack subtracts it, so a two-way binding round-trips.
 */
using System;
using System.Windows.Data;

namespace Draverio.Common.Converters.Controls
{
    [ValueConversion( typeof( double ), typeof( double ) )]
    public class ChangeValueConverter : System.Windows.Data.IValueConverter
    {
        public Object Convert( object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture )
        {
            // The parameter is parsed with the current thread culture, not the culture argument. A
            // null parameter throws, and so does a value that is not a boxed double.
            double d = double.Parse( parameter.ToString() );
            return (double)value + d;
        }

        
        public Object ConvertBack( object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture )
        {
            double d = double.Parse( parameter.ToString() );
            return (double)value - d;
        }
    }
}
