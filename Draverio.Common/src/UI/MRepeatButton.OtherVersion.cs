/*
 * A RepeatButton whose padding (8,2,8,2) and margin (2) defaults are set once in type metadata,
 * and whose style is fetched by resource key for each new instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    public class MRepeatButton : System.Windows.Controls.Primitives.RepeatButton
    {
        static MRepeatButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MRepeatButton), new FrameworkPropertyMetadata(null));
            Control.PaddingProperty.OverrideMetadata(typeof(MRepeatButton), new FrameworkPropertyMetadata(new Thickness(8, 2, 8, 2)));
            FrameworkElement.MarginProperty.OverrideMetadata(typeof(MRepeatButton), new FrameworkPropertyMetadata(new Thickness(2)));
        }
        public MRepeatButton()
            : base()
        {
            // FindResource throws if no resource named "Style_MRepeatButton" is reachable when the
            // button is constructed.
            Style = (System.Windows.Style)FindResource("Style_MRepeatButton");
        }
    }
}
