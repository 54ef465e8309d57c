/*
 * Renders a one-pixel-tall strip that marks, column by column, where the waveform data reaches
 * zero or below across the logical range, then shows it scaled to the current viewport.
 * UpdateBitmapForce samples Core into a fixed 2000-by-1 BGRA bitmap and records the logical and
 * pixel ranges it used. UpdateTransform maps later viewport changes onto that bitmap with a render
 * transform and clip, without redrawing. UpdateBitmap redraws only when the width, the viewport or
 * the data's modified flag differs from what was last drawn.
 */
using Draverio.UDVs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Draverio.Common.UI
{
    internal class MQuickBoolWaveImageTop : Image
    {
        public MQuickBoolWaveImageTop()
        {
            parent = null;
            // The bitmap is allocated once at its largest size; narrower plots use only its left
            // part.
            bitmap = new WriteableBitmap(
                2000, 1,
                96d, 96d,
                PixelFormats.Bgra32, null);
            logicalviewport = new Rect(0d, 0d, 100d, 100d);
            // One row of 2000 pixels at 4 bytes each, so the buffer and its stride are both 8000
            // bytes.
            buffer = new byte[8000];
            stride = 8000;
            Source = bitmap;
            Stretch = Stretch.None;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private MQuickBoolWaveBox parent;
        private WriteableBitmap bitmap;
        private Rect logicalviewport;
        private Rect actualviewport;
        private byte[] buffer;
        private int stride;

        private void ClearPixels()
        {
            Array.Clear(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Writes one pixel in BGRA byte order. Alpha is the colour's own alpha scaled by a, so an
        /// a of 255 keeps it unchanged and 128 roughly halves it.
        /// </summary>
        private void SetPixel(int ix, int iy, byte a, Color c)
        {
            var p = iy * stride + ix * 4;
            buffer[p + 3] = (byte)(c.A * a / 255);
            buffer[p + 2] = c.R;
            buffer[p + 1] = c.G;
            buffer[p + 0] = c.B;
        }

        public void UpdateBitmap()
        {
            if (parent == null) { return; }
            if (parent.IsFreezed == true) { return; }
            var tendency = parent.Core;
            if (tendency == null) { return; }
            var modified = false;
            var w = parent.ActualWidth - parent.Padding.Left - parent.Padding.Right;
            var h = 1d;
            if (w < 0d || h < 0d) { return; }
            modified |= bitmap == null;
            // The stored width is capped at 1999, so for plot widths above that this comparison
            // differs on every call and a redraw follows.
            modified |= bitmap != null && actualviewport.Width != w;
            modified |= bitmap != null && actualviewport.Height != h;
            modified |= logicalviewport != parent.LogicalViewport;
            modified |= tendency.IsModified == true;
            if (modified == false) { return; }
            UpdateBitmapForce();
        }

        public void UpdateBitmapForce()
        {
            if (parent == null) { return; }
            if (parent.IsFreezed == true) { return; }
            var tendency = parent.Core;
            if (tendency == null) { return; }
            var w = parent.ActualWidth - parent.Padding.Left - parent.Padding.Right;
            var h = 1d;
            if (w <= 0d || h <= 0d) { return; }
            logicalviewport = parent.LogicalViewport;
            actualviewport = new Rect(0d, 0d, w, h);
            // Caps the drawn width so the column count stays within the 2000-pixel bitmap. A plot
            // width of 500.6 gives 501 columns; a width of 5000 gives 2000.
            actualviewport.Width = Math.Min(actualviewport.Width, 2000d - 1d);
            actualviewport.Height = Math.Min(actualviewport.Height, 1000d - 1d);
            var width = (int)actualviewport.Width + 1;
            var height = 1;
            ClearPixels();
            var color = System.Windows.Media.Colors.Black;
            // Only a solid foreground brush supplies the mark colour; any other brush, or none,
            // leaves it black.
            if (tendency.Foreground is SolidColorBrush brush) { color = brush.Color; }
            for (var ix = 0; ix < width; ix++)
            {
                // Column ix covers an equal share of the logical X range. With X from 0 to 100
                // over 501 columns, column 0 spans 0 to about 0.2.
                var lx0 = logicalviewport.X + logicalviewport.Width * ix / width;
                var lx1 = logicalviewport.X + logicalviewport.Width * (ix + 1) / width;
                var y0 = 0d;
                var y1 = 0d;
                // A column is marked when GetMinAndMax reports data in its range with a minimum at
                // or below 0. Columns without data stay transparent after ClearPixels.
                if (tendency.GetMinAndMax(lx0, lx1, out y0, out y1) == true && y0 <= 0d)
                {
                    SetPixel(ix, 0, 255, color);
                }
            }
            // Only the columns drawn this time are copied. Pixels to their right keep whatever an
            // earlier, wider draw left in the bitmap.
            var bound = new Int32Rect(0, 0, width, height);
            bitmap.Lock();
            bitmap.AddDirtyRect(bound);
            bitmap.WritePixels(bound, buffer, stride, 0, 0);
            bitmap.Unlock();
            // The transform is recomputed because the stored ranges now match the current
            // viewport, which gives a one-to-one mapping.
            UpdateTransform();
        }

        public void UpdateTransform()
        {
            if (parent == null) { return; }
            var viewport = parent.LogicalViewport;
            // Pixels per logical unit at the time of the last draw.
            var sx = actualviewport.Width / logicalviewport.Width;
            var sy = actualviewport.Height / logicalviewport.Height;
            // Example: a draw at X 0 to 100 over 500 pixels gives sx 5. A current viewport of X 20
            // to 70 then becomes pixels 100 to 350, so fx is 2 and tx is -200, stretching that
            // span across all 500 pixels.
            viewport.X -= logicalviewport.X; viewport.Y -= logicalviewport.Y;
            viewport.X *= sx;
            viewport.Width *= sx;
            viewport.Height *= sy;
            // Flips Y because logical values grow upward while pixel rows grow downward.
            viewport.Y = actualviewport.Height - viewport.Y - viewport.Height;
            var fx = actualviewport.Width / viewport.Width;
            var fy = actualviewport.Height / viewport.Height;
            var tx = -viewport.X * fx;
            var ty = 0d;
            var renderTransform = new MatrixTransform(fx, 0d, 0d, fy, tx, ty);
            RenderTransform = renderTransform;
            // The clip is in the image's own coordinates, before the transform, so only the part
            // of the bitmap inside the current viewport shows.
            Clip = new RectangleGeometry(viewport);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            parent = this.FindAncestor<MQuickBoolWaveBox>();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            parent = null;
        }
    }
}
