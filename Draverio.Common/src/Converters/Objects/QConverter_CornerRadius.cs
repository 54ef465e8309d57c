/*
 * Converts a WPF CornerRadius to and from comma-separated numbers, falling back to all-zero
 * corners when any part fails to parse.
 */
using System;
using System.Linq;
using System.Windows;

namespace Draverio.Common.Converters.Objects {
    public class QConverter_CornerRadius : IQConverter<CornerRadius, string> {
        public CornerRadius ToSource(string tgt) {
            var tmp = tgt.Split(',')
                .Select((s) => {
                    double v = 0.0;
                    if (double.TryParse(s.Trim(), out v))
                        return v;
                    else return (double?)null;
                }).ToArray();
            // An empty part, as in '' or '4,', also fails to parse and so gives the default.
            if (tmp.Contains(null)) return default(CornerRadius);
            // One value sets all corners. Two or three values use the first for both top corners
            // and the second for both bottom corners. Four or more map in constructor order.
            if (tmp.Count() == 0) return default(CornerRadius);
            else if (tmp.Count() == 1)
                return new CornerRadius(tmp[0].Value);
            else if (tmp.Count() < 4)
                return new CornerRadius(tmp[0].Value, tmp[0].Value, tmp[1].Value, tmp[1].Value);
            else return new CornerRadius(tmp[0].Value, tmp[1].Value, tmp[2].Value, tmp[3].Value);
        }

        public string ToTarget(CornerRadius src) {
            // Output always has four values in constructor order, so it reads back through the
            // four-value branch.
            return string.Format("{0},{1},{2},{3}", src.TopLeft, src.TopRight, src.BottomRight, src.BottomLeft);
        }
    }
}
