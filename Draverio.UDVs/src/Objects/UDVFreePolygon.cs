/*
 * Keeps the ordered vertex list of a free-form polygon, reports each edit through
 * CollectionChanged, and carries the vertices to a WPF Polygon, to editing control points, to
 * another instance and to XML. The list is the one piece of state every member works on. Clear,
 * Add, Remove, Replace and both Load overloads change it and raise an event, while Apply,
 * GetControlPoints and Save only read it. Apply, Save and both Load overloads call the base shape
 * first, so shared shape settings are handled before the vertices.
 */
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.Common.Collection;
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;

namespace Draverio.UDVs.Objects
{
    public class UDVFreePolygon : UDVShape, IUDVFreePolygon
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Starts with one default point, so a new polygon, including one made by Create, has Count
        /// 1 until Clear or a Load replaces the list.
        /// </summary>
        private List<IUDVPoint> points = new List<IUDVPoint> {new UDVPoint()};
        /// <summary>
        /// Returns the list itself, so edits made through it change the shape but raise no
        /// CollectionChanged, unlike Add, Remove, Replace and Clear.
        /// </summary>
        public IList<IUDVPoint> Points => points;

        public int Count => points.Count();
        /// <summary>
        /// An out-of-range index such as -1 or Count yields null instead of throwing.
        /// </summary>
        public IUDVPoint this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                    return null;
                return points[id];
            }
        }

        public void Clear()
        {
            // Copies the points before clearing so the Remove event can still list every removed
            // item from index 0; an empty list still raises the event, with no items.
            var old = points.ToList();
            points.Clear();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old, 0));
        }
        public void Add(IUDVPoint point)
        {
            points.Add(point);
            // Count - 1 is the index of the point just appended: adding to 3 points reports index
            // 3.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, point, Count - 1));
        }
        public void Remove(IUDVPoint point)
        {
            // IndexOf finds only the first equal entry, so with duplicates one call removes one; a
            // point not in the list changes nothing and raises no event.
            int i = points.IndexOf(point);
            if (i < 0)
                return;
            points.RemoveAt(i);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, point, i));
        }

        public void Replace(int i, IUDVPoint point)
        {
            // An index outside 0..Count-1 is ignored without an event.
            if (i < 0 || i >= Count)
                return;
            var orig = points[i];
            points[i] = point;
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, point, orig, i));
        }

        public override void Apply(Shape wpfshape)
        {
            base.Apply(wpfshape);
            // Shapes that are not a Polygon get only the base settings.
            if (!(wpfshape is Polygon))
                return;
            var p = wpfshape as Polygon;
            // Rebuilds the WPF points on every call, so they end up as exactly one entry per
            // stored point, in list order.
            p.Points.Clear();
            foreach (var x in points)
            {
                // A null point or coordinate becomes 0, so a point with only X = 5 is drawn at (5,
                // 0).
                p.Points.Add(new System.Windows.Point(x?.X?.Value ?? 0f, x?.Y?.Value ?? 0f));
            }
        }

        public override IEnumerable<IUDVShapeControlPoint> GetControlPoints()
        {
            // Yields lazily one Point control point per vertex, tagged with its list index i,
            // reading the list as the caller enumerates.
            for (int i = 0; i < points.Count(); i++)
            {
                var p = points[i];
                yield return new UDVShapeControlPoint(this, Enum_UDVShapeControlPoint.Point, i) { X = p.X, Y = p.Y };
            }
        }

        public override IEnumerable<IUDVShapeDashLine> GetDashLines()
        {
            yield break;
        }

        public override IUDVObject Create()
        {
            return new UDVFreePolygon();
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            // A source of another type gets only the base copy and leaves the points as they were.
            if (!(_that is UDVFreePolygon))
                return;
            UDVFreePolygon that = _that as UDVFreePolygon;
            points.Clear();

            foreach (var v in that.Points)
            {
                // Each point and its coordinates are cloned, so the copy shares none with the source.
                points.Add(v == null ? null : new UDVPoint() { X = v.X?.Clone(), Y = v.Y?.Clone() });
            }

            // One Reset follows the whole rebuild instead of an event per point.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // Writes one UDVPoint entry per point, in list order; a null X or Y is left out, so on
            // load that coordinate keeps what a new UDVPoint holds.
            foreach (var p in points)
            {
                var xp = xe.AddC("UDVPoint");
                if (p.X != null)
                    xp.SetV("X", p.X.ToString());
                if (p.Y != null)
                    xp.SetV("Y", p.Y.ToString());
            }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);

            points.Clear();
            // Only direct children named UDVPoint become points, in document order; other children
            // and unknown attributes are skipped. Three such children give Count 3, and none give
            // an empty list rather than the single default point of a new instance.
            foreach (XElement xp in xe.Elements())
            {
                if (xp.Name.LocalName.Equals("UDVPoint"))
                {
                    UDVPoint myp = new UDVPoint();
                    foreach (XAttribute xa in xp.Attributes())
                    {
                        switch (xa.Name.LocalName)
                        {
                            case "X": myp.X = UDVValue<float>.Parse(xa.Value); break;
                            case "Y": myp.Y = UDVValue<float>.Parse(xa.Value); break;
                        }
                    }
                    points.Add(myp);
                }
            }

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
