/*
 * Picks the colour channel with the widest brightness range in a region of 4-byte pixels and packs
 * that channel into a mask with one bit per pixel. The constructor scans the first three bytes of
 * each pixel and stores the chosen channel and its minimum and maximum. Encode thresholds that
 * channel at the middle of the stored range, so the mask depends on the range found by the
 * constructor.
 */
using System;
using System.Linq;

namespace Draverio.Core.CAD.Fonts
{
    public class FontBitmapEncoder : IDisposable
    {
        private byte[] pixels;
        private int start;
        private int stride;
        private int width;
        private int height;
        private int channel;
        private int chgraymin;
        private int chgraymax;

        public FontBitmapEncoder(byte[] _pixels, int _start, int _stride, int _width, int _height)
        {
            pixels = _pixels;
            start = _start;
            stride = _stride;
            width = _width;
            height = _height;

            channel = -1;
            chgraymax = 0;
            chgraymin = 255;

            // Only bytes 0 to 2 of each 4-byte pixel are compared. Because the comparison is
            // strict, two channels with equal ranges keep the lower channel index.
            for (int ch = 0; ch < 3; ch++)
            {
                int ngray = 255;
                int xgray = 0;
                for (int i = 0; i < height; i++)
                {
                    for (int j = 0; j < width; j++)
                    {
                        byte pixel = pixels[start + i * stride + j * 4 + ch];
                        ngray = Math.Min(ngray, pixel);
                        xgray = Math.Max(xgray, pixel);
                    }
                }
                
                if (xgray - ngray > chgraymax - chgraymin)
                {
                    channel = ch;
                    chgraymin = ngray;
                    chgraymax = xgray;
                }
            }
        }

        public void Dispose()
        {
            pixels = null;
        }

        public byte[] Pixels { get { return pixels; } }
        public int Start { get { return start; } }
        public int Stride { get { return stride; } }
        public int Width { get { return width; } }
        public int Height { get { return height; } }
        public int Channel { get { return channel; } }
        public int ChGrayMin { get { return chgraymin; } }
        public int ChGrayMax { get { return chgraymax; } }

        /// <summary>
        /// 编码
        /// </summary>
        /// <param name="graydown">是否以低灰度像素为前景</param>
        /// <returns>编码后的位数组</returns>
        public int[] Encode(bool graydown)
        {
            // The mask holds one bit per pixel, 32 to an int, rounded up. A 10 by 5 region has 50
            // pixels and needs ((49 >> 5) + 1) = 2 ints. Pixel index 37 lands in int 1 at bit 5,
            // and bit 31 is the sign bit of an int.
            int[] values = new int[((width * height - 1) >> 5) + 1];
            Array.Clear(values, 0, values.Length);

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int pos = y * width + x;
                    int ivalues = pos >> 5;
                    int ishift = pos & 31;
                    byte pixel = pixels[start + y * stride + x * 4 + channel];
                    // The cut is the midpoint of the range, in integer arithmetic. With min 0 and
                    // max 255 the half range is 127, so graydown marks pixels below 127 and the
                    // other mode marks pixels above 128. Values 127 and 128 stay clear in both
                    // modes.
                    if (graydown && pixel < chgraymin + (chgraymax - chgraymin) / 2)
                        values[ivalues] |= 1 << ishift;
                    else if (!graydown && pixel > chgraymax - (chgraymax - chgraymin) / 2)
                        values[ivalues] |= 1 << ishift;
                }
            }
            return values;
        }
    }
}
