using System;
using System.Xml.Linq;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の軸に沿った矩形です。幅、高さが負なら空です (Empty)。
  /// </summary>
  [Serializable]
  public struct RectF
  {
    public RectF(float x, float y, float width, float height)
    {
      X = x;
      Y = y;
      Width = width;
      Height = height;
    }

    /// <summary>
    /// 二点を対角とする矩形です。
    /// </summary>
    public RectF(PointF p0, PointF p1)
      : this(Math.Min(p0.X, p1.X), Math.Min(p0.Y, p1.Y), Math.Abs(p1.X - p0.X), Math.Abs(p1.Y - p0.Y))
    {
    }

    public RectF(PointF location, SizeF size)
      : this(location.X, location.Y, size.Width, size.Height)
    {
    }

    /// <summary>
    /// 空の矩形です。何と合併しても相手になり、何とも交わりません。
    /// </summary>
    public static RectF Empty => new RectF(float.PositiveInfinity, float.PositiveInfinity, float.NegativeInfinity, float.NegativeInfinity);

    public float X { get; set; }

    public float Y { get; set; }

    public float Width { get; set; }

    public float Height { get; set; }

    /// <summary>
    /// Empty is only one of many empty values; any negative width or height counts.
    /// </summary>
    public bool IsEmpty => Width < 0 || Height < 0;

    public float Left => X;

    public float Top => Y;

    /// <summary>
    /// Empty gives −∞, so Max in Union ignores it.
    /// </summary>
    public float Right => IsEmpty ? float.NegativeInfinity : X + Width;

    public float Bottom => IsEmpty ? float.NegativeInfinity : Y + Height;

    public PointF TopLeft => new PointF(Left, Top);

    public PointF TopRight => new PointF(Right, Top);

    public PointF BottomLeft => new PointF(Left, Bottom);

    public PointF BottomRight => new PointF(Right, Bottom);

    public PointF Center => new PointF(X + Width / 2, Y + Height / 2);

    public SizeF Size => new SizeF(Width, Height);

    /// <summary>
    /// Edges are inclusive.
    /// </summary>
    public bool Contains(PointF p) => !IsEmpty && p.X >= X && p.X <= Right && p.Y >= Y && p.Y <= Bottom;

    public bool Contains(RectF r) => !IsEmpty && !r.IsEmpty && r.X >= X && r.Y >= Y && r.Right <= Right && r.Bottom <= Bottom;

    /// <summary>
    /// Rectangles that only touch at an edge count as intersecting.
    /// </summary>
    public bool IntersectsWith(RectF r) => !IsEmpty && !r.IsEmpty && r.Left <= Right && r.Right >= Left && r.Top <= Bottom && r.Bottom >= Top;

    /// <summary>
    /// 指定の矩形も囲むように広げます。空の矩形は相手そのものになり、空の相手では変わりません。
    /// </summary>
    public void Union(RectF r)
    {
      if (IsEmpty)
      {
        // Taken as given even when r is also empty.
        this = r;
        return;
      }
      // An r equal to Empty leaves this unchanged: its X and Y are +∞ and its Right and Bottom are
      // −∞.
      float x0 = Math.Min(X, r.X), y0 = Math.Min(Y, r.Y);
      float x1 = Math.Max(Right, r.Right), y1 = Math.Max(Bottom, r.Bottom);
      this = new RectF(x0, y0, x1 - x0, y1 - y0);
    }

    /// <summary>
    /// 指定の点も囲むように広げます。
    /// </summary>
    public void Union(PointF p)
    {
      // A zero-size rectangle is not empty, so the point is included.
      Union(new RectF(p, p));
    }

    /// <summary>
    /// 行列で四隅を変換し、それらを囲む矩形に置き換えます。
    /// </summary>
    public void Transform(MatrixF m)
    {
      // Returns early so the infinities of Empty never reach the matrix and produce NaN.
      if (IsEmpty) return;
      // All four corners are needed, because rotation or a negative scale can move any corner to
      // an extreme. The result can be larger than the transformed area.
      PointF p0 = m.Transform(TopLeft), p1 = m.Transform(TopRight), p2 = m.Transform(BottomLeft), p3 = m.Transform(BottomRight);
      float x0 = Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X));
      float y0 = Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y));
      float x1 = Math.Max(Math.Max(p0.X, p1.X), Math.Max(p2.X, p3.X));
      float y1 = Math.Max(Math.Max(p0.Y, p1.Y), Math.Max(p2.Y, p3.Y));
      this = new RectF(x0, y0, x1 - x0, y1 - y0);
    }

    /// <summary>
    /// 矩形を属性 X, Y, Width, Height を持つ指定名の要素にします。
    /// </summary>
    public static XElement GetData(RectF r, string name)
    {
      XElement xe = new XElement(name);
      xe.SetF("X", r.X);
      xe.SetF("Y", r.Y);
      xe.SetF("Width", r.Width);
      xe.SetF("Height", r.Height);
      return xe;
    }

    /// <summary>
    /// GetData の要素から矩形を読みます。無い属性は 0 です。
    /// </summary>
    public static RectF LoadData(XElement xe) => new RectF(xe.GetF("X"), xe.GetF("Y"), xe.GetF("Width"), xe.GetF("Height"));

    public static bool operator ==(RectF r0, RectF r1) => r0.X == r1.X && r0.Y == r1.Y && r0.Width == r1.Width && r0.Height == r1.Height;

    public static bool operator !=(RectF r0, RectF r1) => !(r0 == r1);

    public override bool Equals(object obj) => obj is RectF r && this == r;

    public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
  }
}
