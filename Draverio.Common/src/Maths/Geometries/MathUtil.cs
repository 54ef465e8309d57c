using System;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// Small numeric helpers of the geometry code.
  /// </summary>
  public static class MathUtil
  {
    /// <summary>
    /// Values nearer zero than this count as zero.
    /// </summary>
    public const double Epsilon = 1e-6;

    public static bool IsZero(double value) => Math.Abs(value) < Epsilon;

    public static double DegreesToRadians(double degrees) => degrees * Math.PI / 180;

    public static double RadiansToDegrees(double radians) => radians * 180 / Math.PI;

    /// <summary>
    /// The same angle in degrees brought into [0, 360): -90 gives 270, 450 gives 90.
    /// </summary>
    public static double MakeIn0to360(double degrees)
    {
      double a = degrees % 360;
      return a < 0 ? a + 360 : a;
    }

    /// <summary>
    /// Whether the ray from start along raycast meets the box (the slab test): on each axis the
    /// ray's entry and exit parameters are clipped, and the ray hits when an interval at t >= 0
    /// is left over.
    /// </summary>
    public static bool RaycastHit(Point3F start, Vector3F raycast, Rect3F box)
    {
      double tmin = 0, tmax = double.PositiveInfinity;
      if (!Slab(start.X, raycast.X, box.X, box.X + box.SizeX, ref tmin, ref tmax)) return false;
      if (!Slab(start.Y, raycast.Y, box.Y, box.Y + box.SizeY, ref tmin, ref tmax)) return false;
      return Slab(start.Z, raycast.Z, box.Z, box.Z + box.SizeZ, ref tmin, ref tmax);
    }

    private static bool Slab(double s, double d, double min, double max, ref double tmin, ref double tmax)
    {
      if (d == 0) return s >= min && s <= max;
      double t0 = (min - s) / d, t1 = (max - s) / d;
      if (t0 > t1) (t0, t1) = (t1, t0);
      tmin = Math.Max(tmin, t0);
      tmax = Math.Min(tmax, t1);
      return tmin <= tmax;
    }
  }
}
