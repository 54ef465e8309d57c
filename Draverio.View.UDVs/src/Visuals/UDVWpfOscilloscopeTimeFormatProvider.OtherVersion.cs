/*
 * Turns a millisecond value into an axis label for the tendency box, picking milliseconds,
 * seconds, minutes or hours by the size of the value.
 */
namespace Draverio.View.UDVs.Visuals
{
    using Draverio.Common;
    using Draverio.Common.UI;

    public class UDVWpfOscilloscopeTimeFormatProvider : IMTendencyBoxFormatProvider
    {
        #region Init

        public UDVWpfOscilloscopeTimeFormatProvider()
        {
        }

        #endregion
        #region Method

        /// <summary>
        /// Examples: 999 gives "999 ms", 1500 gives "1.500 s", 75500 gives "1:15" (75500/60000 is
        /// 1, and 15500/1000 is 15), and 3725000 gives "1:02:05".
        /// </summary>
        public string GetFormat(double value)
        {
            if (value < 1000)
            {
                return string.Format("{0} ms", (int)value);
            }
            if (value < 60000)
            {
                return string.Format("{0:f3} s", value / 1000);
            }
            if (value < 3600000)
            {
                return string.Format("{0}:{1:d2}", (int)(value / 60000), (int)((int)value % 60000 / 1000));
            }
            return string.Format("{0}:{1:d2}:{2:d2}", (int)(value / 3600000), (int)((int)value % 3600000 / 60000), (int)((int)value % 60000 / 1000));
        }

        #endregion
    }
}
