/*
 * Renders one SFC grid cell as a raster tile described by a flag set, and caches it as a WPF
 * ImageSource. Drawing paints pixels into a System.Drawing bitmap with SetPixel in a fixed layer
 * order: background, connecting lines, step box, inner start box, arrow, end bar, transition bar,
 * then selection borders. Later layers overwrite earlier ones. The bitmap is then copied into a
 * BitmapSource through a GDI bitmap handle. Source draws at the default unit size on first read,
 * and Reset throws the cached result away so the next read draws again. The static helpers turn
 * WPF brushes into GDI colours and map one flag set to a related one.
 */
using Draverio.Common.Programs.SFCs.ImageBooster;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using Drawing = System.Drawing;

namespace Draverio.View.Programs.SFCs.ImageBooster
{
    public class SfcViewFrameworkImage : ISfcViewFrameworkImage
    {
        /// <summary>
        /// The flag set is fixed at construction and decides every layer Drawing paints.
        /// </summary>
        private Enum_SfcViewFrameworkImage e;
        /// <summary>
        /// This is the most recently drawn raster, exposed through Bitmap; it is null until the
        /// first draw and again after Reset.
        /// </summary>
        private Drawing.Bitmap bitmap;
        /// <summary>
        /// The cached image; null means Source must draw before returning.
        /// </summary>
        private ImageSource source;

        /// <summary>
        /// GetHbitmap hands the caller a GDI bitmap handle that must be released with this call.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Alpha, red, green and blue are copied across one by one.
        /// </summary>
        public static Drawing.Color GetDrawingColor(Color color) =>
            Drawing::Color.FromArgb(color.A, color.R, color.G, color.B);


        /// <summary>
        /// Only a SolidColorBrush has a single colour; any other brush, and null, yields the
        /// default Color value.
        /// </summary>
        public static Drawing.Color GetDrawingColor(Brush brush)
        {
            if (brush is SolidColorBrush solid) return GetDrawingColor(solid.Color);
            return default;
        }

