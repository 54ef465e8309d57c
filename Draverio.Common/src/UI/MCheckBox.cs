using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    /// <summary>
    /// The program's check box: a CheckBox centred in its row, as the dialogs place it.
    /// </summary>
    public class MCheckBox : CheckBox
    {
        public MCheckBox()
        {
            VerticalAlignment = VerticalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;
        }
    }
}
