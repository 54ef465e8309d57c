using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Properties;

namespace Draverio.Core.CAD.Shapes.Commands
{
    /// <summary>
    /// Undoable edit of an on/off property. The layer binding and layer print kinds have no
    /// backing value on the shapes yet, so they read as false and a write is ignored.
    /// </summary>
    public class CADChangeBoolProperty : CADChangeProperty, ICADChangeProperty<bool>, ICADChangeProperty, ICADCommand
    {
        private bool oldvalue;

        private bool newvalue;

        public CADChangeBoolProperty(ICAD _cad, ICADObject _target, Enum_CADChangeProperty _e)
            : base(_cad, _target, _e)
        {
            // The old value is captured at construction; newvalue starts equal to it.
            object v = GetValue();
            if (v is bool)
            {
                oldvalue = (bool)v;
                newvalue = oldvalue;
            }
        }

        public override string Name
        {
            get { return string.Empty; }
        }

        public bool OldValue
        {
            get { return oldvalue; }
        }

        public bool NewValue
        {
            get { return newvalue; }
            set { newvalue = value; }
        }

        public override object GetValue(ICADObject _target)
        {
            return false;
        }

        public override void SetValue(ICADObject _target, object _value)
        {
            // No shape holds these switches, so there is nothing to write.
        }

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
