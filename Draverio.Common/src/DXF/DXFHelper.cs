namespace Draverio.Common.DXF
{
    using System;
    using System.Globalization;
    using System.Windows;

    /// <summary> Angles are in degrees, counted counterclockwise from the +X axis. </summary>
    public static class DXFHelper
    {
        /// <summary> The point at the angle on the circle. </summary>
        public static Point ComputePoint(Point center, double radius, double angle)
        {
            var rad = angle * Math.PI / 180.0;
            return new Point(center.X + radius * Math.Cos(rad), center.Y + radius * Math.Sin(rad));
        }

        /// <summary> The angle of the point seen from the center, from 0 up to 360. </summary>
        public static double ComputeAngle(Point center, double radius, Point p)
        {
            var angle = Math.Atan2(p.Y - center.Y, p.X - center.X) * 180.0 / Math.PI;
            return angle < 0 ? angle + 360.0 : angle;
        }

        /// <summary> A group value as a number; 0 when it is none. </summary>
        public static double ToDouble(string value)
        {
            double result;
            return double.TryParse(value?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
        }
    }
}
