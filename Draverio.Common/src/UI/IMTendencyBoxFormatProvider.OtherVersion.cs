/*
 * Converts a double value into a string for tendency box display.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
	public interface IMTendencyBoxFormatProvider
	{
		#region Interface Members

		string GetFormat(double value);

		#endregion
	}
}
