/*
 * WestToEast and XAxis_Minus are aliases of LeftToRight (0), so all three compare equal and
 * ToString can't tell them apart.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI
{
    public enum MScrollFlowDirection
    {
        LeftToRight,

        RightToLeft,

        UpToDown,

        DownToUp,

        WestToEast = LeftToRight,
        XAxis_Minus = LeftToRight,
    }
}
