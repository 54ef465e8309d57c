/*
 * Turns a CAD route into a polyline for G-code building. BuildPoints samples each drawable routed
 * object at fixed distance steps, honouring its Invert flag, then appends the last object's end
 * point; segments are consecutive pairs of those points. The points are stored untransformed, and
 * Transform is applied only when GetSegment returns a segment, so changing Transform needs no
 * rebuild while changing Accuracy does. Neighbour lookup wraps around only when the route is
 * closed.
 */
using Draverio.Common.CAD;
using Draverio.Common.CAD.Routes;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.Common.MotionControls.GCode;
using Draverio.Core.CAD.Routes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.Core.CAD.MotionControls.GCode
{
    public class GModel2DBuilderFromCAD : IGModel2DBuilderFromCAD
    {
        public GModel2DBuilderFromCAD(CADRoute _route, double _accuracy)
        {
            this.route = _route;
            this.accuracy = _accuracy;
            // Points are built during construction, so segments can be queried at once.
            this.BuildPoints();
        }

        #region Fields

        private CADRoute route;
        private double accuracy = 1;
        private Matrix transform = Matrix.Identity;

        private List<PointF> points = new List<PointF>();

        #endregion

        #region Properties

        public CADRoute Route => this.route;
        ICADRoute IGModel2DBuilderFromCAD.CAD => this.Route;

        public double Accuracy
        {
            get => this.accuracy;
            set
            {
                this.accuracy = value;
                // The change is announced before the rebuild, so a handler that reads segments
                // during the event sees the old points.
                this.IvProp(nameof(Accuracy));
                this.BuildPoints();
            }
        }
        public Matrix Transform
        {
            get => this.transform;
            set
            {
                this.transform = value;
                this.IvProp(nameof(Transform));
            }
        }

        protected void BuildPoints()
        {
            if (this.route == null) return;
            // Steps below 0.5 return early without clearing, so the previous points stay in place.
            if (this.accuracy < 0.5) return;
            ICADRoutedObject lastobj = null;
            this.points.Clear();
            for (int i = 0; i < this.route.Count; i++)
            {
                var obj = this.route[i];
                if (obj.Object == null) continue;
                // Virtual lines add no points, so the polyline goes straight from the previous
                // object's last sample to the next object's first.
                if (obj.Object is ICADLine l && l.IsVirtual) continue;
                lastobj = obj;
                double length = obj.Object.Length;
                // Samples from distance 0 up to, but not including, the length; an object's own
                // end point is not sampled here, and a zero-length object adds nothing. Example:
                // length 10 and accuracy 3 give distances 0, 3, 6, 9, or 10, 7, 4, 1 when
                // inverted.
                for (double p = 0; p < length; p += this.accuracy)
                {
                    if (obj.Invert)
                        this.points.Add(obj.Object.GetPointOfDist(length - p));
                    else
                        this.points.Add(obj.Object.GetPointOfDist(p));
                }
            }
            // Only the final object's end point is appended, so the polyline ends exactly at the
            // route's end.
            if (lastobj != null)
                this.points.Add(lastobj.EndPoint);
        }

        #endregion

        #region IGModel2DBuilderFromCAD Members

        /// <summary>
        /// Returns -1 when no points were built.
        /// </summary>
        public int GetSegmentCount()
        {
            return this.points.Count() - 1;
        }

        /// <summary>
        /// Out-of-range ids leave both points at default(Point) instead of throwing.
        /// </summary>
        public void GetSegment(int id, out Point p0, out Point p1)
        {
            p0 = default(Point);
            p1 = default(Point);
            if (id < 0) return;
            if (id + 1 >= this.points.Count()) return;
            var _p0 = this.points[id];
            var _p1 = this.points[id + 1];
            p0 = new Point(_p0.X, _p0.Y) * this.Transform;
            p1 = new Point(_p1.X, _p1.Y) * this.Transform;
        }

        /// <summary>
        /// dir 0 asks for the previous segment and 1 for the next. At either end the lookup wraps
        /// to the other end when the route is closed and otherwise returns -1, as it also does for
        /// any other dir. Example: with 5 segments on a closed route, id 4 with dir 1 gives 0.
        /// </summary>
        public int GetSegmentNeighbor(int id, int dir)
        {
            if (dir == 0)//-
            {
                if (id - 1 >= 0) return id - 1;
                else if (this.route.Closed) return this.GetSegmentCount() - 1;
                else return -1;
            }
            else if (dir == 1)//+
            {
                if (id + 1 < this.GetSegmentCount()) return id + 1;
                else if (this.route.Closed) return 0;
                else return -1;
            }
            return -1;
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        #endregion
    }
}
