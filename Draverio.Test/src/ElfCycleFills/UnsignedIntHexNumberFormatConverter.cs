using System;
using System.Windows.Data;

namespace Draverio.Test.ElfCycleFills
{
	/// <summary>
	/// Shows a uint as eight uppercase hex digits and parses hex text back.
	/// </summary>
	[ValueConversion(typeof(uint), typeof(string))]
	public class UnsignedIntHexNumberFormatConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Example: 4096 gives "00001000"; values wider than eight digits are not cut.
			var f_Format = $"{{0:X8}}";
			return string.Format(f_Format, value);

		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// HexNumber takes no "0x" prefix, so "0x10" fails to parse; text that fails leaves the
			// bound value as it was. A null value throws on ToString.
			var flag = uint.TryParse(value.ToString(), System.Globalization.NumberStyles.HexNumber, null, out var data);
			return flag ? (object)data : Binding.DoNothing;
		}
	}
}
