using System;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// 単精度の回転を表す単位四元数です。
  /// </summary>
  [Serializable]
  public struct QuaternionF
  {
    /// <summary>
    /// 軸まわりに指定の角度 (度数、右手系で反時計回り) 回す四元数です。軸は正規化されます。
    /// </summary>
    public QuaternionF(Vector3F axis, float angle)
    {
      // Half the angle in radians, angle·π/360. For example, 90° gives π/4.
      double half = angle * Math.PI / 360;
      // Dividing by the axis length normalizes the axis. A zero axis gives infinite or NaN
      // components.
      float s = (float)(Math.Sin(half) / axis.Length);
      X = axis.X * s;
      Y = axis.Y * s;
      Z = axis.Z * s;
      W = (float)Math.Cos(half);
    }

    public float X { get; }

    public float Y { get; }

    public float Z { get; }

    public float W { get; }
  }
}
