using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    /// <summary>
    /// The program's push button (the "..." button of a property row, dialog buttons); a Button
    /// that keeps the keyboard focus where the user is typing.
    /// </summary>
    public class MButton : Button
    {
        public MButton()
        {
            Focusable = false;
            Padding = new Thickness(4, 0, 4, 0);
        }
    }
}
