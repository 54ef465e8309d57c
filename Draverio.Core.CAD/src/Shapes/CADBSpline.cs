/*
 * Holds a B-spline as an ordered list of control points, plus a chain of straight lines joining
 * neighbouring points that serves as the editing polygon. The control points come from DXF group
 * codes, SPD shape data, XML or direct edits. Every point edit updates the matching polygon line
 * and drops the sampled curve. Queries such as Length, Bounds and the point searches first call
 * MakeDistCounterNotNull, which samples the curve with BSplineDrawer and builds the distance and
 * per-axis fragment caches from that sample. Property changes are wrapped in IvProp0/IvProp1
 * pairs, and point-list changes raise ControlPointsChanged with a Reset action.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.IO.Dxfs;
using Draverio.Core.CAD.IO.Spds;
using Draverio.Core.CAD.Shapes.Commands;
using Draverio.GL.Shapes;
using System.Collections.Specialized;
using System.Linq;
using System;
using Draverio.Common.CAD;
using Draverio.Common.MessageBoxs;
using static Draverio.Common.App;
using Draverio.Common.Properties;

namespace Draverio.Core.CAD.Shapes
{

    public class CADBSpline : CADObject, ICADBSpline
    {
        public static CADBSpline CreateFromDxf(DxfEntities entities)
        {
            CADBSpline spline = new CADBSpline();
            List<float> fxs = new List<float>();
            List<float> fys = new List<float>();
            List<float> cxs = new List<float>();
            List<float> cys = new List<float>();
            // DXF group codes 10/20 carry control-point X/Y and 11/21 carry fit-point X/Y; each
            // value is collected into its own list in arrival order.
            entities.ForEachAttributes<double>((_code, _value) =>
            {
                switch (_code)
                {
                    case 10: cxs.Add((float)_value); break;
                    case 20: cys.Add((float)_value); break;
                    case 11: fxs.Add((float)_value); break;
                    case 21: fys.Add((float)_value); break;
                }
                return false;
            });
            // Control points win whenever any code-10 value exists; fit points are used only
            // otherwise and are stored in the same ControlPoints list with FitToControlPoints set
            // to true. X and Y are paired by index and stop at the shorter list: for example, 3 X
            // values with 2 Y values give 2 points. On a new spline every point goes through
            // AddControlPoint, which also builds the polygon lines.
            if (cxs.Count() > 0)
            {
                spline.FitToControlPoints = false;
                for (int i = 0; i < cxs.Count(); i++)
                {
                    if (i >= cys.Count()) break;
                    if (i >= spline.ControlPoints.Count()) spline.AddControlPoint(new PointF(cxs[i], cys[i]));
                    else spline.SetControlPoint(i, new PointF(cxs[i], cys[i]));
                }
            }
            else
            {
                spline.FitToControlPoints = true;
                for (int i = 0; i < fxs.Count(); i++)
                {
                    if (i >= fys.Count()) break;
                    if (i >= spline.ControlPoints.Count()) spline.AddControlPoint(new PointF(fxs[i], fys[i]));
                    else spline.SetControlPoint(i, new PointF(fxs[i], fys[i]));
                }
            }
            return spline;
        }
        public static CADBSpline CreateFromSpd(ISpdShapeInfo info)
        {
            CADBSpline spline = new CADBSpline();
            // Any info that is not an SpdSpline yields an empty spline with default flags.
            if (info is SpdSpline)
            {
                var temp = (SpdSpline)info;
                if (temp.ControlPoints.Count() > 0)
                {
                    spline.FitToControlPoints = false;
                    for (int i = 0; i < temp.ControlPoints.Count(); i++)
                    {
                        var cp = temp.ControlPoints[i];
                        if (i >= spline.ControlPoints.Count()) spline.AddControlPoint(cp);
                        else spline.SetControlPoint(i, cp);
                    }
                }
                else
                {
                    spline.FitToControlPoints = true;
                    for (int i = 0; i < temp.FitPoints.Count(); i++)
                    {
                        var fp = temp.FitPoints[i];
                        if (i >= spline.ControlPoints.Count()) spline.AddControlPoint(fp);
                        else spline.SetControlPoint(i, fp);
                    }
                }
            }
            return spline;
        }
        public override string ToString()
        {
            return string.Format("CAD B-Spline[{0}]", controlpoints.Count());
        }

        /// <summary>
        /// Ordered points, and one CADLine per consecutive pair in auxiliaryline, so n points give
        /// n-1 lines.
        /// </summary>
        private List<PointF> controlpoints = new List<PointF>();
        private CADSequence auxiliaryline = new CADSequence();
        private Enum_CADBSplineFlag flag;
        private VectorF startdirection;
        private VectorF enddirection;
        private bool fittocontrolpoints;
        /// <summary>
        /// pts holds the sampled curve as interleaved x,y floats; the three lists below are derived
        /// from it. All four are built lazily and discarded together.
        /// </summary>
        protected GLNURBPoints pts;
        protected List<CADPointDistCounter> distctrs;
        protected List<CADPointFragment> fragxs;
        protected List<CADPointFragment> fragys;

        public override string Name { get { return Resources.MC_Spline; } }
        public override string XName { get { return "Spline"; } }

        public IList<PointF> ControlPoints { get { return controlpoints; } }
        public CADSequence AuxiliaryLine { get { return auxiliaryline; } }
        ICADObject ICADBSpline.AuxiliaryLine { get { return AuxiliaryLine; } }

        public Enum_CADBSplineFlag Flag
        {
            get { return flag; }
            set { IvProp0("Flag"); flag = value; IvProp1("Flag"); }
        }
        public override PointF StartPoint
        {
            // FirstOrDefault returns a default PointF when there are no points, and the setter
            // below does nothing in that case.
            get { return controlpoints.FirstOrDefault(); }
            set
            {
                if (controlpoints.Count() > 0)
                {
                    IvProp0("StartPoint");
                    // This writes the list directly, then refreshes the first auxiliary segment
                    // and drops the cached curve.
                    controlpoints[0] = value;
                    if (auxiliaryline.GetItemsCount() > 0) auxiliaryline.GetItem(0).StartPoint = value;
                    InvalidateDistCounter();
                    IvProp1("StartPoint");
                }
            }
        }
        public override PointF EndPoint
        {
            get { return controlpoints.LastOrDefault(); }
            set
            {
                if (controlpoints.Count() > 0)
                {
                    IvProp0("EndPoint");
                    controlpoints[controlpoints.Count() - 1] = value;
                    int last = controlpoints.Count() - 2;
                    if (last >= 0 && last < auxiliaryline.GetItemsCount()) auxiliaryline.GetItem(last).EndPoint = value;
                    InvalidateDistCounter();
                    IvProp1("EndPoint");
                }
            }
        }
        /// <summary>
        /// Overwritten by MakeDistCounterNotNull whenever the curve is resampled, so a value set
        /// here lasts only until the next rebuild.
        /// </summary>
        public override VectorF StartDirection
        {
            get { return startdirection; }
            set { IvProp0("StartDirection"); startdirection = value; IvProp1("StartDirection"); }
        }
        public override VectorF EndDirection
        {
            get { return enddirection; }
            set { IvProp0("EndDirection"); enddirection = value; IvProp1("EndDirection"); }
        }
        public bool FitToControlPoints
        {
            get { return fittocontrolpoints; }
            set { IvProp0("FitToControlPoints"); fittocontrolpoints = value; IvProp1("FitToControlPoints"); }
        }
        public override double Length
        {
            get
            {
                MakeDistCounterNotNull();
                // The last distance counter carries the accumulated distance along the whole
                // sampled curve.
                return distctrs.LastOrDefault().Dist;
            }
        }
        public override RectF Bounds
        {
            get
            {
                MakeDistCounterNotNull();
                return CADPointMap.GetBounds(distctrs);
            }
        }
        public override ICADObject Clone()
        {
            CADBSpline temp = new CADBSpline();
            temp.Load(this);
            return temp;
        }
        public override void Load(ICADObject that)
        {
            base.Load(that);
            if (!(that is CADBSpline)) return;
            CADBSpline temp = (CADBSpline)that;
            // ToList gives this spline its own list, so later edits do not reach the source. The
            // directions are not copied; they are recomputed when the curve is next sampled.
            controlpoints = temp.controlpoints.ToList();
            auxiliaryline = temp.auxiliaryline.Clone() as CADSequence;
            this.flag = temp.flag;
            this.fittocontrolpoints = temp.fittocontrolpoints;
            InvalidateDistCounter();
        }
        public override void Save(XElement xe)
        {
            base.Save(xe);
            var xcps = new XElement("ControlPoints");
            // Only Flag, FitToControlPoints and the control points are written; the polygon is
            // rebuilt from the points on load.
            xe.SetI("Flag", (int)flag);
            xe.SetB("FitToControlPoints", fittocontrolpoints);
            xe.Add(xcps);
            foreach (var cp in controlpoints)
            {
                xcps.Add(PointF.GetData(cp, "Point"));
            }
        }
        public override void Load(XElement xe)
        {
            base.Load(xe);
            foreach (var attr in xe.Attributes())
            {
                switch (attr.Name.LocalName)
                {
                    case "Flag":
                        // An unparsable or missing Flag keeps the current value.
                        try { flag = (Enum_CADBSplineFlag)int.Parse(attr.Value); }
                        catch (Exception) { }
                        break;
                    case "FitToControlPoints":
                        // bool.TryParse sets the field to false when the text is not a valid
                        // boolean.
                        bool.TryParse(attr.Value, out fittocontrolpoints);
                        break;
                }
            }
            foreach (var xe2 in xe.Elements())
            {
                if (xe2.Name.LocalName == "ControlPoints")
                {
                    XElement[] xes2 = xe2.Elements("Point").ToArray();
                    for (int i = 0; i < xes2.Length; i++)
                    {
                        PointF temp = PointF.LoadData(xes2[i]);
                        if (i < controlpoints.Count()) SetControlPoint(i, temp);
                        else AddControlPoint(temp);
                    }
                }
            }
        }
        public event NotifyCollectionChangedEventHandler ControlPointsChanged;
        public void AddControlPoint(PointF p)
        {
            // StartPoint changes only when the first point arrives, while EndPoint changes on
            // every append.
            if (controlpoints.Count() == 0) IvProp0("StartPoint");
            IvProp0("EndPoint");
            controlpoints.Add(p);
            // From the second point on, each append adds one line from the previous last point to
            // the new one.
            if (controlpoints.Count() >= 2)
            {
                CADLine line = new CADLine();
                line.StartPoint = controlpoints[controlpoints.Count() - 2];
                line.EndPoint = controlpoints[controlpoints.Count() - 1];
                auxiliaryline.AddItem(line);
            }
            InvalidateDistCounter();
            if (controlpoints.Count() == 1) IvProp1("StartPoint");
            IvProp1("EndPoint");
            if (ControlPointsChanged != null) ControlPointsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public void RemoveControlPoint(int i)
        {
            // With three or fewer points the removal is ignored, so this method never takes a
            // spline below three points.
            if (controlpoints.Count() <= 3)
            {
                return;
            }
            IvProp0("EndPoint");
            controlpoints.RemoveAt(i);
            // Removal shifts later indexes, so the whole polygon is rebuilt rather than patched.
            UpdateAuxiliaryLine();
            InvalidateDistCounter();
            IvProp1("EndPoint");
            if (ControlPointsChanged != null) ControlPointsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public void SetControlPoint(int i, PointF p)
        {
            if (i == 0) IvProp0("StartPoint");
            if (i == controlpoints.Count() - 1) IvProp0("EndPoint");
            controlpoints[i] = p;
            // Index 0 moves the first line's start, and any other index moves the end of line i-1.
            // The count checks allow this call while the polygon has fewer lines than expected. An
            // index outside the list throws from the list indexer.
            if (i == 0)
            {
                if (i < auxiliaryline.GetItemsCount()) auxiliaryline.GetItem(0).StartPoint = p;
            }
            else
            {
                if (i - 1 < auxiliaryline.GetItemsCount()) auxiliaryline.GetItem(i - 1).EndPoint = p;
            }
            InvalidateDistCounter();
            if (i == 0) IvProp1("StartPoint");
            if (i == controlpoints.Count() - 1) IvProp1("EndPoint");
            if (ControlPointsChanged != null) ControlPointsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        /// <summary>
        /// Lets code that edits the ControlPoints list directly raise the same Reset notification
        /// as the methods above.
        /// </summary>
        public void InvokeControlPointChanged()
        {
            if (ControlPointsChanged != null) ControlPointsChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        protected void UpdateAuxiliaryLine()
        {
            // Replaces the sequence object itself, so any reference taken earlier from
            // AuxiliaryLine keeps the old lines.
            auxiliaryline = new CADSequence();
            for (int i = 1; i < controlpoints.Count(); i++)
            {
                CADLine temp = new CADLine();
                temp.StartPoint = controlpoints[i - 1];
                temp.EndPoint = controlpoints[i];
                auxiliaryline.AddItem(temp);
            }
        }
        public void MakeDistCounterNotNull()
        {
            if (pts == null)
            {
                BSplineDrawer drawer = new BSplineDrawer();
                pts = new GLNURBPoints(3, 0, false);
                drawer.Draw(this, pts);
                // Two sampled points (4 floats) are needed for directions: start is the second
                // point minus the first, and end is the last point minus the one before it. For
                // example, with data starting 0,0,1,2 the start direction is (1,2).
                if (pts.Data.Count >= 4)
                {
                    float temp0, temp1, temp2, temp3;
                    temp0 = pts.Data[0]; temp1 = pts.Data[1];
                    temp2 = pts.Data[2]; temp3 = pts.Data[3];
                    startdirection = new PointF(temp2, temp3) - new PointF(temp0, temp1);
                    temp0 = pts.Data[pts.Data.Count - 4]; temp1 = pts.Data[pts.Data.Count - 3];
                    temp2 = pts.Data[pts.Data.Count - 2]; temp3 = pts.Data[pts.Data.Count - 1];
                    enddirection = new PointF(temp2, temp3) - new PointF(temp0, temp1);
                }
            }
            // Each cache is filled from pts, so pts must be built first; a cache that is already
            // present is left as is.
            if (distctrs == null)
            {
                distctrs = new List<CADPointDistCounter>();
                CADPointMap.CreateDistCtrs(pts, distctrs);
            }
            if (fragxs == null)
            {
                fragxs = new List<CADPointFragment>();
                CADPointMap.CreateFragXs(pts, fragxs);
            }
            if (fragys == null)
            {
                fragys = new List<CADPointFragment>();
                CADPointMap.CreateFragYs(pts, fragys);
            }
        }
        protected void InvalidateDistCounter()
        {
            // Lists are cleared and the sample disposed before nulling, so the next query rebuilds
            // everything from the current points.
            if (distctrs != null) distctrs.Clear();
            if (fragxs != null) fragxs.Clear();
            if (fragys != null) fragys.Clear();
            if (pts != null) pts.Dispose();
            distctrs = null;
            fragxs = null;
            fragys = null;
            pts = null;
        }
        public override PointF GetPointOfDist(double dist)
        {
            MakeDistCounterNotNull();
            // Binary search over the cumulative distances sampled from the curve.
            return CADPointMap.BinarySearchPointOfDist(distctrs, dist);
        }
        public override IEnumerable<PointF> GetPointsOfX(float x)
        {
            MakeDistCounterNotNull();
            return CADPointMap.BinarySearchPointsOfX(this.pts, this.fragxs, x);
        }
        public override IEnumerable<PointF> GetPointsOfY(float y)
        {
            MakeDistCounterNotNull();
            return CADPointMap.BinarySearchPointsOfY(this.pts, this.fragys, y);
        }

        public override IEnumerable<ICADMouseAction> GetMouseEnabledActions(ICAD cad)
        {
            // One mouse action per control point, each bound to that point's index.
            for (int i = 0; i < controlpoints.Count(); i++)
                yield return new CADMouseAction(new CADChangeControlPointProperty(cad, this, i));
        }

        public override IEnumerable<ICADObject> GetEditingAuxiliaries()
        {
            // The polygon lines are shown as helpers while editing.
            return AuxiliaryLine.Items;
        }
    }
}
