/*
 * Undoable change of a text shape's font style, built like the font family command: the
 * constructor records the current style, the caller sets NewValue, and Redo and Undo apply the new
 * or old style while keeping the other typeface parts.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Properties;
using System.Windows;
using System.Windows.Media;

namespace Draverio.Core.CAD.Shapes.Commands
{
    /// <summary>
    /// Undoable edit of a text shape's font style (normal, italic, oblique); the family, weight
    /// and stretch are kept.
    /// </summary>
    public class CADChangeFontStyleProperty : CADChangeProperty, ICADChangeProperty<FontStyle>, ICADChangeProperty, ICADCommand
    {
        private FontStyle oldvalue;

        private FontStyle newvalue;

        public CADChangeFontStyleProperty(ICAD _cad, ICADObject _target, Enum_CADChangeProperty _e)
            : base(_cad, _target, _e)
        {
            // The old value is captured at construction; newvalue starts equal to it.
            object v = GetValue();
            // FontStyle is a struct, so when GetValue yields null both fields keep the default
            // FontStyle instead of null; SetValue still checks the target, so a non-text target
            // stays untouched.
            if (v is FontStyle)
            {
                oldvalue = (FontStyle)v;
                newvalue = oldvalue;
            }
        }

        public override string Name
        {
            get { return Resources.MC_Font_Style; }
        }

        public FontStyle OldValue
        {
            get { return oldvalue; }
        }

        public FontStyle NewValue
        {
            get { return newvalue; }
            set { newvalue = value; }
        }

        public override object GetValue(ICADObject _target)
        {
            // A text shape without a typeface reads as null, the same as a non-text target.
            if (_target is CADText text && text.Typeface != null) return text.Typeface.Style;
            return null;
        }

        public override void SetValue(ICADObject _target, object _value)
        {
            if (_value is FontStyle v && _target is CADText text && text.Typeface != null)
            {
                Typeface tf = text.Typeface;
                // A new Typeface is needed because a WPF typeface cannot be changed in place.
                text.Typeface = new Typeface(tf.FontFamily, v, tf.Weight, tf.Stretch);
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
