/*
 * Holds a pair of WPF points, p0 and p1, fixed by the constructor and exposed only through
 * read-only properties.
 */
using System.Windows;

namespace Draverio.View.UDVs.Editors {
    public class UDVCurveContext {

        private Point p0;
        private Point p1;

        public UDVCurveContext(Point _p0, Point _p1)
        {
            this.p0 = _p0;
            this.p1 = _p1;
        }

        public Point P0 => p0;
        public Point P1 => p1;

    }

}
