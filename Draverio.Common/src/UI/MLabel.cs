/*
 * A Label that clears its default theme style key and applies the Style_MLabel resource instead.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    public class MLabel : Label
    {
        static MLabel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MLabel), new FrameworkPropertyMetadata(null));
        }

        public MLabel()
        {
            // FindResource throws when no Style_MLabel resource is reachable.
            Style = FindResource("Style_MLabel") as Style;
        }
    }
}
