/*
 * A read-only, auto-width text box with no margin that shows its assigned value type's ToString
 * text, or empty text when that value is null.
 */
using System.Windows;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI;

namespace Draverio.View.GXWorks3.Units
{
    public class SoftElementBox : MTextBox
    {
        private IValBaseType valtype;

        public SoftElementBox() : base()
        {
            IsReadOnly = true;
            Width = double.NaN;
            Margin = new Thickness(0);
        }

        public IValBaseType ValType
        {
            get { return valtype; }
            set { valtype = value; Text = valtype?.ToString() ?? string.Empty; }
        }
    }
}
