/*
 * Reads and writes Thickness values as comma-separated text. Both directions use the invariant
 * culture, so the decimal point is always '.' regardless of the machine's locale.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;

namespace Draverio.Common.Converters.Objects {
    /// <summary>
    /// Text form is four comma-separated numbers in the order Left, Top, Right, Bottom.
    /// </summary>
    public class QConverter_Thickness : IQConverter<Thickness, string> {
        public Thickness ToSource(string tgt) {
            var tmp = tgt.Split(',')
                .Select((s) => {
                    double v = 0.0;
                    // By this point the split has already removed every comma, so AllowThousands
                    // never sees a group separator.
                    if (double.TryParse(s.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out v))
                        return v;
                    else return (double?)null;
                }).ToArray();
            // Any part that fails to parse gives an all-zero Thickness.
            if (tmp.Contains(null)) return default(Thickness);
            // Two or three parts set Left and Right from the first and Top and Bottom from the
            // second, so "1,2,9" becomes 1,2,1,2; parts after the fourth are ignored.
            if (tmp.Count() == 0) return default(Thickness);
            else if (tmp.Count() == 1)
                return new Thickness(tmp[0].Value);
            else if (tmp.Count() < 4)
                return new Thickness(tmp[0].Value,tmp[1].Value,tmp[0].Value,tmp[1].Value);
            else return new Thickness(tmp[0].Value, tmp[1].Value, tmp[2].Value, tmp[3].Value);
        }

        public string ToTarget(Thickness src) {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", src.Left, src.Top, src.Right, src.Bottom);
        }
    }
}
