/*
 * Part of a quick tendency box the mouse entered; None (0) means no part.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Draverio.Common.UI
{
    public enum Enum_MQuickTendencyBoxMouseEnterZone
    {
        None = 0,
        HorizontalScrollBar,
        VerticalScrollBar,
        Inside,
    }
}
