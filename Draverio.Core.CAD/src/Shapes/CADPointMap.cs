/*
 * Represents a polyline stored as a flat list of floats, four per segment (x0, y0, x1, y1), and
 * grouped into fragments of float offsets. The static helpers build the lookup tables that the
 * rest of the class uses: a running-length table for locating a point at a given travelled
 * distance, and direction runs along X or Y so that a bisection can find where a vertical or
 * horizontal line crosses the path. The instance keeps that length table only as a lazy cache,
 * `distctrs`. The cache is built from `data` and `fragments` on first use, and every operation
 * that moves or replaces the data sets it back to null. Geometry changes rescale or transform the
 * data in place and then raise `DataChanged`. Persistence writes the data as invariant-culture
 * text with fragment elements and reads them back by element name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;

namespace Draverio.Core.CAD.Shapes
{
    /// <summary>
    /// 描绘点位图形.
    /// </summary>
    public abstract class CADPointMap : CADObject, ICADPointMap
    {
        /// <summary>
        /// 构建影响距离查找表.
        /// </summary>
        public static void CreateDistCtrs (Draverio.GL.Shapes.GLPoints pts, IList<CADPointDistCounter> distctrs)
        {
            // Each counter's Dist is the running total up to the end of its own segment, not the
            // segment's own length. For segments (0,0)-(3,4) and (3,4)-(3,10) the table holds 5
            // and then 11. Trailing floats that don't fill a group of four are skipped.
            double length = 0;
            distctrs.Clear ();
            for (int i = 0; i + 3 < pts.Data.Count; i += 4) {
                var x0 = pts.Data[i];
                var y0 = pts.Data[i + 1];
                var x1 = pts.Data[i + 2];
                var y1 = pts.Data[i + 3];
                var p0 = new PointF (x0, y0);
                var p1 = new PointF (x1, y1);
                var v = p1 - p0;
                length += v.Length;
                var dc = new CADPointDistCounter ();
                dc.P0 = p0;
                dc.P1 = p1;
                dc.Dist = length;
                distctrs.Add (dc);
            }
        }

        /// <summary>
        /// 创建片段数组（按X轴).
        /// </summary>
        public static void CreateFragXs (Draverio.GL.Shapes.GLPoints pts, IList<CADPointFragment> fragxs)
        {
            // Consecutive segments are grouped into runs whose x either never decreases or always
            // decreases. DataStart and DataCount count floats, not points. For segment x-spans
            // 0→2, 2→5 and 5→3, this gives (start 0, count 8, FORWARD) and (start 8, count 4,
            // BACKWARD).
            var iprev = 0;
            bool iswringprev = false;
            fragxs.Clear ();
            // 批量处理
            for (int i = 0; i + 3 < pts.Data.Count; i += 4) {
                // 第一个点的X坐标
                var x0 = pts.Data[i + 0];
                var x1 = pts.Data[i + 2];
                var iswring = x1 >= x0;
                // At i == 0 `iprev` is not below `i`, so the first segment only seeds
                // `iswringprev` and can never close a fragment by itself.
                if (iprev < i) {
                    // 方向不同则为新段开始
                    if (iswring != iswringprev) {
                        // 生成之前段
                        var fragx = new CADPointFragment ();
                        fragx.DataStart = iprev;
                        fragx.DataCount = i - iprev;
                        fragx.Flag = !iswringprev ? Enum_CADPointFragmentFlag.BACKWARD : Enum_CADPointFragmentFlag.FORWARD;
                        fragxs.Add (fragx);
                        iprev = i;
                    }
                }
                iswringprev = iswring;
            }
            // Closes the last open run, which reaches to the end of the data including any
            // leftover floats. With no data `iprev` equals the count, so no fragment is produced.
            if (iprev < pts.Data.Count) {
                var fragx = new CADPointFragment ();
                fragx.DataStart = iprev;
                fragx.DataCount = pts.Data.Count - iprev;
                fragx.Flag = !iswringprev ? Enum_CADPointFragmentFlag.BACKWARD : Enum_CADPointFragmentFlag.FORWARD;
                fragxs.Add (fragx);
            }
        }

        /// <summary>
        /// 创建片段数组（按y轴).
        /// </summary>
        public static void CreateFragYs (Draverio.GL.Shapes.GLPoints pts, IList<CADPointFragment> fragys)
        {
            // Follows the same run logic as CreateFragXs, but compares y values and uses the
            // LOOPFORWARD and LOOPBACKWARD flags.
            var iprev = 0;
            bool iswringprev = false;
            fragys.Clear ();
            // 批量处理
            for (int i = 0; i + 3 < pts.Data.Count; i += 4) {
                // 第一个点的Y坐标
                var y0 = pts.Data[i + 1];
                var y1 = pts.Data[i + 3];
                var iswring = y1 >= y0;
                if (iprev < i) {
                    // 方向不同则为新段开始
                    if (iswring != iswringprev) {
                        // 生成之前段
                        var fragy = new CADPointFragment ();
                        fragy.DataStart = iprev;
                        fragy.DataCount = i - iprev;
                        fragy.Flag = !iswringprev ? Enum_CADPointFragmentFlag.LOOPBACKWARD : Enum_CADPointFragmentFlag.LOOPFORWARD;
                        fragys.Add (fragy);
                        iprev = i;
                    }
                }
                iswringprev = iswring;
            }
            if (iprev < pts.Data.Count) {
                var fragy = new CADPointFragment ();
                fragy.DataStart = iprev;
                fragy.DataCount = pts.Data.Count - iprev;
                fragy.Flag = !iswringprev ? Enum_CADPointFragmentFlag.LOOPBACKWARD : Enum_CADPointFragmentFlag.LOOPFORWARD;
                fragys.Add (fragy);
            }
        }

        /// <summary>
        /// 使用二分搜索搜索特定路程上的点坐标.
        /// </summary>
        public static PointF BinarySearchPointOfDist (IList<CADPointDistCounter> distctrs, double dist)
        {
            // With an empty table the result is a default point, the same value returned when
            // `dist` exceeds the total length.
            if (distctrs.Count () == 0) {
                return new PointF ();
            }
            var a = 0;
            var b = distctrs.Count () - 1;
            // 使用二分法搜索finddist
            while (a + 1 < b) {
                // Narrows [a, b] towards the first counter whose cumulative Dist reaches `dist`.
                // When `mid` falls short, `a` moves past it, so on exit `a` and `b` differ by at
                // most one and both are tested below, `a` first.
                var mid = a + b >> 1;
                if (distctrs[mid].Dist >= dist) {
                    b = mid;
                } else {
                    a = mid + 1;
                }
            }
            var test0 = Math.Min (a, b);
            var test1 = Math.Max (a, b);
            if (test0 >= 0 && test0 < distctrs.Count ()) {
                if (distctrs[test0].Dist >= dist) {
                    // `d` is the distance at the start of this segment, taken as 0 for the first
                    // segment. Interpolation then follows (dist - d) / (e - d). With Dists 5 and
                    // 11 and `dist` 8, the second counter is chosen and the fraction is 3/6, which
                    // gives the segment's midpoint.
                    var d = test0 - 1 >= 0 ? distctrs[test0 - 1].Dist : 0;
                    var e = distctrs[test0].Dist;
                    return distctrs[test0].P0 + (distctrs[test0].P1 - distctrs[test0].P0) * (float)(dist - d) / (float)(e - d);
                }
            }
            if (test1 >= 0 && test1 < distctrs.Count ()) {
                if (distctrs[test1].Dist >= dist) {
                    var d = test1 - 1 >= 0 ? distctrs[test1 - 1].Dist : 0;
                    var e = distctrs[test1].Dist;
                    return distctrs[test1].P0 + (distctrs[test1].P1 - distctrs[test1].P0) * (float)(dist - d) / (float)(e - d);
                }
            }
            return new PointF ();
        }

        /// <summary>
        /// 用搜索方法获取指定X轴坐标的点.
        /// </summary>
        public static IEnumerable<PointF> BinarySearchPointsOfX (Draverio.GL.Shapes.GLPoints pts, IList<CADPointFragment> fragxs, float tx)
        {
            // 使用二分搜索在每个片段中找解
            foreach (var frag in fragxs) {
                // 初始化
                var a = frag.DataStart / 2;
                // Here `a` and `b` are point indices (float offset / 2), spanning from the
                // fragment's first point to its last. A fragment of only two points skips the loop
                // and tests that single pair directly.
                var b = (frag.DataStart + frag.DataCount - 2) / 2;
                var find = false;
                while (b - a > 1) {
                    var mid = (a + b) / 2;
                    var xmid = pts.Data[mid * 2];
                    // A point whose x matches within MathUtil.IsZero is returned as-is, and the
                    // search of this fragment stops there.
                    if (MathUtil.IsZero (tx - xmid)) {
                        var ymid = pts.Data[mid * 2 + 1];
                        find = true;
                        yield return new PointF (xmid, ymid);
                        break;
                    }
                    // In a FORWARD run x grows with the index, so a smaller `tx` lies to the left.
                    // In the other runs the comparison is reversed.
                    if (frag.Flag == Enum_CADPointFragmentFlag.FORWARD) {
                        if (tx < xmid) {
                            b = mid;
                        } else {
                            a = mid;
                        }
                    } else {
                        if (tx > xmid) {
                            b = mid;
                        } else {
                            a = mid;
                        }
                    }
                }
                if (!find) {
                    // a位置则是满足条件的坐标段
                    var x0 = pts.Data[a * 2 + 0];
                    var y0 = pts.Data[a * 2 + 1];
                    var x1 = pts.Data[a * 2 + 2];
                    var y1 = pts.Data[a * 2 + 3];
                    // For a BACKWARD run the pair is swapped so that x0 <= x1, which lets a single
                    // range test below cover both directions.
                    if (frag.Flag == Enum_CADPointFragmentFlag.BACKWARD) {
                        var xx = x0;
                        x0 = x1;
                        x1 = xx;
                        var yy = y0;
                        y0 = y1;
                        y1 = yy;
                    }
                    // 如果位置正确
                    if (tx >= x0 && tx <= x1 && !MathUtil.IsZero (x1 - x0)) {
                        // 获得交点
                        var ty = y0 + (y1 - y0) * (tx - x0) / (x1 - x0);
                        // Linear interpolation: for points (0,0) and (2,4) with `tx` 1, ty = 0 +
                        // 4·1/2 = 2. Each fragment contributes at most one point, and since this
                        // is an iterator nothing is computed until the result is enumerated.
                        yield return new PointF (tx, ty);
                    }
                }
            }
        }

        /// <summary>
        /// 使用搜索方法获取指定Y轴坐标的点.
        /// </summary>
        public static IEnumerable<PointF> BinarySearchPointsOfY (Draverio.GL.Shapes.GLPoints pts, IList<CADPointFragment> fragys, float ty)
        {
            // 使用二分搜索在每个片段中找解
            foreach (var frag in fragys) {
                // 初始化
                var a = frag.DataStart / 2;
                // Uses the same bisection as BinarySearchPointsOfX with the axes swapped: y is
                // searched and x is interpolated.
                var b = (frag.DataStart + frag.DataCount - 2) / 2;
                var find = false;
                while (b - a > 1) {
                    var mid = (a + b) / 2;
                    var ymid = pts.Data[mid * 2 + 1];
                    if (MathUtil.IsZero (ty - ymid)) {
                        var xmid = pts.Data[mid * 2];
                        find = true;
                        yield return new PointF (xmid, ymid);
                        break;
                    }
                    if (frag.Flag == Enum_CADPointFragmentFlag.LOOPFORWARD) {
                        if (ty < ymid) {
                            b = mid;
                        } else {
                            a = mid;
                        }
                    } else {
                        if (ty > ymid) {
                            b = mid;
                        } else {
                            a = mid;
                        }
                    }
                }
                if (!find) {
                    // a位置则是满足条件的坐标段
                    var x0 = pts.Data[a * 2 + 0];
                    var y0 = pts.Data[a * 2 + 1];
                    var x1 = pts.Data[a * 2 + 2];
                    var y1 = pts.Data[a * 2 + 3];
                    // For LOOPBACKWARD the pair is swapped so that y0 <= y1 before the range test.
                    if (frag.Flag == Enum_CADPointFragmentFlag.LOOPBACKWARD) {
                        var xx = x0;
                        x0 = x1;
                        x1 = xx;
                        var yy = y0;
                        y0 = y1;
                        y1 = yy;
                    }
                    // 如果位置正确
                    if (ty >= y0 && ty <= y1 && !MathUtil.IsZero (y1 - y0)) {
                        // For points (0,0) and (4,2) with `ty` 1, tx = 0 + 4·1/2 = 2.
                        var tx = x0 + (x1 - x0) * (ty - y0) / (y1 - y0);
                        yield return new PointF (tx, ty);
                    }
                }
            }
        }

        /// <summary>
        /// 获取影响距离数组的包络矩形.
        /// </summary>
        public static RectF GetBounds (IList<CADPointDistCounter> distctrs)
        {
            if (distctrs.Count () == 0) {
                return RectF.Empty;
            }
            // The first counter adds its start point. Every counter then adds its end point.
            var rtn = RectF.Empty;
            var isfirst = true;
            foreach (var distctr in distctrs) {
                if (isfirst) {
                    rtn.Union (distctr.P0);
                }
                rtn.Union (distctr.P1);
                isfirst = false;
            }
            return rtn;
        }

        /// <summary>ctor.</summary>
        public CADPointMap ()
        {
            // `distctrs` is left null here, so the length table is built lazily on first use. The
            // 0,0,1,1 rectangle is the reference that TransformBoundary rescales from.
            data = new List<float> ();
            fragments = new List<CADPointFragment> ();
            boundary = new RectF (0, 0, 1, 1);
            transform = MatrixF.Identity;
        }

        #region ICADDataObject

        /// <summary>原始数据数组.</summary>
        public IList<float> Data
        {
            get
            {
                // Returns the live list, not a copy.
                return data;
            }
        }
        protected List<float> data;

        /// <summary>影响距离数组（非持久化).</summary>
        protected List<CADPointDistCounter> distctrs;

        /// <summary>影响片段数组.</summary>
        public IList<CADPointFragment> Fragments
        {
            get
            {
                return fragments;
            }
        }
        /// <summary>
        /// Fragment DataStart and DataCount are float offsets into `data`.
        /// </summary>
        protected List<CADPointFragment> fragments;
        #endregion // ICADDataObject

        #region ICADPointMap

        /// <summary>源数据包络矩形.</summary>
        public RectF Boundary
        {
            get
            {
                return boundary;
            }
            set
            {
                // Assigning a rectangle rescales every stored point into it through
                // TransformBoundary, rather than only recording the value.
                TransformBoundary (value);
            }
        }
        protected RectF boundary;

        /// <summary>几何变换矩阵.</summary>
        public MatrixF Transform
        {
            get
            {
                return transform;
            }
            set
            {
                // Only the matrix is stored. The point data is not changed here, unlike
                // TransformData.
                IvProp0 ("Transform");
                transform = value;
                IvProp1 ("Transform");
            }
        }
        private MatrixF transform;
        #endregion // ICADPointMap

        #region ICADCurve

        /// <summary>起点.</summary>
        public override PointF StartPoint
        {
            get
            {
                return startpoint;
            }
            set
            {
                IvProp0 ("StartPoint");
                startpoint = value;
                IvProp1 ("StartPoint");
            }
        }
        private PointF startpoint;

        /// <summary>终点.</summary>
        public override PointF EndPoint
        {
            get
            {
                return endpoint;
            }
            set
            {
                IvProp0 ("EndPoint");
                endpoint = value;
                IvProp1 ("EndPoint");
            }
        }
        private PointF endpoint;

        /// <summary>从起点出发的曲线方向.</summary>
        public override VectorF StartDirection
        {
            get
            {
                return startdirection;
            }
            set
            {
                IvProp0 ("StartDirection");
                startdirection = value;
                IvProp1 ("StartDirection");
            }
        }
        private VectorF startdirection;

        /// <summary>到达终点的曲线方向.</summary>
        public override VectorF EndDirection
        {
            get
            {
                return enddirection;
            }
            set
            {
                IvProp0 ("EndDirection");
                enddirection = value;
                IvProp1 ("EndDirection");
            }
        }
        private VectorF enddirection;

        /// <summary>路程总长度.</summary>
        public override double Length
        {
            get
            {
                // The cumulative Dist of the last counter is the total path length.
                MakeDistCounterNotNull ();
                // The counters are structs, so an empty table gives the default counter and a
                // length of zero.
                return distctrs.LastOrDefault ().Dist;
            }
        }

        /// <summary>获取包络矩形.</summary>
        public override RectF Bounds
        {
            get
            {
                // The box is computed from the cached segments, so it follows the current data
                // rather than the `boundary` field.
                MakeDistCounterNotNull ();
                return GetBounds (distctrs);
            }
        }

        /// <summary>确认距离数组存在（可能再次被创建）.</summary>
        protected void MakeDistCounterNotNull ()
        {
            // An existing table is reused as-is. Only InvalidateDistCounter forces a rebuild.
            if (distctrs != null) {
                return;
            }
            distctrs = new List<CADPointDistCounter> ();
            double length = 0;
            foreach (var frag in fragments) {
                // Walks each fragment's float range four floats at a time. The running length
                // carries on across fragments in list order, so the table matches the one
                // CreateDistCtrs would build over the same segments.
                for (int i = frag.DataStart; i < frag.DataStart + frag.DataCount; i += 4) {
                    var x0 = data[i];
                    var y0 = data[i + 1];
                    var x1 = data[i + 2];
                    var y1 = data[i + 3];
                    var p0 = new PointF (x0, y0);
                    var p1 = new PointF (x1, y1);
                    var v = p1 - p0;
                    length += v.Length;
                    var test = new CADPointDistCounter ();
                    test.P0 = p0;
                    test.P1 = p1;
                    test.Dist = length;
                    distctrs.Add (test);
                }
            }
        }

        /// <summary>销毁距离数组.</summary>
        protected void InvalidateDistCounter ()
        {
            distctrs?.Clear ();
            // Setting the field to null is what makes the next Length, Bounds or GetPointOfDist
            // call rebuild the table.
            distctrs = null;
        }

        /// <summary>获取指定路程上的点坐标.</summary>
        public override PointF GetPointOfDist (double dist)
        {
            MakeDistCounterNotNull ();
            // The table must exist before the search, which is why it is ensured first.
            return BinarySearchPointOfDist (distctrs, dist);
        }

        /// <summary>获取指定X轴的点集.</summary>
        public override IEnumerable<PointF> GetPointsOfX (float x)
        {
            yield break;
        }

        /// <summary>获取指定Y轴的点集.</summary>
        public override IEnumerable<PointF> GetPointsOfY (float y)
        {
            yield break;
        }

        #endregion // ICADCurve

        #region ICADPointMap

        /// <summary>数据是否已改变.</summary>
        public event EventHandler DataChanged;

        /// <summary>触发数据改变事件.</summary>
        protected void IvDataChanged ()
        {
            DataChanged?.Invoke (this, new EventArgs ());
        }

        /// <summary>改变包络矩形.</summary>
        public void TransformBoundary (RectF newboundary)
        {
            // An unchanged rectangle returns early, so no data is touched and no event is raised.
            if (boundary.Equals (newboundary)) {
                return;
            }
            // Each pair is mapped from the old rectangle to the new one. With old (0,0,1,1) and
            // new (10,20,2,4), the point (0.5,0.5) becomes (11,22). This must run before
            // `boundary` is reassigned, because it reads the old origin and size.
            for (int i = 0; i + 1 < data.Count ();i += 2) {
                data[i] = newboundary.X + (data[i] - boundary.X) * newboundary.Width / boundary.Width;
                data[i + 1] = newboundary.Y + (data[i + 1] - boundary.Y) * newboundary.Height / boundary.Height;
            }
            // The points have moved, so the cached lengths are dropped.
            InvalidateDistCounter ();
            boundary = newboundary;
            DataChanged?.Invoke (this, new EventArgs ());
        }

        /// <summary>Moves every data point, the ends and their directions by the matrix; the
        /// boundary becomes the envelope of its moved corners.</summary>
        public void TransformData (MatrixF m)
        {
            // Each (x, y) pair is replaced by its image under `m`.
            for (int i = 0; i + 1 < data.Count (); i += 2) {
                var p = m.Transform (new PointF (data[i], data[i + 1]));
                data[i] = p.X;
                data[i + 1] = p.Y;
            }
            // Transform is called on the field itself, so the stored rectangle is updated in
            // place.
            boundary.Transform (m);
            // These go through the property setters, so each change is bracketed by the IvProp0
            // and IvProp1 calls.
            StartPoint = m.Transform (startpoint);
            EndPoint = m.Transform (endpoint);
            StartDirection = startdirection * m;
            EndDirection = enddirection * m;
            InvalidateDistCounter ();
            DataChanged?.Invoke (this, new EventArgs ());
        }

        #endregion // ICADPointMap

        #region persistence

        /// <summary>载入数据.</summary>
        public override void Load (ICADObject that)
        {
            base.Load (that);
            if (!(that is CADPointMap)) {
                return;
            }
            var test = (CADPointMap)that;
            // ToList gives this object its own lists, so later edits on either object do not show
            // up in the other.
            data = test.data.ToList ();
            fragments = test.fragments.ToList ();
            boundary = test.boundary;
            startpoint = test.startpoint;
            endpoint = test.endpoint;
            startdirection = test.startdirection;
            enddirection = test.enddirection;
            InvalidateDistCounter ();
            DataChanged?.Invoke (this, new EventArgs ());
        }

        /// <summary>
        /// Data is written as one comma-separated list of floats, using the invariant culture's
        /// number format.
        /// </summary>
        public override void Save (XElement xe)
        {
            base.Save (xe);
            // `sb` collects the comma-separated data text, while `e_frags` collects one child
            // element per fragment.
            var sb = new StringBuilder ();
            var e_frags = new XElement ("Fragments");
            foreach (var n in data) {
                if (sb.Length > 0) {
                    sb.Append (',');
                }
                sb.Append (n.ToString (CultureInfo.InvariantCulture));
            }
            foreach (var frag in fragments) {
                var e_frag = new XElement ("Fragment");
                e_frag.SetI ("DataStart", frag.DataStart);
                e_frag.SetI ("DataCount", frag.DataCount);
                // The flag is stored as its integer value and cast back when loaded.
                e_frag.SetI ("Flag", (int)frag.Flag);
                e_frags.Add (e_frag);
            }
            xe.Add (new XElement ("Data", sb.ToString ()));
            xe.Add (e_frags);
            // The element name written here is "Bonudary"; Load reads it straight into the field,
            // since the saved data already lie in that rectangle.
            xe.Add (RectF.GetData (boundary, "Bonudary"));
            xe.Add (MatrixF.GetData (transform, "Transform"));
        }

        /// <summary>
        /// Reads child elements by local name and ignores any names it does not recognise. Because
        /// "Boundary" goes through the property setter, it rescales whatever data has already been
        /// read, so the order of elements affects the result.
        /// </summary>
        public override void Load (XElement xe)
        {
            base.Load (xe);
            foreach (var e in xe.Elements ()) {
                switch (e.Name.LocalName) {
                case "Data":
                    {
                        // Replaces the data outright and drops the cached lengths.
                        var strs = e.Value.Split (',');
                        data.Clear ();
                        InvalidateDistCounter ();
                        foreach (var str in strs) {
                            var n = 0f;
                            // A value that fails to parse is still added, as 0, so the float count
                            // matches the number of comma-separated entries.
                            float.TryParse (str, NumberStyles.Float, CultureInfo.InvariantCulture, out n);
                            data.Add (n);
                        }
                    }
                    break;
                case "Fragments":
                    {
                        // Missing attributes leave a fragment's fields at their defaults. A
                        // non-integer value makes int.Parse throw.
                        fragments.Clear ();
                        InvalidateDistCounter ();
                        foreach (var e_frags in e.Elements ()) {
                            var frag = new CADPointFragment ();
                            foreach (var atr in e_frags.Attributes ()) {
                                switch (atr.Name.LocalName) {
                                case "DataStart":
                                    frag.DataStart = int.Parse (atr.Value);
                                    break;
                                case "DataCount":
                                    frag.DataCount = int.Parse (atr.Value);
                                    break;
                                case "Flag":
                                    frag.Flag = (Enum_CADPointFragmentFlag)int.Parse (atr.Value);
                                    break;
                                }
                            }
                            fragments.Add (frag);
                        }
                    }
                    break;
                case "Bonudary":
                    // Stored straight into the field, with no rescaling of the data.
                    boundary = RectF.LoadData (e);
                    break;
                case "Boundary":
                    // Goes through the setter, which calls TransformBoundary and rescales the
                    // points already loaded.
                    Boundary = RectF.LoadData (e);
                    break;
                case "Transform":
                    // Goes through the setter, so the change is bracketed by IvProp0 and IvProp1.
                    Transform = MatrixF.LoadData (e);
                    break;
                }
            }
        }
        #endregion // persistence
    }
}
