/*
 * Subtracts one closed outline of segments, the cutter, from another and returns the outlines that
 * remain. Cut uses a spatial tree to find every crossing between the two sets of segments. It
 * stores each crossing twice: once keyed by the first model's segment, and once, mirrored, keyed
 * by the cutter's segment. It then traces closed loops that alternate between walking the cutter
 * and walking the first model, switching sides at each crossing, with GetDirection choosing the
 * way to walk and GetCross choosing the next crossing. Each traced loop is relinked, has nearly
 * collinear runs merged, and is kept only if it passes the size and segment-count filters; any
 * exception makes Cut return the first model unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.GL.HitTest;
using Draverio.Common;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// Holds the shape to cut, the cutter and the filter settings that Cut applies to each traced
    /// outline.
    /// </summary>
    public class GL2DModelAlgorithem
    {
        /// <summary>
        /// model0 is the shape being cut and model1 is the cutter whose segments Cut indexes; the
        /// single-argument constructor leaves model1 null.
        /// </summary>
        private GL2DModelPoints model0, model1;

        public GL2DModelAlgorithem(GL2DModelPoints _model0)
        {
            model0 = _model0;
            model1 = null;
        }

        public GL2DModelAlgorithem(GL2DModelPoints _model0, GL2DModelPoints _model1)
        {
            model0 = _model0;
            model1 = _model1;
        }

        public GL2DModelPoints Model0 { get { return model0; } }
        public GL2DModelPoints Model1 { get { return model1; } }

        /// <summary>
        /// Defaults: pieces whose larger bounding-box side is not above 1 are dropped, outlines of
        /// one or two segments are dropped, and neighbouring segments whose directions span at most
        /// 2 degrees are merged.
        /// </summary>
        private float misssize = 1f;
        private bool missline = true;
        private float missangle = 2f;

        /// <summary>
        /// 最小保留尺寸。
        /// </summary>
        public float MissSize { get { return misssize; } set { misssize = value; } }
        /// <summary>
        /// 忽略单线段。
        /// 用于消除无法围出面积的情况。
        /// </summary>
        public bool MissLine { get { return missline; } set { missline = value; } }

        /// <summary>
        /// 最大优化角。
        /// </summary>
        public float MissAngle { get { return missangle; } set { missangle = value; } }

        /// <summary>
        /// 从第一张图中移除第二张图，返回剩余的图形列表。
        /// </summary>
        public IList<GL2DModelPoints> Cut()
        {
            StringBuilder sb = null;
            try
            {
                // Add returns the tree to use next, so the result is reassigned on every
                // insertion.
                GLTree2D tree1 = new GLTree2D();
                // ccs0 maps each model0 segment to its crossings, with S0 the model0 segment and
                // S1 the cutter segment; ccs1 is filled below with mirrored records keyed by
                // cutter segment.
                Dictionary<GLSegment2D, List<GLSegment2D.CrossCouple>> ccs0 = new Dictionary<GLSegment2D, List<GLSegment2D.CrossCouple>>();
                Dictionary<GLSegment2D, List<GLSegment2D.CrossCouple>> ccs1 = new Dictionary<GLSegment2D, List<GLSegment2D.CrossCouple>>();
                HashSet<GLSegment2D> seg_visiteds = new HashSet<GLSegment2D>();
                List<GL2DModelPoints> ret = null;
                HashSet<GLSegment2D.CrossCouple> visiteds;

                foreach (GLSegment2D seg in model1.Segments)
                {
                    tree1 = tree1.Add(seg);
                }

                

                foreach (var seg0 in model0.Segments)
                {

                    RectF seg0box = seg0.Boundary;

                    List<GLSegment2D.CrossCouple> cclist = null;

                    // The tree can report the same segment more than once for one box query, so
                    // the set of seen cutter segments is reset for each model0 segment and repeats
                    // are skipped.
                    seg_visiteds.Clear();

                    // Every cutter segment whose box overlaps seg0's box is tested, and only real
                    // crossings returned by TryGetCrossCouple are kept; the callback returns false
                    // in every case.
                    tree1.ForEach(seg0box, (_obj2d) =>
                    {
                        GLSegment2D seg1 = _obj2d as GLSegment2D;
                        if (seg1 == null)
                            return false;
                        if (seg_visiteds.Contains(seg1))
                            return false;
                        seg_visiteds.Add(seg1);
                        if (cclist == null)
                            cclist = new List<GLSegment2D.CrossCouple>();
                        // At most one crossing is recorded for each pair of segments.
                        if (cclist.FirstOrDefault((_cc) => _cc.S1 == seg1) != null)
                            return false;
                        GLSegment2D.CrossCouple cross = GLSegment2D.CrossCouple.TryGetCrossCouple(seg0, seg1);
                        if(cross == null)
                            return false;
                        cclist.Add(cross);
                        return false;
                    });

                    // Segments without crossings get no key, so tracing only starts on model0
                    // segments that cross the cutter.
                    if (cclist != null && cclist.Count() > 0)
                    {
                        ccs0.Add(seg0, cclist);
                    }
                }

                foreach (var cclist in ccs0.Values)
                {
                    foreach (var cc in cclist)
                    {
                        List<GLSegment2D.CrossCouple> cclist2;
                        if (!ccs1.TryGetValue(cc.S1, out cclist2))
                        {
                            cclist2 = new List<GLSegment2D.CrossCouple>();
                            ccs1.Add(cc.S1, cclist2);
                        }
                        // Each mirrored record swaps S0 and S1 but keeps the same point, so a
                        // lookup by cutter segment in ccs1 yields crossings whose S1 is the model0
                        // segment to walk next.
                        var cc2 = new GLSegment2D.CrossCouple();
                        cc2.S0 = cc.S1;
                        cc2.S1 = cc.S0;
                        cc2.P = cc.P;
                        cclist2.Add(cc2);
                    }
                }

                // ToArray copies the values because RemoveCross can remove keys from ccs0 while
                // this loop runs, which would break a live enumeration of the dictionary.
                foreach (var cclist in ccs0.Values.ToArray())
                {

                    for (int i = 0; i < cclist.Count(); i++)
                    {
                        var cc = cclist[i];

                        // This drops the crossings between one segment of the pair and the
                        // neighbours of the other that lie at the same point. A crossing on a
                        // shared vertex is found by both segments that meet there, and this
                        // leaves one of them. The != test stops a one-segment ring, which is its
                        // own neighbour, from removing its own crossing.
                        if (cc.S0.S0 != cc.S0 && HasCrossAt(ccs0, cc.S0.S0, cc.S1, cc.P))
                        {
                            RemoveCross(ccs0, ccs1, cc.S0.S0, cc.S1);
                        }

                        if (cc.S0.S1 != cc.S0 && HasCrossAt(ccs0, cc.S0.S1, cc.S1, cc.P))
                        {
                            RemoveCross(ccs0, ccs1, cc.S0.S1, cc.S1);
                        }

                        if (cc.S1.S0 != cc.S1 && HasCrossAt(ccs0, cc.S0, cc.S1.S0, cc.P))
                        {
                            RemoveCross(ccs0, ccs1, cc.S0, cc.S1.S0);
                        }

                        if (cc.S1.S1 != cc.S1 && HasCrossAt(ccs0, cc.S0, cc.S1.S1, cc.P))
                        {
                            RemoveCross(ccs0, ccs1, cc.S0, cc.S1.S1);
                        }
                    }
                }

                // With no crossing left, the cutter does not touch model0 and the original model
                // is returned as the only result.
                if (ccs0.Count() <= 0)
                {
                    return new List<GL2DModelPoints>() { model0 };
                }
                else
                {
                    ret = new List<GL2DModelPoints>();
                }

                // visiteds records crossings already used from either side, so no outline is
                // traced twice.
                visiteds = new HashSet<GLSegment2D.CrossCouple>();

                // Each pass traces one output outline from a crossing not yet visited, and the
                // loop ends once every crossing in ccs0 has been visited.
                while (true)
                {
                    GLSegment2D.CrossCouple cc_start = null;
                    foreach (var cclist in ccs0.Values)
                    {
                        foreach (var cc in cclist)
                        {
                            if (!visiteds.Contains(cc))
                                cc_start = cc;
                            if (cc_start != null)
                                break;
                        }
                        if (cc_start != null)
                            break;
                    }

                    if (cc_start == null)
                        break;

                    GL2DModelPoints model = new GL2DModelPoints();

                    // Tracing begins on the cutter: with inward true the walked segment
                    // cc_start.S1 is a cutter segment and lookups go to ccs1. Each switch at a
                    // crossing flips inward and the side being walked.
                    bool inward = true;

                    // The outline is closed when the walk reaches a crossing that is already
                    // visited, normally the one it started from.
                    while(cc_start != null && !visiteds.Contains(cc_start))
                    {
                        bool dir = GetDirection(cc_start, inward);
                        // The crossing and its mirror are both marked, so neither can be picked as
                        // a new start. The mirror is the record under cc_start.S1 whose S1 is
                        // cc_start.S0.
                        visiteds.Add(cc_start);

                        List<GLSegment2D.CrossCouple> cclist1;
                        if ((inward ? ccs1 : ccs0).TryGetValue(cc_start.S1, out cclist1))
                        {
                            GLSegment2D.CrossCouple cc_other = cclist1.FirstOrDefault((_cc) => _cc.S1 == cc_start.S0);
                            if (cc_other != null && !visiteds.Contains(cc_other))
                                visiteds.Add(cc_other);
                        }

                        GLSegment2D seg = cc_start.S1;
                        PointF p0 = cc_start.P;
                        // p1 is the end of seg in the direction of travel: P1 when walking
                        // forward, P0 when walking backward.
                        PointF p1 = dir ? seg.P1 : seg.P0;
                        GLSegment2D seg_first = seg;
                        // first marks the segment entered at the crossing, where only crossings
                        // still ahead of p0 may be taken.
                        bool first = true;

                        while (seg != null)
                        {
                            List<GLSegment2D.CrossCouple> cclist2 = null;
                            GLSegment2D.CrossCouple cc_this = null;

                            // On the entry segment GetCross receives p0, which limits the search
                            // to crossings ahead; on later segments every crossing on the segment
                            // qualifies.
                            if ( (inward ? ccs1 : ccs0).TryGetValue(seg, out cclist2)
                                && (cc_this = GetCross(cc_start, cclist2, seg, first? p0 : null, dir)) != null)
                            {
                                p1 = cc_this.P;
                            }
                            else
                            {
                                // 依照方向行走。
                                if(dir)
                                {
                                    p1 = seg.P1;
                                }
                                else
                                {
                                    p1 = seg.P0;
                                }
                            }

                            // A zero-length piece, such as a crossing sitting exactly at a segment
                            // end, adds no segment.
                            if(p0 != p1)
                            {
                                // The new segment keeps the travel direction when exactly one of
                                // dir and inward is true and is reversed otherwise. For example,
                                // walking model0 forward (dir true, inward false) stores p0 to p1,
                                // while walking the cutter forward (both true) stores p1 to p0.
                                if(dir ^ inward)
                                {
                                    model.Segments.Add(new GLSegment2D()
                                    {
                                        P0 = p0,
                                        P1 = p1,
                                    });
                                }
                                else
                                {
                                    model.Segments.Add(new GLSegment2D()
                                    {
                                        P0 = p1,
                                        P1 = p0,
                                    });
                                }
                            }

                            // Reaching a crossing ends this stretch, and the walk resumes from
                            // that crossing on the other outline.
                            if (cc_this != null)
                            {
                                cc_start = cc_this;
                                inward = !inward;
                                break;
                            }

                            // Returning to the entry segment without meeting a crossing means the
                            // stretch never leaves its outline; the exception ends Cut through the
                            // catch below.
                            if(seg == seg_first && !first)
                            {
                                throw new Exception("没有找到结束交叉。");
                            }

                            p0 = p1;


                            // Both neighbour links are needed to continue, so an open chain raises
                            // an error and Cut falls back to returning model0.
                            if (seg.S0 == null || seg.S1 == null)
                            {
                                throw new Exception(string.Format("多边形未闭合。（所在线段{0}）（是刀具={1})", seg, inward));
                            }

                            // S1 is followed when walking forward and S0 when walking backward, so
                            // neighbours are expected to link P1 to the next segment and P0 to the
                            // previous one.
                            seg = dir ? seg.S1 : seg.S0;
                            first = false;
                        }
                    }

                    // 架立连接
                    {
                        // An outline with no segments is skipped and never added to the result.
                        if(model.Segments.Count() != 0)
                        {
                            var seg_f = model.Segments.FirstOrDefault();
                            var seg_l = model.Segments.LastOrDefault();
                            // The first and last emitted segments must share an endpoint within
                            // 0.001; otherwise the outline is treated as open.
                            if ((seg_f.P0 - seg_l.P0).Length > 0.001 &&
                                (seg_f.P0 - seg_l.P1).Length > 0.001 &&
                                (seg_f.P1 - seg_l.P0).Length > 0.001 &&
                                (seg_f.P1 - seg_l.P1).Length > 0.001)
                            {
                                throw new Exception("多边形未闭合。");
                            }

                            // Links each segment with the one before it, wrapping index 0 to the
                            // last. Segments meeting head to tail get forward links, and any other
                            // pair is linked the other way. This uses exact point equality, not
                            // the 0.001 tolerance above.
                            for(int i = 0; i < model.Segments.Count(); i++)
                            {
                                int j = i - 1;
                                if (j < 0) j += model.Segments.Count();
                                GLSegment2D seg0 = model.Segments[i];
                                GLSegment2D seg1 = model.Segments[j];

                                if(seg0.P0 == seg1.P1)
                                {
                                    seg0.S0 = seg1;
                                    seg1.S1 = seg0;
                                }
                                else
                                {
                                    seg0.S1 = seg1;
                                    seg1.S0 = seg0;
                                }
                            }

                            // 角度消除
                            if (model.Segments.Count() > 3)
                            {
                                // Each segment's direction is measured in degrees with Atan2, from
                                // -180 to 180. A0 and A1 start equal and later widen to the range
                                // of directions that a merged segment covers.
                                List<SegmentMerge> lst = model.Segments.Select((_seg) =>
                                {
                                    SegmentMerge sm = new SegmentMerge() { S = _seg };
                                    sm.A0 = Math.Atan2(_seg.P1.Y - _seg.P0.Y, _seg.P1.X - _seg.P0.X) * 180 / Math.PI;
                                    sm.A1 = sm.A0;
                                    return sm;
                                }).ToList();

                                for (int i = 0; i < lst.Count(); i++)
                                {
                                    int j = i - 1;
                                    if (j < 0) j += model.Segments.Count();

                                    var me0 = lst[j];
                                    var me1 = lst[i];
                                    // IDs 0 to n-1 are unique and merged entries continue from n,
                                    // so the sort order below never treats two entries as equal.
                                    me1.ID = i;

                                    if (me0.S.S0 == me1.S) me0.M0 = me1;
                                    if (me0.S.S1 == me1.S) me0.M1 = me1;
                                    if (me1.S.S0 == me0.S) me1.M0 = me0;
                                    if (me1.S.S1 == me0.S) me1.M1 = me0;
                                }

                                // 计算角度变化
                                foreach (var seg0 in lst)
                                {
                                    // AM is the span of directions covered by a segment and its M0
                                    // neighbour. For directions of 10 and 11.5 degrees it is 1.5,
                                    // which is within the default MissAngle of 2, so the pair
                                    // becomes a merge candidate.
                                    var seg1 = seg0.M0;
                                    seg0.AM = Math.Max(seg0.A1, seg1.A1) - Math.Min(seg0.A0, seg1.A0);
                                }

                                // Candidates are sorted by AM and then ID, so the smallest
                                // direction change is merged first.
                                var lst2 = new SortedSet<SegmentMerge>(lst.Where((_m) => _m.AM <= missangle));

                                // 开始消除小角变化
                                var nseg0 = lst.FirstOrDefault();
                                int newid = lst.Count();

                                while (lst2.Count() > 0)
                                {

                                    var m0 = lst2.FirstOrDefault();
                                    var m00 = m0.M0;
                                    var m01 = m0.M1;
                                    var nm0 = new SegmentMerge();

                                    // Entries are removed before their links or AM change, because
                                    // a SortedSet finds entries by the comparison that AM feeds.
                                    if (m00.AM <= missangle)
                                        lst2.Remove(m00);

                                    if (m0.AM <= missangle)
                                        lst2.Remove(m0);

                                    if (m01.AM <= missangle)
                                        lst2.Remove(m01);

                                    // The merged segment runs from the start of m00 to the end of
                                    // m0 and takes their place between m00.M0 and m01, with its
                                    // direction range being the union of theirs.
                                    nm0.ID = newid++;
                                    nm0.S = new GLSegment2D();
                                    nm0.S.P0 = m00.S.P0;
                                    nm0.S.P1 = m0.S.P1;
                                    nm0.M0 = m00.M0;
                                    nm0.M1 = m01;
                                    nm0.M0.M1 = nm0;
                                    nm0.M1.M0 = nm0;
                                    nm0.A0 = Math.Min(m00.A0, m0.A0);
                                    nm0.A1 = Math.Max(m00.A1, m0.A1);
                                    // Only the merged entry and its following neighbour m01 have a
                                    // new M0, so only their AM values are recomputed and re-added
                                    // when still within the angle.
                                    nm0.AM = Math.Max(nm0.M0.A1, nm0.A1) - Math.Min(nm0.M0.A0, nm0.A0);
                                    m01.AM = Math.Max(m01.M0.A1, m01.A1) - Math.Min(m01.M0.A0, m01.A0);
                                    // The two replaced entries stay in lst with null links, which
                                    // keeps them out of the relinking and the final walk.
                                    m00.M0 = m00.M1 = null; m0.M0 = m0.M1 = null;

                                    if (nm0.AM <= missangle)
                                        lst2.Add(nm0);
                                    if (m01.AM <= missangle)
                                        lst2.Add(m01);
                                    lst.Add(nm0);
                                    // nseg0 is the latest merged entry and becomes the start point
                                    // for rebuilding the segment list.
                                    nseg0 = nm0;
                                }

                                // Writes the merged chain back into the GLSegment2D neighbour
                                // links of every entry that is still linked.
                                foreach (var seg in lst)
                                {
                                    if (seg.M0 != null && seg.M1 != null)
                                    {
                                        seg.S.S0 = seg.M0.S;
                                        seg.S.S1 = seg.M1.S;
                                    }
                                }

                                // The segment list is rebuilt by following M1 from nseg0 around
                                // the ring until it returns to nseg0.
                                model.Segments.Clear();
                                SegmentMerge nseg1 = nseg0.M1;
                                model.Segments.Add(nseg0.S);
                                for (;nseg1 != nseg0; nseg1 = nseg1.M1)
                                {
                                    model.Segments.Add(nseg1.S);
                                }
                            }

                            // The outline's bounding box is accumulated from every segment's box
                            // for the size filter.
                            RectF boundary = RectF.Empty;

                            foreach (var seg in model.Segments)
                            {
                                boundary.Union(seg.Boundary);
                            }

                            if (! boundary.IsEmpty)
                            {
                                // With the defaults, a piece 0.5 wide and 0.8 high is dropped
                                // because 0.8 is not above 1, and a piece of two segments is
                                // dropped while MissLine is true.
                                if (Math.Max(boundary.Width, boundary.Height) > MissSize)
                                {
                                    if (!MissLine || model.Segments.Count() > 2)
                                    {
                                        ret.Add(model);
                                    }
                                }
                            }
                        }
                    }
                }

                return ret;
            }
            catch (Exception e)
            {
                // Every exception above, including open outlines and undecidable directions, ends
                // here, and the uncut model0 is returned as the only result.
                App.Log.WriteLine(e.Message);
                App.Log.WriteLine(e.StackTrace);
                App.Log.WriteLine("Debug message :");
                App.Log.WriteLine(sb?.ToString());
                return new List<GL2DModelPoints>() { model0 };
            }
            finally
            {
                // DetailPrinter is static and is reset at the end of every Cut call, whether the
                // call returned or threw.
                DetailPrinter = null;
            }
        }

        public static StringBuilder DetailPrinter = null;

        /// <summary>
        /// True when s0 has a recorded crossing with s1 within 0.001 of p; used to spot the same
        /// crossing found through a neighbouring segment.
        /// </summary>
        private static bool HasCrossAt(Dictionary<GLSegment2D, List<GLSegment2D.CrossCouple>> ccs, GLSegment2D s0, GLSegment2D s1, PointF p)
        {
            List<GLSegment2D.CrossCouple> cclist;
            return ccs.TryGetValue(s0, out cclist)
                && cclist.Any((_cc) => _cc.S1 == s1 && (_cc.P - p).Length <= 0.001);
        }

        /// <summary>
        /// 角度消除时用到的内部类
        /// </summary>
        private class SegmentMerge : IComparable<SegmentMerge>
        {
            public int ID;
            public GLSegment2D S;
            public SegmentMerge M0, M1;
            public double A0, A1, AM;

            /// <summary>
            /// Orders by AM and then ID, and a null other sorts first.
            /// </summary>
            public int CompareTo(SegmentMerge other)
            {
                int rst = 0;

                if (other == null)
                    return 1;

                if ((rst = this.AM.CompareTo(other.AM)) != 0)
                    return rst;

                // The ID tie-break keeps entries with equal AM distinct in the SortedSet, which
                // would otherwise keep only one of them.
                if ((rst = this.ID.CompareTo(other.ID)) != 0)
                    return rst;

                return 0;
            }
        }

        /// <summary>
        /// Decides which way to walk along cc.S1 after reaching crossing cc, where true means
        /// toward S1.P1. Both directions are normalised and S0's direction (x, y) is turned to (-y,
        /// x) when inward0 is true or to (y, -x) otherwise. The sign of its dot product with S1's
        /// direction gives the answer; for example, S0 along (1,0) with inward0 true gives (0,1),
        /// and S1 along (0,1) then yields 1, so the result is true.
        /// </summary>
        public bool GetDirection(GLSegment2D.CrossCouple cc, bool inward0)
        {
            VectorF v0 = cc.S0.P1 - cc.S0.P0;
            VectorF v1 = cc.S1.P1 - cc.S1.P0;
            System.Windows.Vector a0 = new System.Windows.Vector(v0.X, v0.Y);
            System.Windows.Vector a1 = new System.Windows.Vector(v1.X, v1.Y);


            // Calc
            if (MathUtil.IsZero(a0.Length))
            {
                throw new Exception("v0的端点过于重合。");
            }

            if (MathUtil.IsZero(a1.Length))
            {
                throw new Exception("v1的端点过于重合。");
            }

            a0.Normalize();
            a1.Normalize();

            if (!inward0)
            {
                a0 = new System.Windows.Vector(+a0.Y, -a0.X);
            }
            else
            {
                a0 = new System.Windows.Vector(-a0.Y, +a0.X);
            }

            double crs = a0 * a1;

            // A dot product within 0.001 of zero means S1 runs almost along S0, so no way can be
            // chosen and an error is raised.
            if (Math.Abs(crs) <= 0.001)
                throw new Exception("射向和法向接近垂直，无法确定方向。");


            return crs > 0;
        }

        /// <summary>
        /// 返回相交时的交叉对象。
        /// 使用刀具回退法。
        /// </summary>
        public GLSegment2D.CrossCouple GetCross(GLSegment2D.CrossCouple cc_start, List<GLSegment2D.CrossCouple> cclist, GLSegment2D seg, PointF? p0, bool dir)
        {
            // Distance is measured back from p1, the end in the walking direction, and the
            // crossing farthest from p1, which is the one nearest the walk's start, is chosen as
            // the next one met.
            PointF p1 = dir ? seg.P1 : seg.P0;
            // With p0 given, only crossings closer to p1 than p0 by more than 0.001 count.
            // Example: for seg from (0,0) to (10,0) with dir true and p0 at (2,0), the limit is
            // 7.999. A crossing at (1,0) (distance 9) is excluded, while (5,0) (distance 5) and
            // (8,0) (distance 2) qualify, and (5,0) is chosen.
            float? distance_max = p0 == null ? null : ((p1 - p0.Value).Length - 0.001f);
            GLSegment2D.CrossCouple ret = null;
            float distance = float.MaxValue;

            foreach (var cc in cclist)
            {
                // The crossing just used and its mirrored record are skipped, so the walk does not
                // switch back at the point it entered.
                if (cc.S0 == cc_start.S0 && cc.S1 == cc_start.S1)
                    continue;
                
                if (cc.S1 == cc_start.S0 && cc.S0 == cc_start.S1)  // 考虑同一根线段交叉时的情况。
                    continue;

                float dis = (p1 - cc.P).Length;

                if (distance_max != null && dis > distance_max)
                    continue;

                if (ret == null || dis > distance)
                {
                    ret = cc;
                    distance = dis;
                }
            }

            // Returns null when no crossing qualifies, and the caller then walks to the segment
            // end.
            return ret;
        }

        /// <summary>
        /// Deletes the crossing between s0 and s1 from ccs, keyed by s0, and its mirror from ccsr,
        /// keyed by s1, taking only the first match in each list; a list left empty under s0 is
        /// removed from ccs.
        /// </summary>
        public void RemoveCross(Dictionary<GLSegment2D, List<GLSegment2D.CrossCouple>> ccs, Dictionary<GLSegment2D, List<GLSegment2D.CrossCouple>> ccsr, GLSegment2D s0, GLSegment2D s1)
        {
            List<GLSegment2D.CrossCouple> cclist = null;
            if (ccs.TryGetValue(s0, out cclist))
            {
                for (int i = 0; i < cclist.Count(); i++)
                {
                    if (cclist[i].S1 == s1)
                    {
                        cclist.RemoveAt(i);
                        break;
                    }
                }
                if (cclist.Count() == 0)
                {
                    ccs.Remove(s0);
                }
            }
            if (ccsr.TryGetValue(s1, out cclist))
            {
                for (int i = 0; i < cclist.Count(); i++)
                {
                    if (cclist[i].S1 == s0)
                    {
                        cclist.RemoveAt(i);
                        break;
                    }
                }
                if (cclist.Count() == 0)
                {
                    ccs.Remove(s1);
                }
            }
        }


    }
}
