using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.UI
{
    /// <summary>
    /// One curve of a tendency box: points kept in X order in an RBTree, so the Y range over any
    /// X span comes from the tree's combined context. A point added at an X already present
    /// replaces it. IsModified is set by every change and cleared by the drawing image.
    /// </summary>
    public class MQuickTendencyPath : IEnumerable<Point>, INotifyPropertyChanged
    {
        private readonly RBTree<double, MQuickTendencyPoint> points = new RBTree<double, MQuickTendencyPoint>();
        private Brush foreground = Brushes.Black;
        private Rect dimension = Rect.Empty;

        public Brush Foreground
        {
            get { return foreground; }
            set { foreground = value; IsModified = true; IvProp(nameof(Foreground)); }
        }

        public bool IsModified { get; set; }

        /// <summary>
        /// The bounds of all points; Empty while the path has none.
        /// </summary>
        public Rect Dimension
        {
            get { return dimension; }
            private set
            {
                if (dimension == value) return;
                dimension = value;
                IvProp(nameof(Dimension));
            }
        }

        public int Count { get { return points.Count; } }

        public Point this[int index]
        {
            get { return ((IQList<MQuickTendencyPoint>)points)[index].Point; }
        }

        public void Add(Point point)
        {
            Add(point, null);
        }

        public void Add(Point point, IValDataType type)
        {
            points[point.X] = new MQuickTendencyPoint(point, type);
            Rect d = dimension;
            d.Union(point);
            Changed(d);
        }

        public void RemoveAt(int index)
        {
            points.Remove(this[index].X);
            Changed(GetBounds());
        }

        public void Clear()
        {
            points.Clear();
            Changed(Rect.Empty);
        }

        /// <summary>
        /// Replaces the curve's points with the given ones.
        /// </summary>
        public void ResetPoints(IEnumerable<Point> newpoints)
        {
            points.Clear();
            foreach (Point point in newpoints) points[point.X] = new MQuickTendencyPoint(point, null);
            Changed(GetBounds());
        }

        /// <summary>
        /// The lowest and highest value the curve takes over [x0, x1]: the points inside the span
        /// and the value held from the last point before it (the curve steps from point to
        /// point). False when the curve has no point at or before x1.
        /// </summary>
        public bool GetMinAndMax(double x0, double x1, out double ymin, out double ymax)
        {
            ymin = double.MaxValue;
            ymax = double.MinValue;
            IContextValue context = points.Count > 0 ? points.GetRangeContext(x0, x1) : null;
            if (context is MQuickTendencyPointContext)
            {
                ymin = ((MQuickTendencyPointContext)context).ymin;
                ymax = ((MQuickTendencyPointContext)context).ymax;
            }
            else if (context is MQuickTendencyPoint)
            {
                ymin = ymax = ((MQuickTendencyPoint)context).Y;
            }
            MQuickTendencyPoint before = GetPointBefore(x0);
            if (before != null)
            {
                ymin = Math.Min(ymin, before.Y);
                ymax = Math.Max(ymax, before.Y);
            }
            if (context == null && before == null)
            {
                ymin = ymax = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The data type of the point that holds the value at x (the last one at or before it).
        /// </summary>
        public IValDataType GetPointDataType(double x)
        {
            return GetPointBefore(x)?.DataType;
        }

        private MQuickTendencyPoint GetPointBefore(double x)
        {
            if (points.Count == 0) return null;
            double key;
            if (!points.GetLessKey(x, out key)) return null;
            return points[key];
        }

        private Rect GetBounds()
        {
            Rect d = Rect.Empty;
            foreach (Point p in this) d.Union(p);
            return d;
        }

        private void Changed(Rect d)
        {
            IsModified = true;
            Dimension = d;
            IvProp(nameof(Count));
        }

        public IEnumerator<Point> GetEnumerator()
        {
            for (int i = 0; i < points.Count; i++) yield return this[i];
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
