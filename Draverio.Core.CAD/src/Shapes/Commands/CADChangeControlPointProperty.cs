/*
 * Records one control point of a Bezier or B-spline shape as an undoable change. The constructor
 * stores the point's current value as both the old and the new value, a caller may then assign
 * NewValue, Redo writes the new point and Undo writes the old one back. Reads and writes go
 * through the GetValue and SetValue overrides, which branch on the target's type and do nothing
 * useful for an index outside the control point list.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;

namespace Draverio.Core.CAD.Shapes.Commands
{
    public class CADChangeControlPointProperty : CADChangeProperty, ICADChangeProperty<PointF>, ICADChangeProperty, ICADCommand
    {
        /// <summary>
        /// Position in the target's ControlPoints list; it is never validated here, only
        /// range-checked on every read and write.
        /// </summary>
        private int index;

        private PointF oldvalue;

        private PointF newvalue;

        public CADChangeControlPointProperty(ICAD _cad, ICADObject _target, int _index)
            : base(_cad, _target, Enum_CADChangeProperty.ControlPoint)
        {
            // Must be assigned before GetValue is called, because both overrides look the point up
            // by this index.
            index = _index;
            object v = GetValue();
            if (v is PointF)
            {
                oldvalue = (PointF)v;
                // Starting the new value equal to the old one means a Redo before NewValue is set
                // writes back the same point.
                newvalue = oldvalue;
            }
        }

        public override string Name
        {
            get
            {
                return Resources.MC_ControlPoint;
            }
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        public PointF OldValue
        {
            get
            {
                return oldvalue;
            }
        }

        public PointF NewValue
        {
            get
            {
                return newvalue;
            }

            set
            {
                newvalue = value;
            }
        }

        public override object GetValue(ICADObject _target)
        {
            if (_target is ICADBezier)
            {
                ICADBezier cur = (ICADBezier)_target;

                // An out-of-range index reads as a default PointF instead of throwing; for
                // example, index 4 on a four-point list returns the default point.
                if (index < 0) { return new PointF(); }
                if (index >= cur.ControlPoints.Count) { return new PointF(); }

                return cur.ControlPoints[index];
            }
            else if (_target is ICADBSpline)
            {
                ICADBSpline cur = (ICADBSpline)_target;

                if (index < 0) { return new PointF(); }
                if (index >= cur.ControlPoints.Count) { return new PointF(); }

                return cur.ControlPoints[index];
            }
            // Targets that are neither Bezier nor B-spline also read as a default PointF.
            return new PointF();
        }

        public override void SetValue(ICADObject _target, object _value)
        {
            if (_value is PointF)
            {
                PointF data = (PointF)_value;

                if (_target is ICADBezier)
                {
                    ICADBezier cur = (ICADBezier)_target;

                    // Out-of-range writes are dropped silently, so Redo and Undo are no-ops for a
                    // bad index.
                    if (index < 0) { return; }
                    if (index >= cur.ControlPoints.Count) { return; }

                    cur.SetControlPoint(index, data);
                }
                else if (_target is ICADBSpline)
                {
                    ICADBSpline cur = (ICADBSpline)_target;

                    if (index < 0) { return; }
                    if (index >= cur.ControlPoints.Count) { return; }

                    cur.SetControlPoint(index, data);
                }
            }
        }

        public override void Redo()
        {
            SetValue(newvalue);
        }

        public override void Undo()
        {
            // The old value was captured at construction, so Undo restores the point as it was
            // when this command was built.
            SetValue(oldvalue);
        }
    }
}
