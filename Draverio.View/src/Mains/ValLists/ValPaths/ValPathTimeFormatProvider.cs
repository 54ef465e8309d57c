/*
 * Formats a horizontal axis value given in milliseconds as a label, switching units as the value
 * grows. Example: 75500 is under an hour, so it gives 1 minute and 15500 % 60000 / 1000 = 15
 * seconds, shown as "1:15".
 */
using Draverio.Common.UI;

namespace Draverio.View.Mains.ValLists.ValPaths
{
    public class ValPathTimeFormatProvider : IMTendencyBoxFormatProvider
    {
        public string GetFormat(double value)
        {
            if (value < 1000)
                return string.Format("{0} ms", (int)value);
            else if (value < 60000)
                return string.Format("{0:f3} s", value / 1000);
            else if (value < 3600000)
                return string.Format("{0}:{1:d2}", (int)(value / 60000), (int)value % 60000 / 1000);
            else
                return string.Format("{0}:{1:d2}:{2:d2}", (int)(value / 3600000), (int)value % 3600000 / 60000, (int)value % 60000 / 1000);
        }
    }
}
