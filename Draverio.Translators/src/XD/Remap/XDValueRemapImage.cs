/*
 * Draws a bar for the remap core of the XDValueRemapWidget that contains this element. Each render
 * finds that widget through the visual tree and, if its core has changed, moves the
 * PropertyChanged subscription to the new core. From then on, any property change of the core
 * invalidates the visual, so the bar is drawn again.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Draverio.Translators.XD.Remap
{
    /// <summary>
    /// A bar over the target range of the widget's core: the free spaces in green and the block
    /// placed at HStart in blue. It redraws when the core's HStart changes.
    /// </summary>
    public class XDValueRemapImage : FrameworkElement
    {
        private XDValueRemapCore core;

        protected override Size MeasureOverride(Size availableSize)
        {
            // Asks for no width of its own and a fixed height of 16; the width comes from the
            // layout the parent gives it.
            return new Size(0, 16);
        }

        protected override void OnRender(DrawingContext dc)
        {
            DependencyObject p = this;
            while (p != null && !(p is XDValueRemapWidget))
                p = VisualTreeHelper.GetParent(p);
            XDValueRemapCore now = (p as XDValueRemapWidget)?.Core;
            if (now != core)
            {
                // Unsubscribing from the old core stops a replaced core from still triggering
                // redraws of this element.
                if (core != null) core.PropertyChanged -= OnCorePropertyChanged;
                core = now;
                if (core != null) core.PropertyChanged += OnCorePropertyChanged;
            }
            dc.DrawRectangle(Brushes.LightGray, null, new Rect(0, 0, ActualWidth, ActualHeight));
            // With no core, or a core of zero or negative length, only the gray background is
            // drawn, and the scale below never divides by zero.
            if (core == null || core.ECount <= 0)
                return;
            // k is pixels per number. For example, ActualWidth 200 and ECount 100 give k = 2.
            double k = ActualWidth / core.ECount;
            // ValidSpaces is read as pairs of start and count, and an odd last entry is ignored.
            // With k = 2, a start of EStart+10 and a count of 5 give x = 20 and width 10.
            for (int i = 0; i + 1 < core.ValidSpaces.Count; i += 2)
                dc.DrawRectangle(Brushes.LightGreen, null, new Rect((core.ValidSpaces[i] - core.EStart) * k, 0, core.ValidSpaces[i + 1] * k, ActualHeight));
            dc.DrawRectangle(Brushes.SteelBlue, null, new Rect((core.HStart - core.EStart) * k, 0, core.HCount * k, ActualHeight));
        }

        private void OnCorePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InvalidateVisual();
        }
    }
}
