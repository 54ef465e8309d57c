/*
 * Shifts a shape by a fixed offset. Redo adds dx and dy to every point and Undo subtracts them, so
 * the two can alternate without keeping the old coordinates. Only free polygons, polylines and
 * curves are handled; for any other shape both operations do nothing. Each point is swapped for a
 * freshly built point rather than edited in place.
 */
using System;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;

namespace Draverio.UDVs.Commands
{
  /// <summary>
  /// 図形の位置情報の移動操作
  /// </summary>
  public class UDVMoveShapeCommand : UDVEditCommand
  {
    private IUDVShape shape;
    /// <summary>
    /// The deltas are stored as given. For example, dx = 5 moves a point at X 10 to 15 on Redo and
    /// back to 10 on Undo.
    /// </summary>
    private float dx, dy;
    /// <summary>図形の位置情報の移動操作</summary>
    /// <param name="_screen">操作対象画面情報</param>
    /// <param name="_shape">移動対象図形</param>
    /// <param name="_dx">X軸変化距離</param>
    /// <param name="_dy">Y軸変化距離</param>
    public UDVMoveShapeCommand(UDVScreen _screen, IUDVShape _shape, float _dx, float _dy) : base(_screen)
    {
      shape = _shape;
      dx = _dx;
      dy = _dy;
    }
    public IUDVShape Shape { get { return shape; } }
    public float DX { get { return dx; } }
    public float DY { get { return dy; } }
    /// <summary>アンドゥ</summary>
    public override void Undo()
    {
      Move(-dx, -dy);
    }
    /// <summary>リードゥ</summary>
    public override void Redo()
    {
      Move(dx, dy);
    }
    /// <summary>移動ごとの処理</summary>
    /// <param name="dx">X軸変化距離</param>
    /// <param name="dy">Y軸変化距離</param>
    protected void Move(float dx, float dy)
    {
      // The three branches run the same per-point loop on different point-list types. A shape that
      // matches several interfaces is handled only by the first branch it matches.
      if (shape is IUDVFreePolygon)
      {
        IUDVFreePolygon polygon = (IUDVFreePolygon)shape;
        for (int i = 0; i < polygon.Count; i++)
        {
          float pdx = polygon[i].X.Value + dx;
          float pdy = polygon[i].Y.Value + dy;
          polygon.Replace(i, new UDVPoint() { X = new UDVValue<float>() { Value = pdx }, Y = new UDVValue<float>() { Value = pdy } });
        }
      }
      else if (shape is IUDVPolyline)
      {
        IUDVPolyline polygon = (IUDVPolyline)shape;
        for (int i = 0; i < polygon.Count; i++)
        {
          float pdx = polygon[i].X.Value + dx;
          float pdy = polygon[i].Y.Value + dy;
          polygon.Replace(i, new UDVPoint() { X = new UDVValue<float>() { Value = pdx }, Y = new UDVValue<float>() { Value = pdy } });
        }
      }
      else if (shape is IUDVCurve)
      {
        IUDVCurve polygon = (IUDVCurve)shape;
        for (int i = 0; i < polygon.Count; i++)
        {
          float pdx = polygon[i].X.Value + dx;
          float pdy = polygon[i].Y.Value + dy;
          polygon.Replace(i, new UDVPoint() { X = new UDVValue<float>() { Value = pdx }, Y = new UDVValue<float>() { Value = pdy } });
        }
      }
    }
  }
}
