/*
 * Renders the paths of an MQuickTendencyBox's Core into a 600×600 Bgra32 WriteableBitmap that is
 * created the first time the image becomes visible. Each bitmap column stands for a slice of the
 * logical x-range. Every path contributes a vertical span from its minimum to its maximum y in
 * that slice, with partly covered end pixels faded by alpha. The written spans are remembered so
 * the next redraw clears just those pixels. UpdateBitmap redraws only when size, viewport or a
 * path changed, and UpdateTransform maps the drawn viewport onto the current one so pans and zooms
 * show before the next redraw.
 */
using Draverio.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace Draverio.Common.UI
{
    class MQuickTendencyPathImage : Image
    {
        MQuickTendencyBox parent;
        WriteableBitmap bitmap;
        /// <summary>
        /// Logical area and pixel size that the bitmap content was last drawn for; UpdateTransform
        /// compares the box's current viewport with these.
        /// </summary>
        Rect logicalviewport;
        Rect actualviewport;
        double scale = 1;

        /// <summary>
        /// One column range written during a redraw: column X and rows Y0 through Y1 inclusive,
        /// including the faded end pixels.
        /// </summary>
        struct Drawed
        {
            public int X;
            public int Y0, Y1;
        }

        List<Drawed> draweds;
        TransformGroup transgroup;

        public MQuickTendencyPathImage(MQuickTendencyBox _parent)
        {
            parent = _parent;
            logicalviewport = new Rect(0, 0, 100, 100);
            draweds = new List<Drawed>();
            // Two identity placeholders reserve fixed slots: index 0 holds the Scale transform and
            // index 1 the viewport matrix, and both are replaced in place.
            transgroup = new TransformGroup();
            transgroup.Children.Add(Transform.Identity);
            transgroup.Children.Add(Transform.Identity);
            RenderTransform = transgroup;
            Stretch = Stretch.None;
        }

        public double Scale
        {
            get { return scale; }
            set
            {
                if (scale == value) return;
                scale = value;
                var transform = new ScaleTransform(scale, scale);
                transgroup.Children[0] = transform;
            }
        }

        void ClearPixel(Drawed drawed)
        {
            if (bitmap == null) return;
            for (int y = drawed.Y0; y <= drawed.Y1; y++) ClearPixel(drawed.X, y);
        }
        unsafe void ClearPixel(int ix, int iy)
        {
            if (bitmap == null) return;
            // Bgra32 stores four bytes per pixel in B, G, R, A order, with rows BackBufferStride
            // bytes apart. No bounds are checked, and back-buffer writes need the bitmap lock,
            // which UpdateBitmapForce holds.
            int size = iy * bitmap.BackBufferStride + ix * 4;
            byte* pdata = (byte*)bitmap.BackBuffer;
            byte* pb = pdata + size + 0;
            byte* pg = pdata + size + 1;
            byte* pr = pdata + size + 2;
            byte* pa = pdata + size + 3;
            *pa = *pr = *pg = *pb = 0;

            bitmap.AddDirtyRect(new Int32Rect(ix, iy, 1, 1));
        }
        unsafe void SetPixel(int ix, int iy, byte a, Color c)
        {
            if (bitmap == null) return;
            int size = iy * bitmap.BackBufferStride + ix * 4;
            byte* pdata = (byte*)bitmap.BackBuffer;
            // The coverage byte scales the colour's own alpha: an opaque colour at coverage 128 is
            // written with alpha 128.
            pdata[size + 3] = (byte)(c.A * a / 255);    // A
            pdata[size + 2] = c.R;  // R
            pdata[size + 1] = c.G;  // G
            pdata[size + 0] = c.B;  // B

            bitmap.AddDirtyRect(new Int32Rect(ix, iy, 1, 1));
        }

        public void UpdateBitmap()
        {
            if (bitmap == null) return;
            if (parent == null) return;
            if (parent.IsFreezed) return; // 不进行渲染

            var core = parent.Core;
            if (core == null) return;
            // IsModified
            bool modified = false;
            double width = parent.ActualWidth - parent.Padding.Left - parent.Padding.Right;
            double height = parent.ActualHeight - parent.Padding.Top - parent.Padding.Bottom;
            if (width < 0 || height < 0) return;
            modified |= bitmap == null;
            modified |= bitmap != null && actualviewport.Width != width;
            modified |= bitmap != null && actualviewport.Height != height;

            // A viewport change or any path flagged IsModified also forces a redraw; otherwise the
            // current bitmap and transform stand.
            modified |= logicalviewport != parent.LogicalViewport;
            foreach (var path in core.Paths) modified |= path.IsModified;
            if (!modified) return;

            UpdateBitmapForce(); // updatedata
        }
        public void UpdateBitmapForce()
        {
            if (bitmap == null) return;
            if (parent == null) return;
            if (parent.IsFreezed) return; // 不进行渲染

            var core = parent.Core;
            if (core == null) return;
            // bitmap size
            double width = parent.ActualWidth - parent.Padding.Left - parent.Padding.Right;
            double height = parent.ActualHeight - parent.Padding.Top - parent.Padding.Bottom;
            if (width < 0 || height < 0) return;
            // The viewport and size are stored before drawing so the next UpdateBitmap and
            // UpdateTransform measure against this pass.
            logicalviewport = parent.LogicalViewport;
            actualviewport = new Rect(0, 0, width, height);
            // Dividing by Scale gives bitmap pixels, and the clamp keeps indices inside the
            // bitmap: a 900×450 area at Scale 1.5 gives 600×300, clamped to 599 and 300, so 600
            // columns and 301 rows are drawn.
            width /= Scale;
            height /= Scale;

            width = Math.Min(width, bitmap.PixelWidth - 1);
            height = Math.Min(height, bitmap.PixelHeight - 1);
            int count_width = (int)width + 1;
            int count_height = (int)height + 1;

            // Flags are cleared before drawing, so a path marked modified after this point
            // triggers the next redraw.
            foreach (var path in core.Paths) path.IsModified = false;

            // Only the spans recorded last time are erased, not the whole bitmap; the lock covers
            // every back-buffer write until the finally block.
            bitmap.Lock();
            try
            {
                // 清除上一次的
                foreach (var item in draweds) ClearPixel(item);
                draweds.Clear();

                // 在每个像素间显示一个点
                for (int i = 0; i < count_width; i++)
                {
                    // Column i covers an equal slice of the logical width: with X 0, Width 100 and
                    // 600 columns, column 0 spans 0 to about 0.167.
                    double x0 = logicalviewport.X + logicalviewport.Width * i / count_width;
                    double x1 = logicalviewport.X + logicalviewport.Width * (i + 1) / count_width;

                    double ymin = 0, ymax = 0;
                    foreach (var path in core.Paths)
                    {
                        // A path with no data in the slice, or whose range lies wholly above or
                        // below the viewport, draws nothing in this column.
                        if (path.GetMinAndMax(x0, x1, out ymin, out ymax) == false) continue;
                        if (ymin > logicalviewport.Bottom) continue;
                        if (ymax < logicalviewport.Top) continue;

                        // 转换到像素坐标
                        ymin -= logicalviewport.Y;
                        // Logical y maps to a pixel row counted from the top: with Y 0, Height 100
                        // and height 300, y = 75 becomes row 75 and y = 20 becomes row 240.
                        ymin /= logicalviewport.Height;
                        ymin = 1 - ymin;
                        ymin *= height;
                        ymax -= logicalviewport.Y;
                        ymax /= logicalviewport.Height;
                        ymax = 1 - ymax;
                        ymax *= height;

                        // Flipping the axis reverses the order, so the values are swapped to keep
                        // ymin as the upper, smaller row.
                        double temp = ymin;
                        ymin = ymax;
                        ymax = temp;

                        // Rows iymin0 through iymax0 get full alpha, while the rows just above and
                        // below get alpha from the fractional parts. For ymin 75.25 and ymax
                        // 240.5, rows 76 to 240 are solid, row 75 gets 0.75 × 255 = 191 and row
                        // 241 gets 0.5 × 255 = 127.
                        int iymin0 = (int)ymin + 1;
                        int iymax0 = (int)ymax;
                        byte c0 = (byte)((iymin0 - ymin) * 255);
                        byte c1 = (byte)((ymax - iymax0) * 255);
                        // Clamping keeps the solid run inside the drawn rows; a span running off
                        // the top or bottom is cut at the edge.
                        iymin0 = Math.Max(iymin0, 0);
                        iymax0 = Math.Min(iymax0, count_height - 1);

                        Color c = System.Windows.Media.Colors.Black;
                        // Only a SolidColorBrush supplies a colour; any other foreground is drawn
                        // black.
                        if (path.Foreground is SolidColorBrush) c = ((SolidColorBrush)path.Foreground).Color;

                        // The record reaches one row past each solid end so the faded pixels are
                        // cleared next time. Each path adds its own record, so one column can have
                        // several, and later paths overwrite earlier pixels rather than blending.
                        draweds.Add(new Drawed()
                        {
                            X = i,
                            Y0 = Math.Max(0, iymin0 - 1),
                            Y1 = Math.Min(count_height - 1, iymax0 + 1)
                        });
                        if (iymin0 - 1 >= 0 && c0 > 0)
                        {
                            SetPixel(i, iymin0 - 1, c0, c);
                        }
                        if (iymax0 + 1 < count_height && c1 > 0)
                        {
                            SetPixel(i, iymax0 + 1, c1, c);
                        }
                        for (int y = iymin0; y <= iymax0; y++)
                        {
                            SetPixel(i, y, 255, c);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Unlock runs even when drawing throws, so the bitmap is not left locked.
                bitmap.Unlock();
            }
            // The stored viewport now equals the box's, so the matrix built here comes out as the
            // identity.
            UpdateTransform();
        }
        public void UpdateTransform()
        {
            if (bitmap == null) return;
            if (parent == null) return;
            var viewport = parent.LogicalViewport;
            // These ratios convert logical units of the drawn content into pixels. The current
            // viewport is then expressed in those pixels, relative to the drawn one.
            double scale_x = actualviewport.Width / logicalviewport.Width;
            double scale_y = actualviewport.Height / logicalviewport.Height;

            viewport.X -= logicalviewport.X;
            viewport.Y = logicalviewport.Bottom - viewport.Bottom;
            viewport.X *= scale_x;
            viewport.Y *= scale_y;
            viewport.Width *= scale_x;
            viewport.Height *= scale_y;

            // 计算变形矩阵 matrix
            double scale_xp = actualviewport.Width / viewport.Width;
            // The matrix stretches that rectangle back to full size: drawn X 0..100 over 400
            // pixels and a current viewport at X 25, Width 50 give a 200-pixel rectangle at 100,
            // so scale 2 and offset −200 show the middle half zoomed twofold.
            double scale_yp = actualviewport.Height / viewport.Height;
            double offset_x = -viewport.X * scale_xp;
            // Pixel rows grow downward while logical Y grows upward, which is why viewport.Y is
            // measured down from the top edge of the drawn viewport.
            double offset_y = -viewport.Y * scale_yp;
            var transform = new MatrixTransform(scale_xp, 0, 0, scale_yp, offset_x, offset_y);
            transgroup.Children[1] = transform;
            // Clipping to the rectangle hides drawn content that lies outside the current
            // viewport.
            Clip = new RectangleGeometry(viewport);
        }
        public void UpdateScale()
        {
            if (bitmap == null) return;
            if (parent == null) return;
            // bitmap size
            double width = parent.ActualWidth - parent.Padding.Left - parent.Padding.Right;
            double height = parent.ActualHeight - parent.Padding.Top - parent.Padding.Bottom;
            if (width < 0 || height < 0) return;

            // Scale never drops below 1, so the bitmap is only enlarged: a 900×450 area over
            // 600×600 gives max(1, 1.5, 0.75) = 1.5.
            double width_scale = width / bitmap.PixelWidth;
            double height_scale = height / bitmap.PixelHeight;

            double scale = 1;
            scale = Math.Max(scale, width_scale);
            scale = Math.Max(scale, height_scale);
            Scale = scale;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    // The bitmap is made once, on first visibility, at 96 DPI so one pixel equals
                    // one device-independent unit. It is kept after the image is hidden.
                    if (bitmap == null)
                    {
                        bitmap = new WriteableBitmap(600, 600, 96, 96, PixelFormats.Bgra32, null);
                        Source = bitmap;
                        UpdateBitmap();
                        UpdateTransform();
                    }
                }
            }
        }
    }
}
