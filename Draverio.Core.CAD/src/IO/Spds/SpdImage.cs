/*
 * Serializable record of an image shape: raw pixel bytes with width and height, the boldline,
 * tolerance, confuse and connect settings, a fill flag and a boundary rectangle. SpdWriter copies
 * all of these unchanged from a CADImage, and SpdReader passes the record to
 * CADImage.CreateFromSpd.
 */
using System;
using Draverio.Common.Maths;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Core.CAD.IO.Spds
{
    //图片

    [Serializable]
    public struct SpdImage : ISpdShapeInfo
    {
        /// <summary>
        /// SpdWriter stores four bytes per pixel in rows of width * 4 bytes, so a 100 × 50 image
        /// takes 20,000 bytes; an image with no bitmap has an empty array and zero width and
        /// height.
        /// </summary>
        private byte[] bmp_pixels;
        private int bmp_width;
        private int bmp_height;

        private int boldline;

        private int tolerance_color;
        private int tolerance_noise;
        private float confuse_range;
        private float confuse_power;
        private int intelegent_connect;
        private bool filled;

        private RectF boundary;

        /// <summary>
        /// The array is kept by reference, not copied, so changing it afterwards changes the
        /// record.
        /// </summary>
        public SpdImage(byte[] _bmp_pixels, int _bmp_width, int _bmp_height, int _boldline, int _tolerance_color, int _tolerance_noise, float _confuse_range, float _confuse_power, int _intelegent_connect, bool _filled, RectF _boundary)
        {
            bmp_pixels = _bmp_pixels;
            bmp_width = _bmp_width;
            bmp_height = _bmp_height;

            boldline = _boldline;

            tolerance_color = _tolerance_color;
            tolerance_noise = _tolerance_noise;
            confuse_range = _confuse_range;
            confuse_power = _confuse_power;
            intelegent_connect = _intelegent_connect;

            filled = _filled;

            boundary = _boundary;
        }

        public SpdShapeType Type
        {
            get
            {
                return SpdShapeType.Image;
            }
        }

        public byte[] Bmp_Pixels {  get { return bmp_pixels; } }
        public int Bmp_Width { get { return bmp_width; } }
        public int Bmp_Height { get { return bmp_height; } }

        public int Boldline { get { return boldline; } }

        public int Tolerance_Color { get { return tolerance_color; } }
        public int Tolerance_Noise { get { return tolerance_noise; } }

        public float Confuse_Range { get { return confuse_range; } }
        public float Confuse_Power { get { return confuse_power; } }
        public int Intelegent_Connect { get { return intelegent_connect; } }

        public bool Filled { get { return filled; } }

        public RectF Boundary { get { return boundary; } }
       
    }
}
