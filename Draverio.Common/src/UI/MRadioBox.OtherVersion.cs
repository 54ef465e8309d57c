/*
 * A RadioButton that centres itself vertically by default.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    public class MRadioBox : RadioButton
    {
        public MRadioBox() : base()
        {
            VerticalAlignment = VerticalAlignment.Center;
        }
    }
}
