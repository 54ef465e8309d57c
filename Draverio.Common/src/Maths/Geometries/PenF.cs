/*
 * Holds a line's thickness, colour and optional byte pattern; the constructor sets all three, and
 * they cannot change afterwards.
 */
using System;
using System.Windows.Media;

namespace Draverio.Common.Maths.Geometries
{
  /// <summary>
  /// GL で線を描くペンです。Data は破線の模様 (null なら実線) です。
  /// </summary>
  public class PenF
  {
    public PenF(float thickness, Color color, byte[] data = null)
    {
      Thickness = thickness;
      Color = color;
      // The array is kept by reference, so later changes the caller makes to it show through Data.
      Data = data;
    }

    public float Thickness { get; }

    public Color Color { get; }

    public byte[] Data { get; }
  }
}
