/*
 * Holds one coordinate of a drawing object's start or end point so that such points can be sorted
 * along a single axis. The object constructor reads the chosen point once and keeps its Y or X as
 * the sort value. The float constructor makes a bare entry with no object, marked FindingKey.
 * CompareTo orders entries by that value, then puts entries without an object first, then defers
 * to the objects' own comparison.
 */
using Draverio.Common;
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.UI;
using Draverio.GL.Canvas;
using System;

namespace Draverio.View.CAD
{
    public class CADAlignPoint : IDisposable, IComparable<CADAlignPoint>
    {
        public CADAlignPoint(float _value)
        {
            obj = null;
            e = Enum_CADAlignPoint.FindingKey;
            isy = false;
            value = _value;
        }
        public CADAlignPoint(ICADObject _obj, Enum_CADAlignPoint _e, bool _isy)
        {
            obj = _obj;
            e = _e;
            isy = _isy;
            // Value is read only here, so it does not follow later changes to the object's points.
            PointF o = GetPoint();
            value = isy ? o.Y : o.X;
        }
        public void Dispose()
        {
            obj = null;
        }
        public int CompareTo(CADAlignPoint other)
        {
            if (other == null) return 1;
            int c = value.CompareTo(other.value);
            if (c != 0) return c;
            if (obj == null && other.obj == null) return 0;
            // With equal values an entry without an object sorts first: a key 5.0 against a point
            // with X = 5.0 gives -1.
            if (obj == null && other.obj != null) return -1;
            if (obj != null && other.obj == null) return 1;
            return obj.CompareTo(other.obj);
        }

        public Enum_CADAlignPoint E => e;
        public ICADObject Object => obj;
        public float Value => value;
        public bool IsY => isy;
        public PointF GetPoint()
        {
            switch (e)
            {
                case Enum_CADAlignPoint.StartPoint:
                    return obj.StartPoint;
                case Enum_CADAlignPoint.EndPoint:
                    return obj.EndPoint;
                default:
                    // FindingKey, and any kind besides StartPoint and EndPoint, give the default
                    // point (0, 0).
                    return default;
            }
        }

        private Enum_CADAlignPoint e;
        private ICADObject obj;
        private float value;
        private bool isy;
    }
}