        /// <summary>
        /// Makes one adjustment per call, tested in order. It strips the Side bits when no AllFlag
        /// bit is set but some Side bit is. It returns null when more than one of Arrow, Tran, End
        /// and Rect is set. For Rect it drops LineLeft, else LineRight, else adds LineUp, else
        /// LineDown. For Arrow or End it drops LineLeft, LineRight or LineDown, else adds LineUp.
        /// Without Rect it strips Clamp. Otherwise e comes back unchanged. For example,
        /// Arrow|LineDown gives Arrow, and a further call on Arrow gives Arrow|LineUp. The
        /// do/while(false) body runs once, and every path returns inside it.
        /// </summary>
        public static Enum_SfcViewFrameworkImage? GetEquvialent(Enum_SfcViewFrameworkImage e)
        {
            do
            {
                if ((e & Enum_SfcViewFrameworkImage.AllFlag) == Enum_SfcViewFrameworkImage.None
                    && (e & Enum_SfcViewFrameworkImage.Side) != Enum_SfcViewFrameworkImage.None)
                {
                    return e & ~Enum_SfcViewFrameworkImage.Side;
                }
                var nway = 0;
                if ((e & Enum_SfcViewFrameworkImage.Arrow) != Enum_SfcViewFrameworkImage.None) nway++;
                if ((e & Enum_SfcViewFrameworkImage.Tran) != Enum_SfcViewFrameworkImage.None) nway++;
                if ((e & Enum_SfcViewFrameworkImage.End) != Enum_SfcViewFrameworkImage.None) nway++;
                if ((e & Enum_SfcViewFrameworkImage.Rect) != Enum_SfcViewFrameworkImage.None) nway++;
                if (nway > 1) return default;

                if ((e & Enum_SfcViewFrameworkImage.Rect) != Enum_SfcViewFrameworkImage.None)
                {
                    if ((e & Enum_SfcViewFrameworkImage.LineLeft) != Enum_SfcViewFrameworkImage.None)
                        return e & ~Enum_SfcViewFrameworkImage.LineLeft;
                    if ((e & Enum_SfcViewFrameworkImage.LineRight) != Enum_SfcViewFrameworkImage.None)
                        return e & ~Enum_SfcViewFrameworkImage.LineRight;
                    if ((e & Enum_SfcViewFrameworkImage.LineUp) == Enum_SfcViewFrameworkImage.None)
                        return e | Enum_SfcViewFrameworkImage.LineUp;
                    if ((e & Enum_SfcViewFrameworkImage.LineDown) == Enum_SfcViewFrameworkImage.None)
                        return e | Enum_SfcViewFrameworkImage.LineDown;
                }
                if ((e & (Enum_SfcViewFrameworkImage.Arrow | Enum_SfcViewFrameworkImage.End)) != Enum_SfcViewFrameworkImage.None)
                {
                    if ((e & Enum_SfcViewFrameworkImage.LineLeft) != Enum_SfcViewFrameworkImage.None)
                        return e & ~Enum_SfcViewFrameworkImage.LineLeft;
                    if ((e & Enum_SfcViewFrameworkImage.LineRight) != Enum_SfcViewFrameworkImage.None)
                        return e & ~Enum_SfcViewFrameworkImage.LineRight;
                    if ((e & Enum_SfcViewFrameworkImage.LineDown) != Enum_SfcViewFrameworkImage.None)
                        return e & ~Enum_SfcViewFrameworkImage.LineDown;
                    if ((e & Enum_SfcViewFrameworkImage.LineUp) == Enum_SfcViewFrameworkImage.None)
                        return e | Enum_SfcViewFrameworkImage.LineUp;
                }
                if ((e & Enum_SfcViewFrameworkImage.Rect) == Enum_SfcViewFrameworkImage.None
                    && (e & (Enum_SfcViewFrameworkImage.Clamp)) != Enum_SfcViewFrameworkImage.None)
                {
                    return e & ~Enum_SfcViewFrameworkImage.Clamp;
                }
                return e;
            } while (false);
        }

        /// <summary>
        /// Only the flags are stored; no pixels are drawn until Source or Drawing is called.
        /// </summary>
        public SfcViewFrameworkImage(Enum_SfcViewFrameworkImage _e)
        {
            e = _e;
            source = null;
        }

        public Enum_SfcViewFrameworkImage E => e;

        public Drawing.Bitmap Bitmap => bitmap;
        public ImageSource Source => _GetSource();

        protected ImageSource _GetSource()
        {
            // The first read draws at UnitWidth by UnitHeight; after that the cached image comes
            // back until Reset.
            if (source == null) Drawing(new Rect(0, 0, SfcItemView.UnitWidth, SfcItemView.UnitHeight));
            return source;
        }

        /// <summary>
        /// Only rect's Width and Height are used, truncated to int; X and Y are ignored. Box, bar
        /// and arrow positions come from the SfcItemView constants, not from rect, so a rect
        /// smaller than the unit cell makes SetPixel throw when those shapes go past its edge. Each
        /// call builds a new bitmap and replaces both bitmap and source.
        /// </summary>
        public void Drawing(Rect rect)
        {
            var width = (int)rect.Width;
            var height = (int)rect.Height;

            // vc is the pixel column through the middle of the step box, and hc is the middle row:
            // if RectMargin were 4 and RectWidth 24, vc would be 16, and a height of 32 gives hc
            // 16.
            var vc = (int)(SfcItemView.RectMargin + SfcItemView.RectWidth / 2);
            var hc = height / 2;

            var drawing = new Drawing.Bitmap(width, height);

            var RectLineColor = GetDrawingColor(SfcItemView.Brush_Line);
            var RectFillColor = GetDrawingColor(SfcItemView.Brush_Background);

            var Fill = true;
            // MultipleSelected swaps both the line and fill colours to the multi-selection brushes
            // for every layer after this.
            if ((e & Enum_SfcViewFrameworkImage.MultipleSelected) != Enum_SfcViewFrameworkImage.None)
            {
                Fill = true;
                RectLineColor = GetDrawingColor(SfcItemView.Brush_Line_Multi);
                RectFillColor = GetDrawingColor(SfcItemView.Brush_Multi);
            }

            // Every pixel gets the fill colour first, so any spot no layer touches shows the
            // background.
            if (Fill)
            {// Background Clear
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < height; y++)
                        drawing.SetPixel(x, y, RectFillColor);
            }


