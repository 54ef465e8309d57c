/*
 * Undoable change of a string property, with e choosing the kind: 文本内容 reads and writes a
 * CADText's Text, 图层名称 the Name of the target's layer. The constructor records the current string
 * as both old and new value; Redo and Undo apply one or the other.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Properties;

namespace Draverio.Core.CAD.Shapes.Commands
{
    /// <summary>
    /// Undoable edit of a text-valued property: a text shape's content or its layer's name.
    /// </summary>
    public class CADChangeStringProperty : CADChangeProperty, ICADChangeProperty<string>, ICADChangeProperty, ICADCommand
    {
        private string oldvalue;

        private string newvalue;

        public CADChangeStringProperty(ICAD _cad, ICADObject _target, Enum_CADChangeProperty _e)
            : base(_cad, _target, _e)
        {
            // The old value is captured at construction; newvalue starts equal to it.
            object v = GetValue();
            if (v is string)
            {
                oldvalue = (string)v;
                newvalue = oldvalue;
            }
        }

        public override string Name
        {
            // Only text-content edits have a display name; layer renames return an empty name.
            get { return e == Enum_CADChangeProperty.文本内容 ? Resources.MC_CAD_Text : string.Empty; }
        }

        public string OldValue
        {
            get { return oldvalue; }
        }

        public string NewValue
        {
            get { return newvalue; }
            set { newvalue = value; }
        }

        public override object GetValue(ICADObject _target)
        {
            switch (e)
            {
                case Enum_CADChangeProperty.文本内容:
                    if (_target is CADText text) return text.Text;
                    break;
                case Enum_CADChangeProperty.图层名称:
                    // Any layer type qualifies here, unlike the on/off layer command, which
                    // requires a CADLayer.
                    if (_target?.Layer != null) return _target.Layer.Name;
                    break;
            }
            return null;
        }

        public override void SetValue(ICADObject _target, object _value)
        {
            // A null value is dropped, so when the old value was null Undo changes nothing; an
            // empty string is still applied.
            if (!(_value is string v)) return;
            switch (e)
            {
                case Enum_CADChangeProperty.文本内容:
                    if (_target is CADText text) text.Text = v;
                    break;
                case Enum_CADChangeProperty.图层名称:
                    // When the layer is a CADLayer, its setter raises PropertyChanged for Name.
                    if (_target?.Layer != null) _target.Layer.Name = v;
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
