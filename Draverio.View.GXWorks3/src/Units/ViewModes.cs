/*
 * View modes List1, Tree and List3, with values 0 to 2; List1 is the default.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Draverio.View.GXWorks3.Units
{
    public enum ViewModes
    {
        List1,
        Tree,
        List3,
    }
}
