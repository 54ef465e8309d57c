using System;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の空間上の大きさです。
  /// </summary>
  [Serializable]
  public struct Size3F
  {
    /// <summary>
    /// The values are not checked and may be negative.
    /// </summary>
    public Size3F(float x, float y, float z)
    {
      X = x;
      Y = y;
      Z = z;
    }

    public float X { get; set; }

    public float Y { get; set; }

    public float Z { get; set; }
  }
}
