/*
 * Turns a millisecond value into an axis label, with the unit chosen by magnitude: milliseconds,
 * seconds with three decimals, m:ss, or h:mm:ss.
 */
using Draverio.Common.UI;

namespace Draverio.View.UDVs.Visuals
{
    public class UDVWpfOscilloscopeTimeFormatProvider : IMTendencyBoxFormatProvider
    {
        public string GetFormat(double value)
        {
            if (value < 1000)
                return string.Format("{0} ms", (int)value);
            if (value < 60000)
                return string.Format("{0:f3} s", value / 1000);
            if (value < 3600000)
                return string.Format("{0}:{1:d2}", (int)(value / 60000), ((int)value % 60000) / 1000);
            // For example, 75500 gives "1:15", and 3725000 gives "1:02:05".
            return string.Format("{0}:{1:d2}:{2:d2}", (int)(value /  3600000), ((int)value % 3600000) / 60000, ((int)value % 60000) / 1000);
        }
    }
}
