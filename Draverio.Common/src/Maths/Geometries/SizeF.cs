using System;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の平面上の大きさです。
  /// </summary>
  [Serializable]
  public struct SizeF
  {
    /// <summary>
    /// Not checked here. RectF treats a negative width or height as empty.
    /// </summary>
    public SizeF(float width, float height)
    {
      Width = width;
      Height = height;
    }

    public float Width { get; set; }

    public float Height { get; set; }
  }
}
