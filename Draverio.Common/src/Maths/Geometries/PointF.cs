using System;
using System.Xml.Linq;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の平面上の点です。
  /// </summary>
  [Serializable]
  public struct PointF
  {
    public PointF(float x, float y)
    {
      X = x;
      Y = y;
    }

    public float X { get; set; }

    public float Y { get; set; }

    /// <summary>
    /// The difference of two points is a vector, not a point.
    /// </summary>
    public static VectorF operator -(PointF p0, PointF p1) => new VectorF(p0.X - p1.X, p0.Y - p1.Y);

    public static PointF operator +(PointF p, VectorF v) => new PointF(p.X + v.X, p.Y + v.Y);

    public static PointF operator -(PointF p, VectorF v) => new PointF(p.X - v.X, p.Y - v.Y);

    /// <summary>
    /// 行列で変換した点です。平行移動も含みます。
    /// </summary>
    public static PointF operator *(PointF p, MatrixF m) => m.Transform(p);

    public static explicit operator VectorF(PointF p) => new VectorF(p.X, p.Y);

    /// <summary>
    /// Implicit, because float to double loses nothing.
    /// </summary>
    public static implicit operator System.Windows.Point(PointF p) => new System.Windows.Point(p.X, p.Y);

    /// <summary>
    /// Explicit, because double is narrowed to float.
    /// </summary>
    public static explicit operator PointF(System.Windows.Point p) => new PointF((float)p.X, (float)p.Y);

    public static bool operator ==(PointF p0, PointF p1) => p0.X == p1.X && p0.Y == p1.Y;

    public static bool operator !=(PointF p0, PointF p1) => !(p0 == p1);

    /// <summary>
    /// Formatted with the current culture.
    /// </summary>
    public override string ToString() => X + "," + Y;

    /// <summary>
    /// 点を属性 X, Y を持つ指定名の要素にします。
    /// </summary>
    public static XElement GetData(PointF p, string name)
    {
      XElement xe = new XElement(name);
      xe.SetF("X", p.X);
      xe.SetF("Y", p.Y);
      return xe;
    }

    /// <summary>
    /// GetData の要素から点を読みます。無い属性は 0 です。
    /// </summary>
    public static PointF LoadData(XElement xe) => new PointF(xe.GetF("X"), xe.GetF("Y"));
  }
}