            // LineUp runs from row 0 to hc inclusive and LineDown from hc to the last row, so
            // together they form one unbroken vertical line through vc.
            if ((e & Enum_SfcViewFrameworkImage.LineUp) != Enum_SfcViewFrameworkImage.None)
            {// 上方向へ
                var drvc = (int)(SfcItemView.RectMargin + SfcItemView.RectWidth / 2);
                for (int y = 0; y <= hc; y++)
                    drawing.SetPixel(drvc, y, RectLineColor);
            }
            if ((e & Enum_SfcViewFrameworkImage.LineDown) != Enum_SfcViewFrameworkImage.None)
            {// 下方向へ
                var drvc = (int)(SfcItemView.RectMargin + SfcItemView.RectWidth / 2);
                for (int y = hc; y < height; y++)
                    drawing.SetPixel(drvc, y, RectLineColor);
            }
            // LineLeft runs from column 0 to vc inclusive. With HorizontalDoubleLine it draws two
            // rails at hc-2 and hc+2 and repaints the three rows between them with the fill
            // colour. Column vc is never cleared, so a vertical line already drawn there stays
            // whole.
            if ((e & Enum_SfcViewFrameworkImage.LineLeft) != Enum_SfcViewFrameworkImage.None)
            {// 左方向へ
                for (int x = 0; x <= vc; x++)
                {
                    if ((e & Enum_SfcViewFrameworkImage.HorizontalDoubleLine) != Enum_SfcViewFrameworkImage.None)
                    {
                        drawing.SetPixel(x, hc - 2, RectLineColor);
                        if (x != vc)
                        {
                            drawing.SetPixel(x, hc - 1, RectFillColor);
                            drawing.SetPixel(x, hc + 0, RectFillColor);
                            drawing.SetPixel(x, hc + 1, RectFillColor);
                        }
                        drawing.SetPixel(x, hc + 2, RectLineColor);
                    }
                    else drawing.SetPixel(x, hc, RectLineColor);
                }
            }
            // LineRight mirrors LineLeft from vc to the last column, again leaving column vc
            // unblanked so the two halves join at the centre.
            if ((e & Enum_SfcViewFrameworkImage.LineRight) != Enum_SfcViewFrameworkImage.None)
            {// 右方向へ
                for (int x = vc; x < width; x++)
                {
                    if ((e & Enum_SfcViewFrameworkImage.HorizontalDoubleLine) != Enum_SfcViewFrameworkImage.None)
                    {
                        drawing.SetPixel(x, hc - 2, RectLineColor);
                        if (x != vc)
                        {
                            drawing.SetPixel(x, hc - 1, RectFillColor);
                            drawing.SetPixel(x, hc + 0, RectFillColor);
                            drawing.SetPixel(x, hc + 1, RectFillColor);
                        }
                        drawing.SetPixel(x, hc + 2, RectLineColor);
                    }
                    else drawing.SetPixel(x, hc, RectLineColor);
                }
            }
            // The step box spans RectMargin to RectMargin+RectWidth across and RectMargin to
            // UnitHeight-RectMargin down, both ends inclusive. It has a 1 px border in the line
            // colour and is filled with Brush_Value_On when On is set. Painted after the lines, it
            // hides their parts inside the box.
            if ((e & Enum_SfcViewFrameworkImage.Rect) != Enum_SfcViewFrameworkImage.None)
            {
                /// 塗りつぶし矩形の描画
                var x1 = (int)SfcItemView.RectMargin;
                var x2 = (int)(SfcItemView.RectMargin + SfcItemView.RectWidth);
                var y1 = (int)SfcItemView.RectMargin;
                var y2 = (int)(SfcItemView.UnitHeight - SfcItemView.RectMargin);

                var fillColor = RectFillColor;
                if ((e & Enum_SfcViewFrameworkImage.On) != Enum_SfcViewFrameworkImage.None)
                {
                    fillColor = GetDrawingColor(SfcItemView.Brush_Value_On);
                }

                for (int x = x1; x <= x2; x++)
                {
                    for (int y = y1; y <= y2; y++)
                    {
                        drawing.SetPixel(x, y, x == x1 || x == x2 || y == y1 || y == y2 ? RectLineColor : fillColor);
                    }
                }
            }
            // The start box is inset 4 px on every side from the step box, with the same border
            // and fill rule; with Rect also set, the result is a double-bordered box.
            if ((e & Enum_SfcViewFrameworkImage.Start) != Enum_SfcViewFrameworkImage.None)
            {
                /// 塗りつぶし矩形の描画
                var x1 = (int)(SfcItemView.RectMargin + 4);
                var x2 = (int)(SfcItemView.RectMargin + SfcItemView.RectWidth - 4);
                var y1 = (int)(SfcItemView.RectMargin + 4);
                var y2 = (int)(SfcItemView.UnitHeight - SfcItemView.RectMargin - 4);

                var fillColor = RectFillColor;
                if ((e & Enum_SfcViewFrameworkImage.On) != Enum_SfcViewFrameworkImage.None)
                {
                    fillColor = GetDrawingColor(SfcItemView.Brush_Value_On);
                }

                for (int x = x1; x <= x2; x++)
                {
                    for (int y = y1; y <= y2; y++)
                    {
                        drawing.SetPixel(x, y, x == x1 || x == x2 || y == y1 || y == y2 ? RectLineColor : fillColor);
                    }
                }
            }
            // The arrow draws a vertical stroke from the top down to hc in the box's centre
            // column, then across to the box's right edge, and ends in a head of two diagonals
            // that meet at (valueRight, hc). With an ArrowSize of 3 the head pixels would be (R,
            // hc), (R-1, hc±1) and (R-2, hc±2).
            if ((e & Enum_SfcViewFrameworkImage.Arrow) != Enum_SfcViewFrameworkImage.None)
            {// 矢印
                var valueLeft = (int)(SfcItemView.RectMargin + SfcItemView.RectWidth / 2);
                var valueRight = (int)(SfcItemView.RectMargin + SfcItemView.RectWidth);

                /// 縦棒
                for (int y = 0; y <= hc; y++)
                    drawing.SetPixel(valueLeft, y, RectLineColor);

                /// 横棒
                for (int x = valueLeft; x <= valueRight; x++)
                    drawing.SetPixel(x, hc, RectLineColor);

                /// 矢印
                for (int i = 0; i < SfcItemView.ArrowSize; i++)
                {
                    drawing.SetPixel(valueRight - i, hc - i, RectLineColor);
                    drawing.SetPixel(valueRight - i, hc + i, RectLineColor);
                }

            }
            // The end bar is 5 px tall, from hc-2 to hc+2, and as wide as the box; only its top
            // and bottom rows use the line colour, so it has no side borders.
            if ((e & Enum_SfcViewFrameworkImage.End) != Enum_SfcViewFrameworkImage.None)
            {
                /// 塗りつぶし矩形の描画
                var x1 = (int)(SfcItemView.RectMargin);
                var x2 = (int)(SfcItemView.RectMargin + SfcItemView.RectWidth);
                var y1 = (hc - 2);
                var y2 = (hc + 2);

                var fillColor = RectFillColor;
                if ((e & Enum_SfcViewFrameworkImage.On) != Enum_SfcViewFrameworkImage.None)
                {
                    fillColor = GetDrawingColor(SfcItemView.Brush_Value_On);
                }

                for (int x = x1; x <= x2; x++)
                {
                    for (int y = y1; y <= y2; y++)
                    {
                        drawing.SetPixel(x, y, y == y1 || y == y2 ? RectLineColor : fillColor);
                    }
                }
            }
            // The transition mark is one pixel row at hc, spanning the box width.
            if ((e & Enum_SfcViewFrameworkImage.Tran) != Enum_SfcViewFrameworkImage.None)
            {
                var valueLeft = (int)(SfcItemView.RectMargin);
                var valueRight = (int)(SfcItemView.RectMargin + SfcItemView.RectWidth);
                /// 横棒
                for (int x = valueLeft; x <= valueRight; x++)
                    drawing.SetPixel(x, hc, RectLineColor);
            }
            // The selection edges are 2 px strips along the chosen outer edges of the whole tile.
            // When UnSelectSingle is set they are white, even if SingleSelected is set too.
            if ((e & Enum_SfcViewFrameworkImage.SingleSelected) != Enum_SfcViewFrameworkImage.None ||
                (e & Enum_SfcViewFrameworkImage.UnSelectSingle) != Enum_SfcViewFrameworkImage.None)
            {// 選択
                var SelectLineColor = GetDrawingColor(SfcItemView.Brush_Single_Select);
                if ((e & Enum_SfcViewFrameworkImage.UnSelectSingle) != Enum_SfcViewFrameworkImage.None)
                {
                    SelectLineColor = GetDrawingColor(Brushes.White);
                }

                var valueLeft = 0;
                var valueRight = width - 1;
                var valueUp = 0;
                var valueDown = height - 1;

                if ((e & Enum_SfcViewFrameworkImage.Leftside) != Enum_SfcViewFrameworkImage.None)
                {
                    for (int y = valueUp; y <= valueDown; y++)
                    {
                        drawing.SetPixel(valueLeft, y, SelectLineColor);
                        drawing.SetPixel(valueLeft + 1, y, SelectLineColor);
                    }
                }
                if ((e & Enum_SfcViewFrameworkImage.Rightside) != Enum_SfcViewFrameworkImage.None)
                {
                    for (int y = valueUp; y <= valueDown; y++)
                    {
                        drawing.SetPixel(valueRight, y, SelectLineColor);
                        drawing.SetPixel(valueRight - 1, y, SelectLineColor);
                    }
                }
                if ((e & Enum_SfcViewFrameworkImage.Upside) != Enum_SfcViewFrameworkImage.None)
                {
                    for (int x = valueLeft; x <= valueRight; x++)
                    {
                        drawing.SetPixel(x, valueUp, SelectLineColor);
                        drawing.SetPixel(x, valueUp + 1, SelectLineColor);
                    }
                }
                if ((e & Enum_SfcViewFrameworkImage.Downside) != Enum_SfcViewFrameworkImage.None)
                {
                    for (int x = valueLeft; x <= valueRight; x++)
                    {
                        drawing.SetPixel(x, valueDown, SelectLineColor);
                        drawing.SetPixel(x, valueDown - 1, SelectLineColor);
                    }
                }

            }

            // The finally block releases the GDI handle even when conversion throws; in that case
            // source keeps its old value while bitmap already holds the new raster.
            bitmap = drawing;
            var hBitmap = drawing.GetHbitmap();
            try
            {
                source = Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap,
                IntPtr.Zero,
                new Int32Rect(0, 0, drawing.Width, drawing.Height),
                BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        /// <summary>
        /// The raster is disposed and both caches cleared; Bitmap then returns null until the next
        /// draw, and the next Source read draws again at the default size.
        /// </summary>
        public void Reset()
        {
            bitmap?.Dispose();
            bitmap = null;
            source = null;
        }
    }
}
