/*
 * Builds a closed regular polygon as a sequence of CADLine edges, one item per edge. Center,
 * Radius, EdgeHitRadius and the edge count are the stored parameters. Each setter stores its value
 * and then calls Reset, which recomputes every vertex from those parameters. Setting EdgeEnd works
 * the other way: it derives Center and Radius from the first edge's two ends and then calls Reset.
 */
using System;
using System.Linq;
using Draverio.Common;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Core.CAD.Shapes
{
    /// <summary>
    /// 正多边形图形基类.
    /// </summary>
    public class CADRegularPolygon : CADSequence, ICADRegularPolygon
    {
        /// <summary>ctor.</summary>
        public CADRegularPolygon ()
        {
            // EdgeNumber is set last, because its setter runs Reset, which reads EdgeHitRadius.
            // With the default zero radius, all three vertices fall on the center.
            edgehitradius = false;
            IsClosed = true;
            EdgeNumber = 3;
        }

        #region ICADRegularPolygon

        /// <summary>边数量.</summary>
        public int EdgeNumber
        {
            get
            {
                // The edge count is the sequence's item count, not a separate field.
                return GetItemsCount ();
            }
            set
            {
                _SetEdgeNumber (value);
            }
        }

        /// <summary>边是否接触半径.</summary>
        public bool EdgeHitRadius
        {
            get
            {
                return edgehitradius;
            }
            set
            {
                _SetEdgeHitRadius (value);
            }
        }
        private bool edgehitradius;

        /// <summary>中心点.</summary>
        public PointF Center
        {
            get
            {
                return center;
            }
            set
            {
                _SetCenter (value);
            }
        }
        private PointF center;

        /// <summary>半径.</summary>
        public VectorF Radius
        {
            get
            {
                return radius;
            }
            set
            {
                _SetRadius (value);
            }
        }
        private VectorF radius;
        #endregion //ICADRegularPolygon

        #region ICADRegularPolygonEx

        /// <summary>边起点.</summary>
        public PointF EdgeStart
        {
            get
            {
                return StartPoint;
            }
            set
            {
                _SetEdgeStart (value);
            }
        }

        /// <summary>边终点.</summary>
        public PointF EdgeEnd
        {
            get
            {
                // Falls back to the sequence's EndPoint when there are no edges.
                return Items.FirstOrDefault ()?.EndPoint ?? EndPoint;
            }
            set
            {
                _SetEdgeEnd (value);
            }
        }
        #endregion

        #region private

        protected void _SetEdgeNumber (int value)
        {
            // Trims or pads the items to match the requested count, so Reset can index `items[0 ..
            // EdgeNumber-1]`.
            while (Items.Count () > value) {
                RemoveLast ();
            }
            while (Items.Count () < value) {
                AddItem (new CADLine ());
            }
            Reset ();
        }

        protected void _SetEdgeHitRadius (bool value)
        {
            IvProp0 ("EdgeHitRadius");
            edgehitradius = value;
            IvProp1 ("EdgeHitRadius");
            Reset ();
        }

        protected void _SetCenter (PointF value)
        {
            IvProp0 ("Center");
            center = value;
            IvProp1 ("Center");
            Reset ();
        }

        protected void _SetRadius (VectorF value)
        {
            IvProp0 ("Radius");
            radius = value;
            IvProp1 ("Radius");
            Reset ();
        }

        protected void _SetEdgeStart (PointF value)
        {
            // Only StartPoint changes. The next Reset puts it back to Center + Radius.
            StartPoint = value;
        }

        protected void _SetEdgeEnd (PointF value)
        {
            IvProp0 ("EdgeHitRadius");
            IvProp0 ("Center");
            IvProp0 ("Radius");
            // This is half the interior angle, the base angle of the isosceles triangle formed by
            // the center and one edge. For n = 4 it is π/4.
            var angle = ((Math.PI - Math.PI * 2d / EdgeNumber) / 2);
            var cos = (float)Math.Cos (angle);
            var sin = (float)Math.Sin (angle);
            // The chord is rotated by the base angle and divided by 2·cos, which gives the radius
            // vector from the center to EdgeStart. For n = 4, start (1,0) and end (0,-1): v =
            // (1,1) → (1.414,0) → (1,0), so the center is (0,0).
            var v = EdgeStart - value;
            v = new VectorF (v.X * cos + v.Y * sin, v.Y * cos - v.X * sin);
            v /= cos * 2;
            // The derived radius points at a vertex, so edge-touching mode is switched off to keep
            // Reset consistent with it.
            edgehitradius = false;
            center = EdgeStart - v;
            radius = v;
            IvProp1 ("EdgeHitRadius");
            IvProp1 ("Center");
            IvProp1 ("Radius");
            Reset ();
        }

        protected void Reset ()
        {
            // The vertex vector begins as Radius and is then rotated one step, 2π/n, for each
            // edge.
            var r = Radius;
            var step = Math.PI * 2d / EdgeNumber;
            // In edge-touching mode the vector is turned by half a step and lengthened by 1/cos,
            // so the midpoint of the first edge lands exactly at Center + Radius.
            if (EdgeHitRadius) {
                var cos = (float)Math.Cos (-step / 2);
                var sin = (float)Math.Sin (-step / 2);
                r = new VectorF (r.X * cos + r.Y * sin, r.Y * cos - r.X * sin);
                r /= cos;
            }
            var cos1 = (float)Math.Cos (step);
            var sin1 = (float)Math.Sin (step);
            StartPoint = Center + r;
            // Edge i ends at the vertex after its start. With n = 4, radius (1,0) and center
            // (0,0), the ends are (0,-1), (-1,0), (0,1) and (1,0), so the last edge returns to the
            // start point.
            for (int i = 0; i < EdgeNumber; i++) {
                r = new VectorF (r.X * cos1 + r.Y * sin1, r.Y * cos1 - r.X * sin1);
                items[i].EndPoint = Center + r;
            }
        }
        #endregion // private
    }
}
