namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// Transforms built from geometry (the CAD editor's parallel lines).
  /// </summary>
  public static class GeometryHelper
  {
    /// <summary>
    /// The reflection across the line through point along direction: a point p goes to
    /// p * matrix. With u = direction / |direction| the linear part is 2 u u^T - I, and the offset
    /// keeps point in place. A zero direction gives the identity.
    /// </summary>
    public static MatrixF CreateMirrorMatrix(VectorF direction, PointF point)
    {
      float len2 = direction.X * direction.X + direction.Y * direction.Y;
      if (len2 == 0) return MatrixF.Identity;
      float ux2 = direction.X * direction.X / len2, uy2 = direction.Y * direction.Y / len2, uxy = direction.X * direction.Y / len2;
      float m11 = 2 * ux2 - 1, m12 = 2 * uxy, m21 = 2 * uxy, m22 = 2 * uy2 - 1;
      return new MatrixF(m11, m12, m21, m22, point.X - (point.X * m11 + point.Y * m21), point.Y - (point.X * m12 + point.Y * m22));
    }
  }
}
