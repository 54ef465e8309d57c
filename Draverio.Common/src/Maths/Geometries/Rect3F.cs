using System;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の軸に沿った直方体です。
  /// </summary>
  [Serializable]
  public struct Rect3F
  {
    /// <summary>
    /// The sizes are not checked, and no emptiness is defined here.
    /// </summary>
    public Rect3F(float x, float y, float z, float sizeX, float sizeY, float sizeZ)
    {
      X = x;
      Y = y;
      Z = z;
      SizeX = sizeX;
      SizeY = sizeY;
      SizeZ = sizeZ;
    }

    public float X { get; set; }

    public float Y { get; set; }

    public float Z { get; set; }

    public float SizeX { get; set; }

    public float SizeY { get; set; }

    public float SizeZ { get; set; }

    /// <summary>
    /// Edges are inclusive, so equal boxes contain each other.
    /// </summary>
    public bool Contains(Rect3F r) => r.X >= X && r.Y >= Y && r.Z >= Z && r.X + r.SizeX <= X + SizeX && r.Y + r.SizeY <= Y + SizeY && r.Z + r.SizeZ <= Z + SizeZ;

    /// <summary>
    /// Boxes that only touch count as intersecting.
    /// </summary>
    public bool IntersectsWith(Rect3F r) => r.X <= X + SizeX && r.X + r.SizeX >= X && r.Y <= Y + SizeY && r.Y + r.SizeY >= Y && r.Z <= Z + SizeZ && r.Z + r.SizeZ >= Z;
  }
}
