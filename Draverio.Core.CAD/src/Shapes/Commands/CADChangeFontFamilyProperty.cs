/*
 * Undoable change of a text shape's font family: the constructor records the current family as
 * both old and new value, the caller sets NewValue, and Redo and Undo apply the new or the old
 * family.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Properties;
using System.Windows.Media;

namespace Draverio.Core.CAD.Shapes.Commands
{
    /// <summary>
    /// Undoable edit of a text shape's font family; the style, weight and stretch are kept.
    /// </summary>
    public class CADChangeFontFamilyProperty : CADChangeProperty, ICADChangeProperty<FontFamily>, ICADChangeProperty, ICADCommand
    {
        private FontFamily oldvalue;

        private FontFamily newvalue;

        public CADChangeFontFamilyProperty(ICAD _cad, ICADObject _target, Enum_CADChangeProperty _e)
            : base(_cad, _target, _e)
        {
            // The old value is captured at construction; newvalue starts equal to it.
            object v = GetValue();
            // For a non-text target or one without a typeface GetValue yields null, so both values
            // stay null and SetValue later ignores them because the FontFamily test fails.
            if (v is FontFamily)
            {
                oldvalue = (FontFamily)v;
                newvalue = oldvalue;
            }
        }

        public override string Name
        {
            get { return Resources.MC_Font; }
        }

        public FontFamily OldValue
        {
            get { return oldvalue; }
        }

        public FontFamily NewValue
        {
            get { return newvalue; }
            // Set this before Redo; left untouched, Redo reapplies the old family.
            set { newvalue = value; }
        }

        public override object GetValue(ICADObject _target)
        {
            if (_target is CADText text && text.Typeface != null) return text.Typeface.FontFamily;
            return null;
        }

        public override void SetValue(ICADObject _target, object _value)
        {
            if (_value is FontFamily v && _target is CADText text && text.Typeface != null)
            {
                Typeface tf = text.Typeface;
                // A WPF Typeface has no setters, so a new one is built carrying over the style,
                // weight and stretch.
                text.Typeface = new Typeface(v, tf.Style, tf.Weight, tf.Stretch);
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
