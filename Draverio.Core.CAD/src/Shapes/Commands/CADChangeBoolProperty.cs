using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Properties;

namespace Draverio.Core.CAD.Shapes.Commands
{
    /// <summary>
    /// Undoable edit of an on/off property: the binding or print switch of the target's layer.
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

        /// <summary>
        /// A target without a layer of this kind reads null, which leaves the values false.
        /// </summary>
        public override object GetValue(ICADObject _target)
        {
            if (!(_target?.Layer is CADLayer layer)) return null;
            switch (e)
            {
                case Enum_CADChangeProperty.图层绑定:
                    return layer.IsBound;
                case Enum_CADChangeProperty.图层打印开关:
                    return layer.IsPrinted;
            }
            return null;
        }

        public override void SetValue(ICADObject _target, object _value)
        {
            if (!(_target?.Layer is CADLayer layer) || !(_value is bool v)) return;
            switch (e)
            {
                case Enum_CADChangeProperty.图层绑定:
                    layer.IsBound = v;
                    break;
                case Enum_CADChangeProperty.图层打印开关:
                    layer.IsPrinted = v;
                    break;
            }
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
