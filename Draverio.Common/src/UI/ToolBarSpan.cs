/*
 * Declares a bare control whose look comes entirely from the theme style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    public class ToolBarSpan : Control
    {
        static ToolBarSpan()
        {
            Control.DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolBarSpan), new FrameworkPropertyMetadata(typeof(ToolBarSpan)));
        }

        public ToolBarSpan()
        {
        }
    }
}
