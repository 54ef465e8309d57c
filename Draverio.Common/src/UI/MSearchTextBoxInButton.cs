using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    /// <summary>
    /// The flat find and close buttons inside an <see cref="MSearchTextBox"/>; they never take
    /// the keyboard focus from the text.
    /// </summary>
    public class MSearchTextBoxInButton : Button
    {
        public MSearchTextBoxInButton()
        {
            Focusable = false;
            IsTabStop = false;
            VerticalAlignment = VerticalAlignment.Stretch;
        }
    }
}
