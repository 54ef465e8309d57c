/*
 * Serialises WPF brushes to and from a prefixed text form. 'Solid:' is followed by an AARRGGBB hex
 * colour. 'Fade0:' is a linear gradient with start and end points. 'Fade1:' is a radial gradient
 * with centre, origin and two radii. Both gradient forms end in '(AARRGGBB,offset);' stops.
 * Brushes are created and read inside App.MW.Dispatcher.Invoke, so that work runs on the
 * dispatcher's thread. Writing uses _AppendGradientCollection and reading uses
 * _ParseGraidientCollection, so the stop format must stay the same in both.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows;
using System.Windows.Threading;

namespace Draverio.Common.Converters.Objects {
    public class QConverter_Brush : IQConverter<Brush, string> {
        public Brush ToSource(string tgt) {
            // Null or empty text yields null, as does any prefix not matched below.
            if (string.IsNullOrEmpty(tgt)) return null;
            if (tgt.StartsWith("Solid:")) {
                int argb = 0;
                // If the hex fails to parse, TryParse leaves argb at 0, which gives transparent
                // black instead of an exception. Example: 'Solid:FF336699' gives A=FF, R=33, G=66,
                // B=99.
                int.TryParse(tgt.Substring(6),
                    System.Globalization.NumberStyles.HexNumber,
                    null,
                    out argb);
                return App.MW.Dispatcher.Invoke<SolidColorBrush>(() => {
                    return new SolidColorBrush(Color.FromArgb(
                        (byte)(argb >> 24),
                        (byte)(argb >> 16),
                        (byte)(argb >> 8),
                        (byte)argb));
                });
            }
            if (tgt.StartsWith("Fade0:")) {
                // Empty entries are dropped, so the trailing ';' after the last stop adds no item.
                // Items 0 and 1 are the start and end points, and stops begin at index 2.
                string[] items = tgt.Substring(6).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                Point p0 = Point.Parse(items[0]), p1 = Point.Parse(items[1]);
                GradientStopCollection colle = _ParseGraidientCollection(items, 2);
                return App.MW.Dispatcher.Invoke<LinearGradientBrush>(() => {
                    return new LinearGradientBrush(colle.Clone()) { StartPoint = p0, EndPoint = p1 };
                });
            }
            if (tgt.StartsWith("Fade1:")) {
                string[] items = tgt.Substring(6).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                Point p0 = Point.Parse(items[0]), p1 = Point.Parse(items[1]);
                double rx = 1.0, ry = 1.0;
                // If a radius fails to parse, TryParse sets it to 0, overriding the 1.0 initial
                // value.
                double.TryParse(items[2], out rx);
                double.TryParse(items[3], out ry);
                // Stops begin at index 4, after centre, origin, RadiusX and RadiusY.
                GradientStopCollection colle = _ParseGraidientCollection(items, 4);
                return App.MW.Dispatcher.Invoke<RadialGradientBrush>(() => {
                    return new RadialGradientBrush(colle.Clone()) { Center = p0, GradientOrigin = p1, RadiusX = rx, RadiusY = ry };
                });
            }
            return null;
        }

        /// <summary>
        /// Only the three brush types below produce text; any other brush, or null, yields an empty
        /// string.
        /// </summary>
        public string ToTarget(Brush src) {
            StringBuilder sb = new StringBuilder();
            if (src is SolidColorBrush) {
                SolidColorBrush solid = (SolidColorBrush)src;
                // Reads of the brush go through the same dispatcher that ToSource uses to create
                // brushes.
                App.MW.Dispatcher.Invoke(() => {
                    sb.Append("Solid:");
                    sb.Append(string.Format("{0:X2}{1:X2}{2:X2}{3:X2}",
                        solid.Color.A, solid.Color.R, solid.Color.G, solid.Color.B));
                });
            }
            if (src is LinearGradientBrush) {
                LinearGradientBrush linear = (LinearGradientBrush)src;
                App.MW.Dispatcher.Invoke(() => {
                    sb.Append("Fade0:");
                    // Points are written with the invariant culture, so each appears as 'x,y',
                    // which Point.Parse reads back. Example: start (0,0) and end (1,1) give
                    // 'Fade0:0,0;1,1;'.
                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1};", linear.StartPoint, linear.EndPoint));
                    _AppendGradientCollection(linear.GradientStops, sb);
                });
            }
            if (src is RadialGradientBrush) {
                RadialGradientBrush radial = (RadialGradientBrush)src;
                App.MW.Dispatcher.Invoke(() => {
                    sb.Append("Fade1:");
                    sb.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0};{1};",
                        radial.Center, radial.GradientOrigin));
                    // The radii use the current culture, which is also the culture double.TryParse
                    // uses when reading them back in ToSource.
                    sb.Append(string.Format("{0};{1};", radial.RadiusX, radial.RadiusY));
                    _AppendGradientCollection(radial.GradientStops, sb);
                });
            }
            return sb.ToString();
        }

        // << Auxiliaries >> ////////////////////////////////////////////////
        #region Auxiliaries

        private void _AppendGradientCollection(GradientStopCollection colle, StringBuilder sb) {
            // Each stop becomes '(AARRGGBB,offset);'. Example: opaque red at 0.5 gives
            // '(FFFF0000,0.5);'.
            foreach (var item in colle) {
                sb.Append(string.Format("({0:X2}{1:X2}{2:X2}{3:X2},{4});",
                    item.Color.A, item.Color.R, item.Color.G, item.Color.B, item.Offset));
            }
        }
        /// <summary>
        /// Reads stops from items[start] onward. Entries without a comma, or whose colour or offset
        /// does not parse, are skipped.
        /// </summary>
        private GradientStopCollection _ParseGraidientCollection(string[] items, int start) {
            GradientStopCollection colle = new GradientStopCollection();
            for (int i = start; i < items.Length; i++) {
                string item = items[i];
                int li = item.IndexOf(',');
                if (li < 0) continue;
                // The index pairs 1..li-1 and li+1..Length-2 leave out the '(', the comma and the
                // ')'. Example: for '(FFFF0000,0.5)' the comma is at 9, giving 1..8 and 10..13.
                string src1 = item.SafeSubE(1, li - 1);
                string src2 = item.SafeSubE(li + 1, item.Length - 2);
                int color = 0; double offset = 0.0;
                if (int.TryParse(src1, System.Globalization.NumberStyles.HexNumber, null, out color) &&
                    double.TryParse(src2, out offset)) {
                    GradientStop gs = new GradientStop(
                        Color.FromArgb((byte)(color >> 24), (byte)(color >> 16), (byte)(color >> 8), (byte)color), offset);
                    colle.Add(gs);
                }
            }
            // Freezing makes the collection read-only and usable from any thread, so it can be
            // built here and then cloned inside the dispatcher call.
            colle.Freeze();
            return colle;
        }

        #endregion
    }
}
