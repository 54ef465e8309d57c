/*
 * Invoke at a point, and lay out toward the left or right side and the top or bottom.
 */
using System.Windows;

namespace Draverio.Common.UI.Tendencies
{
    public interface IMTendencyFlowing
    {
        void Invoke(Point p);
        void Layout(bool isleft, bool istop);
    }
}
