/*
 * Renders one ladder-grid cell as an image, with the content chosen by the flag set passed to the
 * constructor, and caches that image for WPF. Reading Source calls _GetSource, which picks the
 * cell width from the Pointer or Step flags and calls Drawing only while no cached source exists.
 * Drawing paints with GDI+ into a new Bitmap, then copies its pixels into a WriteableBitmap that
 * becomes the cached source. The static helpers turn the WPF brushes and pens held by
 * GXW3LadItemView into GDI+ objects, and FillRectangle adds row-by-row filling for linear
 * gradients. Reset drops both cached images, so the next Source read redraws with the current
 * IsInsertMode and GXW3LadItemView values.
 */
using Draverio.Common;
using Draverio.View.GXWorks3.Units;
using System;
using System.Windows;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;
using Color = System.Drawing.Color;
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;

namespace Draverio.View.GXWorks3.ImageBooster
{
    /// <summary>
    /// WYSIWYG専用の画像クラス
    /// </summary>
    public class GXW3FrameworkImage
    {
        /// <summary>
        /// Flag set of image features, combined bitwise; every drawing decision in Drawing tests
        /// one or more of its bits.
        /// </summary>
        private Enum_GXW3FrameworkImage e;
        /// <summary>
        /// GDI+ bitmap from the last Drawing call. Each Drawing call replaces it, and Reset
        /// disposes it.
        /// </summary>
        private Bitmap bitmap;

        /// <summary>
        /// Cached WPF copy of the bitmap; while it is null, reading Source triggers a redraw.
        /// </summary>
        private BitmapSource source;

