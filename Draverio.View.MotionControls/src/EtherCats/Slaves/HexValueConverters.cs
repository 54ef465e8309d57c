/*
 * WPF value converters that show hex values as text in bindings and parse edited text back.
 * HexValueToString and HexValueBoxToString format a HexDecValue, plain or nullable, with a
 * settable digit count and an optional 0x prefix. HexDataToString formats HexData through its own
 * ToString and parses it with HexData.Parse.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

using Draverio.Common;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.View.MotionControls.EtherCats.Slaves
{
    [ValueConversion(typeof(HexDecValue), typeof(string))]
    public class HexValueToString : IValueConverter
    {
        /// <summary>
        /// The defaults give eight digits with the 0x prefix; both can be set on each converter
        /// instance in XAML.
        /// </summary>
        private int digits = 8;
        public int Digits { get { return digits; } set { digits = value; } }
        private bool with0x = true;
        public bool With0X { get { return with0x; } set { with0x = value; } }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any input that is not a HexDecValue, null included, shows as an empty string.
            if (!(value is HexDecValue)) return string.Empty;
            return ((HexDecValue)value).ToString(digits, with0x);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return HexDecValue.Parse(value.ToString());
        }
    }

    [ValueConversion(typeof(HexDecValue?), typeof(string))]
    public class HexValueBoxToString : IValueConverter
    {
        private int digits = 8;
        public int Digits { get { return digits; } set { digits = value; } }
        private bool with0x = true;
        public bool With0X { get { return with0x; } set { with0x = value; } }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A nullable without a value boxes to null, so both tests send it to the empty string;
            // a nullable with a value arrives boxed as a plain HexDecValue.
            if (!(value is HexDecValue?) || !((HexDecValue?)value).HasValue) return string.Empty;
            return ((HexDecValue?)value).Value.ToString(digits, with0x);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return HexDecValue.Parse(value.ToString());
        }
    }

    /// <summary>
    /// Shows HexData as hex text and reads hex text back.
    /// </summary>
    [ValueConversion(typeof(HexData), typeof(string))]
    public class HexDataToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is HexData)) return string.Empty;
            return ((HexData)value).ToString();
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null text reaches Parse as an empty string, so ToString is never called on null.
            return HexData.Parse(value?.ToString() ?? string.Empty);
        }
    }
}
