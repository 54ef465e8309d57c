using System;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の空間上のベクトルです。
  /// </summary>
  [Serializable]
  public struct Vector3F
  {
    public Vector3F(float x, float y, float z)
    {
      X = x;
      Y = y;
      Z = z;
    }

    public float X { get; set; }

    public float Y { get; set; }

    public float Z { get; set; }

    /// <summary>
    /// Computed in float, so very large components can overflow to infinity.
    /// </summary>
    public float Length => (float)Math.Sqrt(X * X + Y * Y + Z * Z);

    /// <summary>
    /// 長さを 1 にします。長さ 0 のベクトルは NaN になります。
    /// </summary>
    public void Normalize()
    {
      // Divides by the length, so a zero vector gets NaN components.
      this /= Length;
    }

    /// <summary>
    /// Right-handed: (1,0,0) × (0,1,0) gives (0,0,1).
    /// </summary>
    public static Vector3F CrossProduct(Vector3F v0, Vector3F v1) => new Vector3F(v0.Y * v1.Z - v0.Z * v1.Y, v0.Z * v1.X - v0.X * v1.Z, v0.X * v1.Y - v0.Y * v1.X);

    public static float DotProduct(Vector3F v0, Vector3F v1) => v0.X * v1.X + v0.Y * v1.Y + v0.Z * v1.Z;

    public static Vector3F operator -(Vector3F v) => new Vector3F(-v.X, -v.Y, -v.Z);

    public static Vector3F operator +(Vector3F v0, Vector3F v1) => new Vector3F(v0.X + v1.X, v0.Y + v1.Y, v0.Z + v1.Z);

    public static Vector3F operator -(Vector3F v0, Vector3F v1) => new Vector3F(v0.X - v1.X, v0.Y - v1.Y, v0.Z - v1.Z);

    public static Vector3F operator *(Vector3F v, float f) => new Vector3F(v.X * f, v.Y * f, v.Z * f);

    /// <summary>
    /// Dividing by zero gives infinities or NaN, not an exception.
    /// </summary>
    public static Vector3F operator /(Vector3F v, float f) => new Vector3F(v.X / f, v.Y / f, v.Z / f);

    /// <summary>
    /// 行列で変換したベクトルです。平行移動は含みません。
    /// </summary>
    public static Vector3F operator *(Vector3F v, Matrix3F m) => new Vector3F(
      v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31, v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32, v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33);
  }
}
