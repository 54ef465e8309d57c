/*
 * An undoable edit that moves vertex pi of a free polygon, polyline or curve to (px, py). The
 * constructor records the vertex's current coordinates through GetPoint. Redo and Undo call
 * SetPoint with the new or the recorded coordinates. For a curve, SetPoint also moves one
 * neighbouring point so that it mirrors its partner around a centre point.
 */
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Commands;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Objects;
using System;
using System.Linq;

namespace Draverio.UDVs.Commands
{
    /// <summary>
    /// 図形の頂点設定コマンド
    /// </summary>
    public class UDVSetShapePointCommand : UDVEditCommand 
    {
        /// <summary>
        /// pi is the vertex index; oldpx and oldpy are the coordinates read at construction, and px
        /// and py are the target.
        /// </summary>
        private IUDVShape shape;
        private int pi;
        private float oldpx;
        private float oldpy;
        private float px;
        private float py;

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UDVSetShapePointCommand(UDVScreen _screen , IUDVShape _shape, int _pi, float _px, float _py) : base(_screen)
        {
            shape = _shape;
            pi = _pi;
            px = _px;
            py = _py;
            // Runs after shape and pi are assigned, since GetPoint reads those fields.
            GetPoint(out oldpx, out oldpy);
        }
        #endregion

        #region メソッド
        /// <summary>
        /// ポイントを取得します
        /// </summary>
        protected void GetPoint(out float px , out float py)
        {
            // The out values start at 0, so an index at or past Count, a missing X or Y, or a
            // shape of another kind records 0.
            px = 0;
            py = 0;
            if (shape is IUDVFreePolygon)
            {
                IUDVFreePolygon obj = (IUDVFreePolygon)shape;
                if (pi >= obj.Count )
                {
                    return ;
                }
                if(obj[pi].X != null)
                {
                    px = obj[pi].X.Value ;
                }
                if (obj[pi].Y != null)
                {
                    py = obj[pi].Y.Value ;
                }
                return;
            }
            else if (shape is IUDVPolyline)
            {
                IUDVPolyline obj = (IUDVPolyline)shape;
                if (pi >= obj.Count)
                {
                    return;
                }
                if (obj[pi].X != null)
                {
                    px = obj[pi].X.Value;
                }
                if (obj[pi].Y != null)
                {
                    py = obj[pi].Y.Value;
                }
                return;
            }
            else if (shape is IUDVCurve)
            {
                IUDVCurve obj = (IUDVCurve)shape;
                if (pi >= obj.Count)
                {
                    return;
                }
                if (obj[pi].X != null)
                {
                    px = obj[pi].X.Value;
                }
                if (obj[pi].Y != null)
                {
                    py = obj[pi].Y.Value;
                }
                return;
            }
        }

        /// <summary>
        /// ポインタを設定します。
        /// </summary>
        protected void SetPoint(float px, float py)
        {
            // Each branch skips an index at or past Count. It replaces the point with fresh
            // UDVValue<float> coordinates, so whatever value objects the point held before are not
            // kept, only numbers.
            if (shape is IUDVFreePolygon)
            {
                IUDVFreePolygon obj = (IUDVFreePolygon)shape;
                if (pi >= obj.Count)
                {
                    return;
                }
                obj.Replace(pi, new UDVPoint() { X = new UDVValue<float>() { Value = px }, Y = new UDVValue<float>() { Value = py } });
            }
            else if (shape is IUDVPolyline)
            {
                IUDVPolyline obj = (IUDVPolyline)shape;
                if (pi >= obj.Count)
                {
                    return;
                }
                obj.Replace(pi, new UDVPoint() { X = new UDVValue<float>() { Value = px }, Y = new UDVValue<float>() { Value = py } });
            }
            else if (shape is IUDVCurve)
            {
                IUDVCurve obj = (IUDVCurve)shape;
                if (pi >= obj.Count)
                {
                    return;
                }
                obj.Replace(pi, new UDVPoint() { X = new UDVValue<float>() { Value = px }, Y = new UDVValue<float>() { Value = py } });

                // The first and last curve points have no mirrored partner, so only the point
                // itself changes.
                if(pi == 0)
                {
                    return;
                }
                if(pi == obj.Count-1)
                {
                    return;
                }
                // po is pi's place in repeating groups of three that start at index 1. For
                // example, pi 1, 4, 7 give 0; pi 2, 5 give 1; pi 3, 6 give 2.
                int po = (pi - 1) % 3 ;
                switch(po)
                {
                    case 0: // == P1
                        // For pi 1, pi-2 is -1, so nothing is mirrored.
                        if (pi  - 2 >= 0)
                        {
                            float px0 = obj[pi - 1].X?.Value ?? ( 0 );
                            float py0 = obj[pi - 1].Y?.Value ?? ( 0 );
                            // Reflects the new point through point pi-1 onto pi-2. For example, pi
                            // 4 moved to (14,12) with point 3 at (10,10) sets point 2 to (6,8).
                            obj.Replace(pi - 2, new UDVPoint() { X = new UDVValue<float>() { Value = px0 * 2 - px }, Y = new UDVValue<float>() { Value = py0 * 2 - py } });
                        }
                        break;
                    case 1:
                        // Reflects through point pi+1 onto pi+2, skipped when pi+2 is past the
                        // end.
                        if (pi  + 2 <obj.Count)
                        {
                            float px0 = obj[pi + 1].X?.Value ?? (0);
                            float py0 = obj[pi + 1].Y?.Value ?? (0);
                            obj.Replace(pi + 2, new UDVPoint() { X = new UDVValue<float>() { Value = px0 * 2 -  px }, Y = new UDVValue<float>() { Value = py0 * 2 - py } });
                        }
                        break;
                    case 2:
                        if(pi - 1 >= 0 && pi + 1 < obj.Count )
                        {
                            float px0 = obj[pi + 1].X?.Value ?? (0);
                            float py0 = obj[pi + 1].Y?.Value ?? (0);
                            // Here pi is the centre. Point pi-1 becomes the reflection of point
                            // pi+1 through the new position. For example, pi 3 moved to (10,10)
                            // with point 4 at (12,14) sets point 2 to (8,6).
                            obj.Replace(pi - 1, new UDVPoint() { X = new UDVValue<float>() { Value = px * 2  - px0 }, Y = new UDVValue<float>() { Value = py * 2 - py0  } });
                        }
                        break;
                }

                return;
            }
        }

        /// <summary>
        /// Redo
        /// </summary>
        public override void Redo()
        {
            // Point pi-1 or pi+1, whichever is used as the mirror centre, must still hold its
            // current value for the partner to land in the same place.
            SetPoint(px, py);
        }

        /// <summary>
        /// Undo
        /// </summary>
        public override void Undo()
        {
            // Only vertex pi has saved coordinates. A mirrored neighbour is recomputed from the
            // current points, not restored from a saved value.
            SetPoint(oldpx, oldpy);
        }
        #endregion


    }
}