        // <summary>WPFのColorからGDI+のColorを生成する</summary>
        public static Color GetDrawingColor(System.Windows.Media.Color color)
        {
            // Copies alpha and all three colour channels unchanged, so transparency carries over.
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        // <summary>WPFのBrushからGDI+のColorを生成する</summary>
        public static Color GetDrawingColor(System.Windows.Media.Brush brush)
        {
            // Only a SolidColorBrush has a single colour. Any other brush, and null, falls through
            // to an empty Color with all channels zero, which is fully transparent.
            if (brush is SolidColorBrush)
            {
                return GetDrawingColor(((SolidColorBrush)brush).Color);
            }
            return new Color();
        }

        // <summary>WPFのBrushからGDI+のBrushを生成する</summary>
        public static Brush GetDrawingBrush(System.Windows.Media.Brush brush)
        {
            // Returns null for anything that is not a SolidColorBrush, so callers get no brush for
            // gradient or image brushes.
            if (brush is SolidColorBrush)
            {
                return new SolidBrush(GetDrawingColor(((SolidColorBrush)brush).Color));
            }
            return null;
        }

        /// <summary>WPFのPenからGDI+のPenを生成する</summary>
        public static Pen GetDrawingPen(System.Windows.Media.Pen pen)
        {
            // The colour comes from the brush overload, so a pen whose brush is not solid becomes
            // a transparent GDI+ pen of the same thickness.
            Pen result = new Pen(GetDrawingColor(pen.Brush), (float)pen.Thickness);
            // Dash settings are copied on a best-effort basis. WPF dash lengths and GDI+
            // DashPattern entries are both multiples of the pen width, so the values are only
            // narrowed to float. Any exception here is swallowed, and the pen keeps whatever dash
            // settings were applied before it.
            try
            {
                if (pen.DashStyle != null)
                {
                    result.DashOffset = (float)pen.DashStyle.Offset;
                }
                if (pen.DashStyle?.Dashes != null && pen.DashStyle.Dashes.Count > 0)
                {
                    result.DashPattern = pen.DashStyle.Dashes.Cast<double>().Select<double, float>((double d) => { return (float)d; }).ToArray();
                }
            }
            catch (Exception) { }
            return result;
        }

        /// <summary>GXW3FrameworkImageを初期化する</summary>
        public GXW3FrameworkImage(Enum_GXW3FrameworkImage _e)
        {
            e = _e;
            bitmap = null;
            source = null;
        }

        /// <summary>
        /// Static, so one value is shared by all instances. Drawing reads it only when it paints,
        /// so an already cached image keeps the plot colour it was drawn with until Reset.
        /// </summary>
        private static bool _g_isinsertmode;
        /// <summary>挿入モードか</summary>
        public static bool IsInsertMode
        {
            get
            {
                return _g_isinsertmode;
            }
            set
            {
                _g_isinsertmode = value;
            }
        }

        /// <summary>画像の種類</summary>
        public Enum_GXW3FrameworkImage E { get { return e; } }

        /// <summary>生成済みのBitmapを返す</summary>
        public Bitmap Bitmap { get { return bitmap; } }

        /// <summary>画像を返す（未生成なら生成する）</summary>
        public ImageSource Source { get { return this._GetSource(); } }

        /// <summary>状態を初期化する</summary>
        public void Reset()
        {
            // Uses the same monitor as the publish step in Drawing, so clearing and storing the
            // two images cannot interleave.
            lock (this)
            {
                if (bitmap != null) bitmap.Dispose();
                bitmap = null;
                source = null;
            }
        }

        /// <summary>画像の種類に応じたImageSourceを返す</summary>
        protected ImageSource _GetSource()
        {
            // Every cell is UnitHeight tall. Pointer takes priority over Step when both bits are
            // set; otherwise the width is UnitWidth.
            double width = GXW3LadItemView.UnitWidth;
            double height = GXW3LadItemView.UnitHeight;
            if ((e & Enum_GXW3FrameworkImage.Pointer) != 0)
            {
                width = GXW3LadItemView.PointerWidth;
            }
            else if ((e & Enum_GXW3FrameworkImage.Step) != 0)
            {
                width = GXW3LadItemView.StepWidth;
            }
            // The width computed above matters only when no image is cached. A source already
            // stored by a direct Drawing call of another size is returned as is.
            if (this.source == null)
            {
                this.Drawing(new Rect(0, 0, width, height));
            }

            return this.source;
        }

        /// <summary>指定したサイズの画像を作る</summary>
        public void Drawing(Rect rect)
        {
            // The rect sizes are truncated to whole pixels, so a width of 40.9 gives a 40-pixel
            // bitmap. The origin of rect is ignored.
            int width = (int)rect.Width, height = (int)rect.Height;

            // 描画先とするImageオブジェクトを作成する
            Bitmap postbitmap = new Bitmap(width, height);

            // PostImageBitmapオブジェクトから、Graphicsオブジェクトを作成する
            Rectangle rectangle = new Rectangle(0, 0, width, height);
            using (System.Drawing.Graphics g = Graphics.FromImage(postbitmap))
            {
                // The gray "waiting for convert" background is skipped when FillSelected is also
                // set.
                if ((e & Enum_GXW3FrameworkImage.FillGray) != 0 && (e & Enum_GXW3FrameworkImage.FillSelected) == 0)
                    g.FillRectangle(GetDrawingBrush(GXW3LadItemView.Brush_WaitForConvert), rectangle);

                // Contact, Coil, ContinueBegin/End, BoxName/BoxItem, OutputLabel and
                // HorizontalLine are tested in this order, and only the first match is drawn. A
                // contact is a wire at mid-height broken by two vertical bars a third of the
                // height tall. For example, with width 40, height 30 and a rate of 0.5, the bars
                // sit at x 10 and 30 and span y 10 to 20.
                if ((e & Enum_GXW3FrameworkImage.Contact) != 0)
                {
                    double rx1 = 0;
                    double rx2 = width * (0.5 - GXW3LadItemView.ContactRate / 2);
                    double rx3 = width * (0.5 + GXW3LadItemView.ContactRate / 2);
                    double rx4 = width;
                    double ry1 = height / 3d;
                    double ry2 = height / 2d;
                    double ry3 = height / 3d * 2;

                    Pen pen = GetDrawingPen(GXW3LadItemView.Pen_Line);

                    g.DrawLine(pen, new PointF((float)rx1, (float)ry2), new PointF((float)rx2, (float)ry2));
                    g.DrawLine(pen, new PointF((float)rx3, (float)ry2), new PointF((float)rx4, (float)ry2));
                    g.DrawLine(pen, new PointF((float)rx2, (float)ry1), new PointF((float)rx2, (float)ry3));
                    g.DrawLine(pen, new PointF((float)rx3, (float)ry1), new PointF((float)rx3, (float)ry3));
                }
                else if ((e & Enum_GXW3FrameworkImage.Coil) != 0)
                {
                    // Same layout as a contact, but the gap between rx2 and rx3 holds an ellipse
                    // spanning the middle third of the height instead of two bars.
                    double rx1 = 0;
                    double rx2 = width * (0.5 - GXW3LadItemView.CoilRate / 2);
                    double rx3 = width * (0.5 + GXW3LadItemView.CoilRate / 2);
                    double rx4 = width;
                    double ry1 = height / 3d;
                    double ry2 = height / 2d;
                    double ry3 = height / 3d * 2;

                    Pen pen = GetDrawingPen(GXW3LadItemView.Pen_Line);

                    g.DrawLine(pen, new PointF((float)rx1, (float)ry2), new PointF((float)rx2, (float)ry2));
                    g.DrawLine(pen, new PointF((float)rx3, (float)ry2), new PointF((float)rx4, (float)ry2));
                    g.DrawEllipse(pen, new RectangleF((float)rx2, (float)ry1, (float)(rx3 - rx2), (float)(ry3 - ry1)));
                }
                else if ((e & Enum_GXW3FrameworkImage.ContinueBegin) != 0
                      || (e & Enum_GXW3FrameworkImage.ContinueEnd) != 0)
                {
                    // height is an int here, so these divisions truncate before conversion. For
                    // example, height 31 gives ry1 10, ry2 15 and ry3 20.
                    double rx1 = 0;
                    double rx2 = width * GXW3LadItemView.ArrowRate;
                    double rx3 = width * (1 - GXW3LadItemView.ArrowRate);
                    double rx4 = width;
                    double ry1 = height / 3;
                    double ry2 = height / 2;
                    double ry3 = height / 3 * 2;

                    Pen pen = GetDrawingPen(GXW3LadItemView.Pen_Line);

                    g.DrawLine(pen, new PointF((float)rx1, (float)ry2), new PointF((float)rx2, (float)ry2));
                    g.DrawLine(pen, new PointF((float)rx3, (float)ry2), new PointF((float)rx4, (float)ry2));
                    // Because the x offset equals the y offset, these two strokes form a 45-degree
                    // arrowhead at the right edge. With ry1 10 and ry2 15, the head reaches 5
                    // pixels back from x = width.
                    g.DrawLine(pen, new PointF((float)(rx4 - (ry2 - ry1)), (float)ry1), new PointF((float)rx4, (float)ry2));
                    g.DrawLine(pen, new PointF((float)(rx4 - (ry3 - ry2)), (float)ry3), new PointF((float)rx4, (float)ry2));
                }
                else if ((e & Enum_GXW3FrameworkImage.BoxName) != 0
                      || (e & Enum_GXW3FrameworkImage.BoxItem) != 0)
                {
                    Pen pen = GetDrawingPen(GXW3LadItemView.Pen_Line);
                    Brush brush = GetDrawingBrush(GXW3LadItemView.Brush_Background);

                    double x1 = 0d;
                    double x2 = width;
                    double y1 = height / 3d;
                    double y2 = height / 2d;
                    double y3 = height / 3d * 2;
                    // A monitor box extends its lower edge to two pixels above the bottom, instead
                    // of stopping at two thirds of the height.
                    if ((e & Enum_GXW3FrameworkImage.Monitor) != 0)
                        y3 = height - 2;
                    // Name boxes go through FillRectangle, so Brush_BoxName may be a linear
                    // gradient. Item boxes are filled with the solid background brush.
                    if ((e & Enum_GXW3FrameworkImage.BoxName) != 0)
                    {
                        FillRectangle(g, GXW3LadItemView.Brush_BoxName, new RectangleF((float)x1, (float)y1, (float)(x2 - x1), (float)(y3 - y1)));
                    }
                    else
                    {
                        g.FillRectangle(brush, new RectangleF((float)x1, (float)y1, (float)(x2 - x1), (float)(y3 - y1)));
                    }
                    g.DrawLine(pen, new PointF((float)x1, (float)y1), new PointF((float)x2, (float)y1));
                    g.DrawLine(pen, new PointF((float)x1, (float)y3), new PointF((float)x2, (float)y3));

                    if ((e & Enum_GXW3FrameworkImage.StartOfUnit) != 0)
                    {
                        g.DrawLine(pen, new PointF((float)x1, (float)y1), new PointF((float)x1, (float)y3));
                    }
                    if ((e & Enum_GXW3FrameworkImage.EndOfUnit) != 0)
                    {
                        // Drawn two pixels in from the right edge, the same x as the VerticalLine
                        // strokes, so the box end lines up with a branch line in the same column.
                        g.DrawLine(pen, new PointF((float)x2 - 2, (float)y1), new PointF((float)x2 - 2, (float)y3));
                    }
                }
                else if ((e & Enum_GXW3FrameworkImage.OutputLabel) != 0)
                {
                    Pen pen = GetDrawingPen(GXW3LadItemView.Pen_Line);

                    double rx1 = 0;
                    // A bracket shape: the wire enters and leaves at mid-height, and two vertical
                    // bars mark the label area.
                    double rx2 = width * GXW3LadItemView.OutputLabelRate;
                    double rx3 = width * (1 - GXW3LadItemView.OutputLabelRate);
                    double rx4 = width;
                    double ry1 = height / 3d;
                    double ry2 = height / 2d;
                    double ry3 = height / 3d * 2;

                    g.DrawLine(pen, new PointF((float)rx1, (float)ry2), new PointF((float)rx2, (float)ry2));
                    g.DrawLine(pen, new PointF((float)rx3, (float)ry2), new PointF((float)rx4, (float)ry2));

                    g.DrawLine(pen, new PointF((float)rx2, (float)ry1), new PointF((float)rx2, (float)ry3));
                    g.DrawLine(pen, new PointF((float)rx3, (float)ry1), new PointF((float)rx3, (float)ry3));

                    // Short 4-pixel stubs turn inward from the top and bottom of each bar, making
                    // the bars look like "[" and "]".
                    g.DrawLine(pen, new PointF((float)rx2, (float)ry1), new PointF((float)rx2 + 4, (float)ry1));
                    g.DrawLine(pen, new PointF((float)rx2, (float)ry3), new PointF((float)rx2 + 4, (float)ry3));

                    g.DrawLine(pen, new PointF((float)rx3, (float)ry1), new PointF((float)rx3 - 4, (float)ry1));
                    g.DrawLine(pen, new PointF((float)rx3, (float)ry3), new PointF((float)rx3 - 4, (float)ry3));
                }
                else if ((e & Enum_GXW3FrameworkImage.HorizontalLine) != 0)
                {
                    Pen pen = GetDrawingPen(GXW3LadItemView.Pen_Line);

                    double rx1 = 0;
                    double rx2 = width;
                    double ry1 = height / 2d;

                    g.DrawLine(pen, new PointF((float)rx1, (float)ry1), new PointF((float)rx2, (float)ry1));
                }
                // Unlike the shapes above, these flags add to whatever was drawn. VerticalLine
                // runs from mid-height down, VerticalLineUp from the top to mid-height, and
                // setting both gives a full-height line.
                if ((e & Enum_GXW3FrameworkImage.VerticalLine) != 0)
                {
                    Pen pen = GetDrawingPen(GXW3LadItemView.Pen_Line);
                    double rx1 = width;
                    double ry1 = height / 2d;
                    double ry2 = height;
                    g.DrawLine(pen, new PointF((float)rx1 - 2, (float)ry1), new PointF((float)rx1 - 2, (float)ry2));
                }
                if ((e & Enum_GXW3FrameworkImage.VerticalLineUp) != 0)
                {
                    Pen pen = GetDrawingPen(GXW3LadItemView.Pen_Line);
                    double rx1 = width;
                    double ry1 = 0;
                    double ry2 = height / 2d;
                    g.DrawLine(pen, new PointF((float)rx1 - 2, (float)ry1), new PointF((float)rx1 - 2, (float)ry2));
                }

                Pen apen = GetDrawingPen(GXW3LadItemView.Pen_Line),
                    dpen = GetDrawingPen(GXW3LadItemView.Pen_Dash);
                // The right and bottom borders use the last pixel column and row (width - 1,
                // height - 1), so they stay inside the bitmap. For each side, a solid border wins
                // over a dashed one.
                Point p1 = new Point(width - 1, 0), p2 = new Point(0, height - 1), p3 = new Point(width - 1, height - 1);
                /// 右側の枠線
                if ((e & Enum_GXW3FrameworkImage.BorderRight) != 0)
                {
                    g.DrawLine(apen, p1, p3);
                }
                else if ((e & Enum_GXW3FrameworkImage.DashRight) != 0)
                {
                    g.DrawLine(dpen, p1, p3);
                }

                /// 下側の枠線
                if ((e & Enum_GXW3FrameworkImage.BorderBottom) != 0)
                {
                    g.DrawLine(apen, p2, p3);
                }
                else if ((e & Enum_GXW3FrameworkImage.DashBottom) != 0)
                {
                    g.DrawLine(dpen, p2, p3);
                }

                // 回路入力中の表示
                if ((e & Enum_GXW3FrameworkImage.FillPlot) != 0)
                {
                    // The plot frame colour depends on the static insert-mode flag at the moment
                    // of drawing.
                    if (IsInsertMode)
                        g.DrawRectangle(GetDrawingPen(GXW3LadItemView.Pen_InsertPlot), rectangle);
                    else
                        g.DrawRectangle(GetDrawingPen(GXW3LadItemView.Pen_SelectedPlot), rectangle);
                }

                if ((e & Enum_GXW3FrameworkImage.ReselectUnitType) != 0)
                {
                    // A small triangle pointing down, 8 pixels wide and 9 tall, in the bottom-left
                    // corner of the cell.
                    PointF p_1 = new PointF(1, height - 10), p_2 = new PointF(5, height - 1), p_3 = new PointF(9, height - 10);
                    g.FillPolygon(GetDrawingBrush(GXW3LadItemView.Brush_SelectUnitType), new PointF[] { p_1, p_2, p_3 });
                }
                // Drawn last, so the selection fill lies over every other element of the cell.
                if ((e & Enum_GXW3FrameworkImage.FillSelected) != 0)
                {
                    g.FillRectangle(GetDrawingBrush(GXW3LadItemView.Brush_Selected), rectangle);
                }
            }
                    

            // The GDI+ drawing runs outside the lock. Only storing and converting the result is
            // serialized with Reset.
            lock (this)
            {
                try
                {
                    this.bitmap = postbitmap;
                    // Reading as Format32bppPArgb makes GDI+ deliver premultiplied BGRA bytes, the
                    // same layout WPF's Pbgra32 expects, so the rows can be copied without
                    // per-pixel conversion.
                    BitmapData data = this.bitmap.LockBits(
                        new Rectangle(0, 0, postbitmap.Width, postbitmap.Height),
                        ImageLockMode.ReadOnly, global::System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    // At 96 DPI one bitmap pixel equals one WPF device-independent unit, so the
                    // image shows at the cell size given to Drawing.
                    WriteableBitmap w = new WriteableBitmap(
                        data.Width, data.Height,
                        96.0, 96.0, System.Windows.Media.PixelFormats.Pbgra32, null);
                    w.Lock();
                    // The buffer length is stride times height, since Scan0 points at the first
                    // row and Stride is the byte length of each row.
                    w.WritePixels(
                        new System.Windows.Int32Rect(0, 0, data.Width, data.Height),
                        data.Scan0, data.Stride * data.Height, data.Stride);
                    w.Unlock();
                    // The pixel data must stay locked until WritePixels has copied it; unlocking
                    // earlier would leave Scan0 pointing at memory that is no longer pinned.
                    this.bitmap.UnlockBits(data);

                    this.source = w;
                }
                catch (Exception e)
                {
                    // On failure, the message is shown through App.MW.ShowUnder. source is set
                    // only after a successful copy, so an earlier cached image, or null, remains.
                    App.MW.ShowUnder(e.Message);
                }
            }
        }

        /// <summary>指定した領域に、指定したブラシで塗りつぶす</summary>
        public void FillRectangle(Graphics g, System.Windows.Media.Brush bsh, RectangleF rect)
        {
            // GDI+ receives no brush for a WPF gradient, so linear gradients are painted one pixel
            // row at a time. The colour depends only on the row's vertical position within rect;
            // the brush's start and end points are not read.
            if (bsh is LinearGradientBrush)
            {
                // 線形グラデーションブラシなら特別な処理が必要
                LinearGradientBrush lgb = (LinearGradientBrush)bsh;

                // Covers every pixel row the rect touches, including partly covered first and last
                // rows. For example, Y 10 and height 10 give rows 10 through 20.
                int y1 = (int)rect.Top, y2 = (int)rect.Bottom;
                for(int i = y1; i <= y2; i++)
                {
                    // Samples the gradient at the centre of the row as a 0-to-1 fraction of the
                    // rect height. In the example above, row 10 gives 0.05.
                    double pos = (i - rect.Top + 0.5) / rect.Height;

                    // めんどくさいからとりあえず線形補間だけにする
                    GradientStop black = null;
                    GradientStop white = null;
                    // Upper neighbour: the first stop, in collection order, whose offset is at or
                    // above pos.
                    for (int j = 0; j < lgb.GradientStops.Count; j++)
                    {
                        if (pos <= lgb.GradientStops[j].Offset)
                        {
                            white = lgb.GradientStops[j];
                        }
                        if (white != null) break;
                    }
                    // Lower neighbour: the last stop, in collection order, whose offset is at or
                    // below pos.
                    for (int j = lgb.GradientStops.Count - 1; j >= 0; j--)
                    {
                        if (pos >= lgb.GradientStops[j].Offset)
                        {
                            black = lgb.GradientStops[j];
                        }
                        if (black != null) break;
                    }
                    System.Drawing.Color col = new System.Drawing.Color();

                    // With stops on only one side, that stop's colour is used. With no stops at
                    // all, the row gets an empty, fully transparent colour.
                    if (black != null && white == null)
                    {
                        col = GetDrawingColor(black.Color);
                    }
                    else if (black == null && white != null)
                    {
                        col = GetDrawingColor(white.Color);
                    }
                    else if (black != null && white != null)
                    {
                        if (black.Offset == white.Offset)
                        {
                            col = GetDrawingColor(black.Color);
                        }
                        else
                        {
                            // Linear interpolation per channel, truncated to a byte. For example,
                            // a stop at 0 with red 0 and a stop at 1 with red 255 give red 63 at
                            // pos 0.25 (63.75 truncated).
                            byte a = (byte)(black.Color.A * (white.Offset - pos) / (white.Offset - black.Offset)
                                + white.Color.A * (pos - black.Offset) / (white.Offset - black.Offset));
                            byte r = (byte)(black.Color.R * (white.Offset - pos) / (white.Offset - black.Offset)
                                + white.Color.R * (pos - black.Offset) / (white.Offset - black.Offset));
                            byte gr = (byte)(black.Color.G * (white.Offset - pos) / (white.Offset - black.Offset)
                                + white.Color.G * (pos - black.Offset) / (white.Offset - black.Offset));
                            byte b = (byte)(black.Color.B * (white.Offset - pos) / (white.Offset - black.Offset)
                                + white.Color.B * (pos - black.Offset) / (white.Offset - black.Offset));
                            col = System.Drawing.Color.FromArgb(a, r, gr, b);
                        }
                    }

                    // The first strip starts at the exact rect.Y, so a fractional top edge is
                    // still covered up to the next whole pixel.
                    if (i == y1)
                    {
                        // 先頭行なら境界線を含める
                        g.FillRectangle(new SolidBrush(col), new RectangleF(rect.X, rect.Y, rect.Width, i + 1 - rect.Y));
                    }
                    else if (i == y2)
                    {
                        // 最終行もちょっと調整
                        g.FillRectangle(new SolidBrush(col), new RectangleF(rect.X, i, rect.Width, rect.Bottom - i));
                    }
                    else
                    {
                        g.FillRectangle(new SolidBrush(col), new RectangleF(rect.X, i, rect.Width, 1));
                    }
                }

                return;
            }

            // Any non-gradient brush goes through GetDrawingBrush, so only solid brushes yield a
            // GDI+ brush.
            Brush brush = GetDrawingBrush(bsh);
            g.FillRectangle(brush, rect);
            
        }
    }
}
