/*
 * Records an undoable change to one float shape property chosen by the kind e: length, radii,
 * diameter, area, angles, text size, image tracing settings or formula range. The constructor
 * reads the current value through the parameterless GetValue and keeps it as both old and new
 * value. A caller then sets NewValue, and Redo and Undo write newvalue or oldvalue back through
 * the parameterless SetValue. GetValue and SetValue dispatch on e, and most kinds act only when
 * the shape has the matching type, reading 0 and writing nothing otherwise. Diameter, area and
 * total angle are computed from radii and angles, and setting them solves back for the radius or
 * end angle.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;
using System;

namespace Draverio.Core.CAD.Shapes.Commands
{
    /// <summary>
    /// Undoable edit of one float property: lengths, radii, angles, font size, image tracing
    /// settings or formula range.
    /// </summary>
    public class CADChangeFloatProperty : CADChangeProperty, ICADChangeProperty<float>, ICADChangeProperty, ICADCommand
    {
        /// <summary>
        /// Value the property had when the command was built; Undo writes it back, so undoing
        /// returns to that value even if the shape was changed by other means after construction.
        /// </summary>
        private float oldvalue;

        /// <summary>
        /// Value that Redo writes; it equals oldvalue until a caller assigns NewValue, and nothing
        /// here checks that it suits the kind, so a negative radius or size is passed on as given.
        /// </summary>
        private float newvalue;

        public CADChangeFloatProperty(ICAD _cad, ICADObject _target, Enum_CADChangeProperty _e)
            : base(_cad, _target, _e)
        {
            // The old value is captured at construction; newvalue starts equal to it until
            // NewValue is set.
            object v = GetValue();
            // If the value read is not a boxed float, both fields keep their default 0, so Undo,
            // and Redo before NewValue is set, would write 0.
            if (v is float)
            {
                oldvalue = (float)v;
                newvalue = oldvalue;
            }
        }

        /// <summary>
        /// Display name for the edited kind, taken from the localized resources; kinds this switch
        /// does not list, such as the point or integer kinds, get an empty string.
        /// </summary>
        public override string Name
        {
            get
            {
                switch (e)
                {
                    case Enum_CADChangeProperty.Length: return Resources.MC_Length;
                    case Enum_CADChangeProperty.LargeRadius: return Resources.MC_RadiusX;
                    case Enum_CADChangeProperty.ShortRadius: return Resources.MC_RadiusY;
                    case Enum_CADChangeProperty.Diameter: return Resources.MC_Diameter;
                    case Enum_CADChangeProperty.Area: return Resources.MC_Area;
                    case Enum_CADChangeProperty.StartAngle: return Resources.MC_StartAngle;
                    case Enum_CADChangeProperty.EndAngle: return Resources.MC_EndAngle;
                    case Enum_CADChangeProperty.RotateAngle: return Resources.MC_Rotate_Angle;
                    case Enum_CADChangeProperty.ContainsAngle: return Resources.MC_Total_Angle;
                    case Enum_CADChangeProperty.FontSize: return Resources.MC_Font_Size;
                    case Enum_CADChangeProperty.Width: return Resources.MC_CAD_Width;
                    case Enum_CADChangeProperty.Height: return Resources.MC_CAD_Height;
                    case Enum_CADChangeProperty.Confuse_Range: return Resources.MC_CAD_Confuse_Range;
                    case Enum_CADChangeProperty.Confuse_Power: return Resources.MC_CAD_Confuse_Power;
                    case Enum_CADChangeProperty.StartValue: return Resources.MC_StartValue;
                    case Enum_CADChangeProperty.EndValue: return Resources.MC_EndValue;
                    default: return string.Empty;
                }
            }
        }

        /// <summary>
        /// Read-only, so the captured value cannot change after construction.
        /// </summary>
        public float OldValue
        {
            get
            {
                return oldvalue;
            }
        }

        /// <summary>
        /// Callers set this after building the command and before Redo; assigning it does not touch
        /// the shape until Redo runs.
        /// </summary>
        public float NewValue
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

        /// <summary>
        /// This method reads the base target field, not the _target argument, so the value always
        /// comes from the shape the command was built for.
        /// </summary>
        public override object GetValue(ICADObject _target)
        {
            // Each case returns only when the shape has the needed type; a mismatch breaks out of
            // the switch to the shared 0 at the end.
            switch (e)
            {
                // Length is read from every shape, with no type check.
                case Enum_CADChangeProperty.Length: return target.Length;

                case Enum_CADChangeProperty.Width:
                    {
                        // Width and height come only from the boundary rectangle of a point-map
                        // shape.
                        if (target is ICADPointMap)
                        {
                            return ((ICADPointMap)target).Boundary.Width;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.Height:
                    {
                        if (target is ICADPointMap)
                        {
                            return ((ICADPointMap)target).Boundary.Height;
                        }
                    }
                    break;

                case Enum_CADChangeProperty.LargeRadius:
                    {
                        if (target is ICADArc)
                        {
                            return ((ICADArc)target).LargeRadius;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.ShortRadius:
                    {
                        if (target is ICADArc)
                        {
                            return ((ICADArc)target).ShortRadius;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.Diameter:
                    {
                        if (target is ICADArc)
                        {
                            // Diameter is twice LargeRadius; ShortRadius is ignored here.
                            return ((ICADArc)target).LargeRadius * 2;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.Area:
                    {
                        if (target is ICADArc)
                        {
                            ICADArc cur = (ICADArc)target;
                            // Area is given only for a closed arc that keeps square, where it is
                            // pi r squared; e.g. r = 2 gives about 12.566. Other arcs read as 0.
                            if (cur.KeptSquare && cur.Closed)
                            { return (float)(Math.PI * cur.LargeRadius * cur.LargeRadius); }
                        }
                    }
                    break;
                case Enum_CADChangeProperty.StartAngle:
                    {
                        if (target is ICADArc)
                        {
                            return ((ICADArc)target).StartAngle;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.EndAngle:
                    {
                        if (target is ICADArc)
                        {
                            return ((ICADArc)target).EndAngle;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.RotateAngle:
                    {
                        if (target is ICADArc)
                        {
                            return ((ICADArc)target).RotateAngle;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.ContainsAngle:
                    {
                        if (target is ICADArc)
                        {
                            ICADArc cur = (ICADArc)target;
                            // Total angle is the unsigned sweep; e.g. start 30 and end -60 give
                            // 90.
                            return Math.Abs(cur.EndAngle - cur.StartAngle);
                        }
                    }
                    break;

                case Enum_CADChangeProperty.FontSize:
                    {
                        // Font size is read only from the concrete CADText class.
                        if (target is CADText)
                        {
                            return ((CADText)target).FontSize;
                        }
                    }
                    break;

                case Enum_CADChangeProperty.Confuse_Range:
                    {
                        // The two tracing settings are read only from CADImage.
                        if (target is CADImage)
                        {
                            return ((CADImage)target).Confuse_Range;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.Confuse_Power:
                    {
                        if (target is CADImage)
                        {
                            return ((CADImage)target).Confuse_Power;
                        }
                    }
                    break;

                case Enum_CADChangeProperty.StartValue:
                    {
                        // StartValue and EndValue are the range of a CADFormulaCurve; other shapes
                        // read 0.
                        if (target is CADFormulaCurve)
                        {
                            return ((CADFormulaCurve)target).StartValue;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.EndValue:
                    {
                        if (target is CADFormulaCurve)
                        {
                            return ((CADFormulaCurve)target).EndValue;
                        }
                    }
                    break;
            }
            // Unsupported kinds and shape types read as 0.
            return 0f;
        }

        /// <summary>
        /// Unlike GetValue, the Length case writes to the _target argument; a value that is not a
        /// boxed float, such as a boxed double or int, is ignored without error.
        /// </summary>
        public override void SetValue(ICADObject _target, object _value)
        {
            if (_value is float)
            {
                float v = (float)_value;
                switch (e)
                {
                    // A shape that is both a line and an arc runs both blocks; a shape that is
                    // neither is left unchanged, even though GetValue reads Length from any shape.
                    case Enum_CADChangeProperty.Length:
                        {
                            if (_target is ICADLine)
                            {
                                ICADLine tcl = (ICADLine)_target;
                                // The end point is moved along the current direction so the start
                                // stays put and the length becomes v; e.g. start (0,0), end (3,4),
                                // v = 10 gives end (6,8). A zero-length line has no direction, so
                                // it is left as it is.
                                VectorF v0 = tcl.EndPoint - tcl.StartPoint;
                                // A negative v flips the direction; e.g. start (0,0), end (3,4), v
                                // = -5 gives end (-3,-4). For a zero-length line v0 stays zero and
                                // the end is written back as the start.
                                if (v0.Length > 0) v0 *= v / v0.Length;
                                tcl.EndPoint = tcl.StartPoint + v0;
                            }
                            if (_target is ICADArc)
                            {
                                ICADArc tca = (ICADArc)_target;
                                // Arc length is applied only to arcs that keep square; other arcs
                                // are left unchanged.
                                if (tca.KeptSquare)
                                {
                                    if (tca.Closed)
                                    {
                                        // A closed arc is a full circle, so r = L / 2pi; e.g. L =
                                        // 31.4159 gives r = 5.
                                        tca.LargeRadius = (float)(v / (Math.PI * 2));
                                    }
                                    else
                                    {
                                        // An open arc uses r = L / sweep in radians, with the
                                        // sweep taken from degrees; e.g. L = 10 over 90 degrees
                                        // gives about 6.366. A zero sweep keeps its radius.
                                        if (tca.EndAngle != tca.StartAngle) tca.LargeRadius = (float)(v / (Math.Abs(tca.EndAngle - tca.StartAngle) * Math.PI / 180));
                                    }
                                    // This runs for closed and open arcs alike, including a zero
                                    // sweep whose LargeRadius was not changed, so an arc that
                                    // keeps square always ends with equal radii.
                                    tca.ShortRadius = tca.LargeRadius;
                                }
                            }
                        }
                        break;

                    // From here on the setters use the base target field, so the _target argument
                    // is ignored for these kinds.
                    case Enum_CADChangeProperty.Width:
                        {
                            if (target is ICADPointMap)
                            {
                                ICADPointMap t = (ICADPointMap)target;
                                // Only the width changes; the corner and height are kept.
                                t.Boundary = new RectF(
                                    t.Boundary.TopLeft,
                                    new SizeF(v, t.Boundary.Height));
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.Height:
                        {
                            if (target is ICADPointMap)
                            {
                                ICADPointMap t = (ICADPointMap)target;
                                // Mirror of the width case: only the height changes; e.g. a 10 by
                                // 4 boundary at (1,1) set to 7 becomes 10 by 7 at (1,1).
                                t.Boundary = new RectF(
                                    t.Boundary.TopLeft,
                                    new SizeF(t.Boundary.Width, v));
                            }
                        }
                        break;

                    case Enum_CADChangeProperty.LargeRadius:
                        {
                            if (target is ICADArc)
                            {
                                ICADArc t = (ICADArc)target;
                                // LargeRadius is always written, and ShortRadius follows only when
                                // the arc keeps square; an arc that does not keep square, with
                                // radii 5 and 3, set to 8 becomes 8 and 3.
                                t.LargeRadius = v;
                                // An arc that keeps square has equal radii, so setting either
                                // radius sets both.
                                if (t.KeptSquare)
                                {
                                    t.ShortRadius = v;
                                }
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.ShortRadius:
                        {
                            if (target is ICADArc)
                            {
                                ICADArc t = (ICADArc)target;
                                // Same rule as LargeRadius with the roles swapped.
                                t.ShortRadius = v;
                                if (t.KeptSquare)
                                {
                                    t.LargeRadius = v;
                                }
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.Diameter:
                        {
                            if (target is ICADArc)
                            {
                                ICADArc t = (ICADArc)target;
                                // Only LargeRadius takes half the diameter unless the arc keeps
                                // square.
                                t.LargeRadius = v / 2;
                                // E.g. radii 5 and 3 with diameter 20 give 10 and 3 when the arc
                                // does not keep square, and 10 and 10 when it does.
                                if (t.KeptSquare)
                                {
                                    t.ShortRadius = t.LargeRadius;
                                }
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.Area:
                        {
                            if (target is ICADArc)
                            {
                                ICADArc t = (ICADArc)target;
                                // A negative area makes Math.Sqrt return NaN, which is then stored
                                // as both radii.
                                if (t.KeptSquare && t.Closed)
                                {
                                    // Inverse of the area rule, r = sqrt(A / pi); e.g. A = 12.566
                                    // gives r = 2. Other arcs ignore the value.
                                    t.LargeRadius = (float)Math.Sqrt(v / Math.PI);
                                    t.ShortRadius = t.LargeRadius;
                                }
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.StartAngle:
                        {
                            if (target is ICADArc)
                            {
                                ICADArc t = (ICADArc)target;
                                // The angle is written as given, with no wrapping into a range,
                                // and the end angle is not adjusted, so the total angle changes
                                // with it.
                                t.StartAngle = v;
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.EndAngle:
                        {
                            if (target is ICADArc)
                            {
                                ICADArc t = (ICADArc)target;
                                // Likewise the start angle stays put, so the sweep grows or
                                // shrinks; e.g. start 10 and end 50 set to 80 gives a total angle
                                // of 70.
                                t.EndAngle = v;
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.RotateAngle:
                        {
                            if (target is ICADArc)
                            {
                                ICADArc t = (ICADArc)target;
                                // Rotation is written as given and leaves the start and end angles
                                // untouched.
                                t.RotateAngle = v;
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.ContainsAngle:
                        {
                            if (target is ICADArc)
                            {
                                ICADArc t = (ICADArc)target;
                                // The sweep direction is kept: the end goes above the start if it
                                // was above, otherwise below. Start 10, end 50, v = 90 gives end
                                // 100. Equal angles count as below.
                                if (t.EndAngle > t.StartAngle)
                                {
                                    // A negative v reverses the sweep; e.g. start 10, end 50, v =
                                    // -90 gives end -80.
                                    t.EndAngle = t.StartAngle + v;
                                }
                                else
                                {
                                    // E.g. start 50, end 10, v = 90 gives end -40.
                                    t.EndAngle = t.StartAngle - v;
                                }
                            }
                        }
                        break;

                    case Enum_CADChangeProperty.FontSize:
                        {
                            // The size goes only to CADText, and any value, including 0 or a
                            // negative one, is passed on.
                            if (target is CADText)
                            {
                                ((CADText)target).FontSize = v;
                            }
                        }
                        break;

                    case Enum_CADChangeProperty.Confuse_Range:
                        {
                            // Only CADImage takes the tracing settings; other shapes are left as
                            // they are.
                            if (target is CADImage)
                            {
                                ((CADImage)target).Confuse_Range = v;
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.Confuse_Power:
                        {
                            if (target is CADImage)
                            {
                                ((CADImage)target).Confuse_Power = v;
                            }
                        }
                        break;

                    case Enum_CADChangeProperty.StartValue:
                        {
                            // The two range ends are set one at a time, and nothing here keeps
                            // StartValue below EndValue.
                            if (target is CADFormulaCurve)
                            {
                                ((CADFormulaCurve)target).StartValue = v;
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.EndValue:
                        {
                            if (target is CADFormulaCurve)
                            {
                                ((CADFormulaCurve)target).EndValue = v;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Writes newvalue through the parameterless SetValue; if NewValue was never assigned, this
        /// writes back the captured value.
        /// </summary>
        public override void Redo()
        {
            SetValue(newvalue);
        }

        /// <summary>
        /// Writes oldvalue back the same way; a derived kind is solved again from that value, e.g.
        /// a captured diameter of 10 sets LargeRadius to 5.
        /// </summary>
        public override void Undo()
        {
            SetValue(oldvalue);
        }
    }
}
