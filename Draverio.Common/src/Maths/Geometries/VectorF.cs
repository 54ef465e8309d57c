using System;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の平面上のベクトルです。
  /// </summary>
  [Serializable]
  public struct VectorF
  {
    public VectorF(float x, float y)
    {
      X = x;
      Y = y;
    }

    public float X { get; set; }

    public float Y { get; set; }

    public float Length => (float)Math.Sqrt(LengthSquared);

    public float LengthSquared => X * X + Y * Y;

    /// <summary>
    /// 長さを 1 にします。長さ 0 のベクトルは NaN になります。
    /// </summary>
    public void Normalize()
    {
      // VectorF is a struct, so this rewrites the value it is called on; calling Normalize on a
      // copy, such as one returned by a property getter, leaves the original unchanged.
      this /= Length;
    }

    public static VectorF operator -(VectorF v) => new VectorF(-v.X, -v.Y);

    public static VectorF operator +(VectorF v0, VectorF v1) => new VectorF(v0.X + v1.X, v0.Y + v1.Y);

    public static VectorF operator -(VectorF v0, VectorF v1) => new VectorF(v0.X - v1.X, v0.Y - v1.Y);

    public static VectorF operator *(VectorF v, float f) => new VectorF(v.X * f, v.Y * f);

    public static VectorF operator *(float f, VectorF v) => v * f;

    public static VectorF operator /(VectorF v, float f) => new VectorF(v.X / f, v.Y / f);

    /// <summary>
    /// 行列で変換したベクトルです。平行移動は含みません。
    /// </summary>
    public static VectorF operator *(VectorF v, MatrixF m) => new VectorF(v.X * m.M11 + v.Y * m.M21, v.X * m.M12 + v.Y * m.M22);

    /// <summary>
    /// The float components widen to double, so no precision is lost.
    /// </summary>
    public static explicit operator System.Windows.Vector(VectorF v) => new System.Windows.Vector(v.X, v.Y);

  }
}
