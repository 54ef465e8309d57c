/*
 * Prepares one replace job for ImagePatternAlgorithm.Replace: the template bitmap to look for and
 * the bitmap to paint over each hit, both as Bgra32 byte arrays, plus a list of control points.
 * Replace tests the control points before the full template comparison, so most positions are
 * rejected after a few pixels. The points are the template's fully opaque pixels with the lowest
 * and highest value in each colour channel, plus nine fixed positions on its corners, edge
 * midpoints and centre.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Media.Imaging;

namespace Draverio.Common.Maths
{
    using static Win32Helper;

    public class ImagePatternReplaceTask
    {
        internal BitmapSource src;

        internal BitmapSource dst;

        internal byte[] src_px;

        internal byte[] dst_px;

        internal List<Win32Point> src_cps;

        public ImagePatternReplaceTask(BitmapSource _src, BitmapSource _dst)
        {
            src = _src;
            dst = _dst;
            // Buffers are sized for Bgra32. The copy's return value is ignored, so for a format
            // CopyPixelBgra32 does not handle, the buffer stays all zeros.
            src_px = new byte[src.PixelWidth * src.PixelHeight * 4];
            dst_px = new byte[dst.PixelWidth * dst.PixelHeight * 4];
            src_cps = new List<Win32Point>();
            ImagePatternAlgorithm.CopyPixelBgra32(src, src_px);
            ImagePatternAlgorithm.CopyPixelBgra32(dst, dst_px);

            int minRGBB = int.MaxValue;
            int minRGBG = int.MaxValue;
            int minRGBR = int.MaxValue;
            int maxRGBR = int.MinValue;
            int maxRGBG = int.MinValue;
            int maxRGBB = int.MinValue;
            Win32Point minRGBBp = new Win32Point();
            Win32Point minRGBGp = new Win32Point();
            Win32Point minRGBRp = new Win32Point();
            Win32Point maxRGBRp = new Win32Point();
            Win32Point maxRGBGp = new Win32Point();
            Win32Point maxRGBBp = new Win32Point();
            // Example: with width 5, i 28 is pixel 7, so x is 2 and y is 1.
            for (int i = 0; i + 3 < src_px.Length; i += 4)
            {
                int x = (i >> 2) % src.PixelWidth;
                int y = (i >> 2) / src.PixelWidth;
                Win32Point p = new Win32Point()
                {
                    X = x,
                    Y = y,
                };
                byte B = src_px[i + 0];
                byte G = src_px[i + 1];
                byte R = src_px[i + 2];
                byte a = src_px[i + 3];
                // Only fully opaque pixels count. The strict comparisons keep the first pixel in
                // row order when values tie.
                if (a >= 255)
                {
                    if (R < minRGBB)
                    {
                        minRGBB = R;
                        minRGBBp = p;
                    }
                    if (R > maxRGBB)
                    {
                        maxRGBB = R;
                        maxRGBBp = p;
                    }
                    if (G < minRGBG)
                    {
                        minRGBG = G;
                        minRGBGp = p;
                    }
                    if (G > maxRGBG)
                    {
                        maxRGBG = G;
                        maxRGBGp = p;
                    }
                    if (B < minRGBR)
                    {
                        minRGBR = B;
                        minRGBRp = p;
                    }
                    if (B > maxRGBR)
                    {
                        maxRGBR = B;
                        maxRGBRp = p;
                    }
                }
            }

            // One opaque pixel sets all six trackers at once. These checks therefore add six
            // points, possibly repeats of one pixel, or none for a template with no opaque pixel.
            if (minRGBB != int.MaxValue)
            {
                src_cps.Add(minRGBBp);
            }
            if (minRGBG != int.MaxValue)
            {
                src_cps.Add(minRGBGp);
            }
            if (minRGBR != int.MaxValue)
            {
                src_cps.Add(minRGBRp);
            }
            if (maxRGBR != int.MinValue)
            {
                src_cps.Add(maxRGBBp);
            }
            if (maxRGBG != int.MinValue)
            {
                src_cps.Add(maxRGBGp);
            }
            if (maxRGBB != int.MinValue)
            {
                src_cps.Add(maxRGBRp);
            }
            // For a 5x3 template these are (0,0), (4,0), (0,2), (4,2), (0,1), (4,1), (2,0), (2,2)
            // and (2,1).
            src_cps.Add(new Win32Point() { X = 0, Y = 0 });
            src_cps.Add(new Win32Point() { X = src.PixelWidth - 1, Y = 0 });
            src_cps.Add(new Win32Point() { X = 0, Y = src.PixelHeight - 1 });
            src_cps.Add(new Win32Point() { X = src.PixelWidth - 1, Y = src.PixelHeight - 1 });
            src_cps.Add(new Win32Point() { X = 0, Y = src.PixelHeight / 2 });
            src_cps.Add(new Win32Point() { X = src.PixelWidth - 1, Y = src.PixelHeight / 2 });
            src_cps.Add(new Win32Point() { X = src.PixelWidth / 2, Y = 0 });
            src_cps.Add(new Win32Point() { X = src.PixelWidth / 2, Y = src.PixelHeight - 1 });
            src_cps.Add(new Win32Point() { X = src.PixelWidth / 2, Y = src.PixelHeight / 2 });
        }
    }
}
