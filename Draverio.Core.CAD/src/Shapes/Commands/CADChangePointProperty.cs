/*
 * Records a change to one point-valued property of a CAD object as an undoable command, with the
 * property chosen by the enum passed to the base constructor. The constructor stores the current
 * value as both old and new, a caller sets NewValue, and Redo and Undo write one or the other
 * through SetValue. Start and end points apply to any object. Center is derived for a line as the
 * midpoint of its ends, and setting it moves both ends; for an arc it is the stored center. Origin
 * is the top-left corner of a point map's boundary. A property the target does not support reads
 * as a default PointF and writes nothing.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;

namespace Draverio.Core.CAD.Shapes.Commands
{
    public class CADChangePointProperty : CADChangeProperty, ICADChangeProperty<PointF>, ICADChangeProperty, ICADCommand
    {
        private PointF oldvalue;

        private PointF newvalue;

        public CADChangePointProperty(ICAD _cad, ICADObject _target, Enum_CADChangeProperty _e)
            : base(_cad, _target, _e)
        {
            // GetValue runs after the base constructor, so the property selector e is already set
            // when the current value is read.
            object v = GetValue();
            if (v is PointF)
            {
                oldvalue = (PointF)v;
                // Without a later NewValue assignment, Redo rewrites the unchanged value.
                newvalue = oldvalue;
            }
        }

        public override string Name
        {
            get
            {
                switch (e)
                {
                    case Enum_CADChangeProperty.StartPoint: return Resources.MC_StartPoint;
                    case Enum_CADChangeProperty.EndPoint: return Resources.MC_EndPoint;
                    case Enum_CADChangeProperty.Center: return Resources.MC_Center;
                    case Enum_CADChangeProperty.Origin: return Resources.MC_Origin_Point;
                    case Enum_CADChangeProperty.ControlPoint: return Resources.MC_ControlPoint;
                    default: return string.Empty;
                }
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
            switch (e)
            {
                case Enum_CADChangeProperty.StartPoint: return _target.StartPoint;
                case Enum_CADChangeProperty.EndPoint: return _target.EndPoint;
                case Enum_CADChangeProperty.Center:
                    {
                        if (_target is ICADLine)
                        {
                            // Midpoint of the two ends; for example, start (0,0) and end (4,2)
                            // give a center of (2,1).
                            return new PointF(
                                (_target.StartPoint.X + _target.EndPoint.X) / 2,
                                (_target.StartPoint.Y + _target.EndPoint.Y) / 2);
                        }
                        else if (_target is ICADArc)
                        {
                            return ((ICADArc)_target).Center;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.Origin:
                    {
                        if (_target is ICADPointMap)
                        {
                            return ((ICADPointMap)_target).Boundary.TopLeft;
                        }
                    }
                    break;
            }
            // Reached when the property does not fit the target, for example Center on an object
            // that is neither a line nor an arc.
            return new PointF();
        }

        public override void SetValue(ICADObject _target, object _value)
        {
            if (_value is PointF)
            {
                PointF v = (PointF)_value;

                switch (e)
                {
                    // Start and end points are written directly on any ICADObject without a type
                    // check.
                    case Enum_CADChangeProperty.StartPoint: _target.StartPoint = v; break;
                    case Enum_CADChangeProperty.EndPoint: _target.EndPoint = v; break;
                    case Enum_CADChangeProperty.Center:
                        {
                            if (_target is ICADLine)
                            {
                                PointF nc = new PointF(
                                    (_target.StartPoint.X + _target.EndPoint.X) / 2,
                                    (_target.StartPoint.Y + _target.EndPoint.Y) / 2);
                                // The whole line is shifted by the gap between the requested and
                                // current centers: a current center of (2,1) and a new one of
                                // (5,5) give an offset of (3,4), so ends (0,0) and (4,2) become
                                // (3,4) and (7,6), which keeps the line's length and direction.
                                VectorF offset = v - nc;
                                _target.StartPoint += offset;
                                _target.EndPoint += offset;
                            }

                            if (_target is ICADArc)
                            {
                                ((ICADArc)_target).Center = v;
                            }
                            break;
                        }
                    case Enum_CADChangeProperty.Origin:
                        {
                            if (_target is ICADPointMap)
                            {
                                ICADPointMap t = (ICADPointMap)_target;
                                // Only the top-left corner moves; the existing size is kept, so
                                // the point map is translated, not resized.
                                t.Boundary = new RectF(v, t.Boundary.Size);
                            }
                        }
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Redo and Undo pass through SetValue, so they have no effect when the target does not
        /// support the selected property.
        /// </summary>
        public override void Redo()
        {
            SetValue(newvalue);
        }

        public override void Undo()
        {
            SetValue(oldvalue);
        }
    }
}
