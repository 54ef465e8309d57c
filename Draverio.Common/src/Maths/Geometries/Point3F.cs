using System;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の空間上の点です。
  /// </summary>
  [Serializable]
  public struct Point3F
  {
    public Point3F(float x, float y, float z)
    {
      X = x;
      Y = y;
      Z = z;
    }

    public float X { get; set; }

    public float Y { get; set; }

    public float Z { get; set; }

    /// <summary>
    /// The difference of two points is a vector.
    /// </summary>
    public static Vector3F operator -(Point3F p0, Point3F p1) => new Vector3F(p0.X - p1.X, p0.Y - p1.Y, p0.Z - p1.Z);

    public static Point3F operator +(Point3F p, Vector3F v) => new Point3F(p.X + v.X, p.Y + v.Y, p.Z + v.Z);

    public static Point3F operator -(Point3F p, Vector3F v) => new Point3F(p.X - v.X, p.Y - v.Y, p.Z - v.Z);

    /// <summary>
    /// Explicit, because it turns a position into a displacement from the origin.
    /// </summary>
    public static explicit operator Vector3F(Point3F p) => new Vector3F(p.X, p.Y, p.Z);
  }
}
