/*
 * Records an undoable change to one of four integer tracing settings of a CADImage, chosen by the
 * kind e. The constructor reads the current value through the parameterless GetValue and keeps it
 * as both old and new value. A caller sets NewValue, and Redo and Undo write newvalue or oldvalue
 * back through the parameterless SetValue. Unlike the float command, GetValue and SetValue both
 * work on the _target argument, and every case acts only when that argument is a CADImage.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.Properties;

namespace Draverio.Core.CAD.Shapes.Commands
{
    /// <summary>
    /// Undoable edit of one integer image-tracing setting of a CADImage.
    /// </summary>
    public class CADChangeIntProperty : CADChangeProperty, ICADChangeProperty<int>, ICADChangeProperty, ICADCommand
    {
        /// <summary>
        /// Setting value when the command was built; Undo writes it back.
        /// </summary>
        private int oldvalue;

        /// <summary>
        /// Value that Redo writes; it equals oldvalue until NewValue is assigned.
        /// </summary>
        private int newvalue;

        public CADChangeIntProperty(ICAD _cad, ICADObject _target, Enum_CADChangeProperty _e)
            : base(_cad, _target, _e)
        {
            // The old value is captured at construction; newvalue starts equal to it until
            // NewValue is set.
            object v = GetValue();
            // If the value read is not a boxed int, both fields stay 0, so Undo would write 0.
            if (v is int)
            {
                oldvalue = (int)v;
                newvalue = oldvalue;
            }
        }

        public override string Name
        {
            get
            {
                switch (e)
                {
                    case Enum_CADChangeProperty.Tolerance_Color: return Resources.MC_CAD_Tolerance_Color;
                    case Enum_CADChangeProperty.Tolerance_Noise: return Resources.MC_CAD_Tolerance_Noise;
                    case Enum_CADChangeProperty.Boldline: return Resources.MC_CAD_Tolerance_Bold;
                    case Enum_CADChangeProperty.Intelegent_Connect: return Resources.MC_CAD_Intelegent_Connect;
                    // Kinds without a case here get an empty name.
                    default: return string.Empty;
                }
            }
        }

        /// <summary>
        /// Read-only, so the captured value cannot change after construction.
        /// </summary>
        public int OldValue
        {
            get
            {
                return oldvalue;
            }
        }

        /// <summary>
        /// Assigning this only stores the value; the image changes when Redo runs.
        /// </summary>
        public int NewValue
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
            // Each case returns only for a CADImage argument; other shapes fall to the shared 0
            // below, which is a boxed int, so the constructor records 0 for them.
            switch (e)
            {
                case Enum_CADChangeProperty.Tolerance_Color:
                    {
                        if (_target is CADImage)
                        {
                            return ((CADImage)_target).Tolerance_Color;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.Tolerance_Noise:
                    {
                        if (_target is CADImage)
                        {
                            return ((CADImage)_target).Tolerance_Noise;
                        }
                    }
                    break;
                // Boldline and Intelegent_Connect, like the two tolerance settings, read from
                // the _target argument.
                case Enum_CADChangeProperty.Boldline:
                    {
                        if (_target is CADImage)
                        {
                            return ((CADImage)_target).Boldline;
                        }
                    }
                    break;
                case Enum_CADChangeProperty.Intelegent_Connect:
                    {
                        if (_target is CADImage)
                        {
                            return ((CADImage)_target).Intelegent_Connect;
                        }
                    }
                    break;
            }
            // Unsupported kinds and non-image shapes read as 0.
            return 0;
        }

        public override void SetValue(ICADObject _target, object _value)
        {
            // Values that are not int, including a boxed float or long, are ignored.
            if (_value is int)
            {
                int v = (int)_value;
                // A non-image argument or an unlisted kind leaves everything unchanged; the value
                // is written as given, with no range check.
                switch (e)
                {
                    case Enum_CADChangeProperty.Tolerance_Color:
                        {
                            if (_target is CADImage)
                            {
                                ((CADImage)_target).Tolerance_Color = v;
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.Tolerance_Noise:
                        {
                            if (_target is CADImage)
                            {
                                ((CADImage)_target).Tolerance_Noise = v;
                            }
                        }
                        break;
                    // As in GetValue, these two kinds write to the _target argument.
                    case Enum_CADChangeProperty.Boldline:
                        {
                            if (_target is CADImage)
                            {
                                ((CADImage)_target).Boldline = v;
                            }
                        }
                        break;
                    case Enum_CADChangeProperty.Intelegent_Connect:
                        {
                            if (_target is CADImage)
                            {
                                ((CADImage)_target).Intelegent_Connect = v;
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Writes newvalue back; before NewValue is assigned, this writes back the captured value.
        /// </summary>
        public override void Redo()
        {
            SetValue(newvalue);
        }

        /// <summary>
        /// Returns the setting to the value captured at construction.
        /// </summary>
        public override void Undo()
        {
            SetValue(oldvalue);
        }
    }
}
