/*
 * Holds the ordered points of an open polyline and works like the free polygon beside it: the
 * point list is the shared state, edit methods raise CollectionChanged, and Apply, control points,
 * copying and XML all read or rebuild that same list. The differences are that Apply targets a WPF
 * Polyline and Clear announces a Reset rather than a Remove. Apply, Save and both Load overloads
 * run the base shape step before touching the points.
 */
using Draverio.Common.UDVs;
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using Draverio.Common.Collection;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Collections.Specialized;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    // 存储一组点的折线
    public class UDVPolyline : UDVShape, IUDVPolyline
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// One default point is present from construction, so Count is 1 before any Load or Clear.
        /// </summary>
        private List<IUDVPoint> points = new List<IUDVPoint> {new UDVPoint()};
        /// <summary>
        /// Exposes the live list; changes made through it bypass the events that Add, Remove,
        /// Replace and Clear raise.
        /// </summary>
        public IList<IUDVPoint> Points => points;
        public int Count => points.Count();
        /// <summary>
        /// Returns null rather than throwing for an index below 0 or at or past Count.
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
            points.Clear();
            // Reset carries no removed items, so listeners must reread the whole list.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public void Add(IUDVPoint p)
        {
            points.Add(p);
            // The reported index is where the new point landed: with 2 points before the call it
            // is 2.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, p, Count - 1));
        }
        public void Remove(IUDVPoint p)
        {
            // Only the first matching entry goes; a point that is absent leaves the list and
            // listeners untouched.
            int i = points.IndexOf(p);
            if (i < 0)
                return;
            points.RemoveAt(i);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, p, i));
        }
        public void Replace(int i, IUDVPoint p)
        {
            // Out-of-range indexes return quietly without changing anything.
            if (i < 0 || i >= Count)
                return;
            var op = points[i];
            points[i] = p;
            // Listeners get the new point, the one it displaced and their shared index.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, p, op, i));
        }
        public override IEnumerable<IUDVShapeControlPoint> GetControlPoints()
        {
            // Evaluated lazily; each point yields a control point carrying its index, fetched
            // through the indexer.
            for(int i=0;i<Count;i++)
            {
                yield return new UDVShapeControlPoint(this, Enum_UDVShapeControlPoint.Point, i) { X = this[i].X, Y = this[i].Y };
            }
        }
        public override IEnumerable<IUDVShapeDashLine> GetDashLines()
        {
            yield break;
        }
        public override void Apply(Shape wpfshape)
        {
            base.Apply(wpfshape);
            // Only a Polyline receives the points; any other shape keeps just what the base
            // applied.
            if (!(wpfshape is Polyline))
                return;
            var p = wpfshape as Polyline;
            p.Points.Clear();
            foreach (var x in points)
            {
                // Missing points or coordinates draw at 0, so a point with only Y = 3 lands at (0,
                // 3).
                p.Points.Add(new System.Windows.Point(x?.X?.Value ?? 0f, x?.Y?.Value ?? 0f));
            }
        }

        public override IUDVObject Create()
        {
            // The new object holds one default point until a Load fills it.
            return new UDVPolyline();
        }

        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            // A source of another type leaves this polyline's points unchanged.
            if (!(_that is UDVPolyline))
                return;
            UDVPolyline that = _that as UDVPolyline;
            points.Clear();

            foreach(var v in that.Points)
            {
                // Each point and its coordinates are cloned, so the copy shares none with the source.
                points.Add(v == null ? null : new UDVPoint() { X = v.X?.Clone(), Y = v.Y?.Clone() });
            }

            // A single Reset announces the whole rebuilt list.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // Emits one UDVPoint entry per point in order, skipping any null coordinate, which the
            // XML Load then leaves at a new UDVPoint's default.
            foreach(var p in points)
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
            // Only direct UDVPoint children are read, in order; other elements and attributes
            // besides X and Y are ignored. An element with no UDVPoint children yields an empty
            // list, not one default point.
            foreach(XElement xp in xe.Elements())
            {
                if(xp.Name.LocalName.Equals("UDVPoint"))
                {
                    UDVPoint myp = new UDVPoint();
                    foreach(XAttribute xa in xp.Attributes())
                    {
                        switch(xa.Name.LocalName)
                        {
                            case "X":myp.X = UDVValue<float>.Parse(xa.Value); break;
                            case "Y":myp.Y = UDVValue<float>.Parse(xa.Value); break;
                        }
                    }
                    points.Add(myp);
                }
            }

            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
