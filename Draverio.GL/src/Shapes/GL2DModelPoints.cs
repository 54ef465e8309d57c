/*
 * Holds a 2D outline as a list of segments whose S0 and S1 fields link each segment to its
 * neighbours, and turns it into vertex data for drawing. Load makes a deep copy that rebuilds
 * those links among the copies, and both Clone and the * operator go through it. UpdateData writes
 * either endpoint pairs for GL_LINES, optionally sharing vertices through an index map, or a
 * vertex chain for GL_TRIANGLE_FAN found by following S1 links. SequenceLink builds the ring links
 * from list order, and the - operator hands both outlines to GL2DModelAlgorithem.Cut.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Maths.Geometries;

namespace Draverio.GL.Shapes
{
    /// <summary>
    /// Outline made of segments linked by S0 and S1. Dimension 2 means each vertex takes two floats
    /// in data.
    /// </summary>
    public class GL2DModelPoints : GLDispersePoints
    {
        /// <summary>
        /// Load replaces this list with a new one, so an IList taken from Segments before a Load
        /// still refers to the old segments.
        /// </summary>
        private List<GLSegment2D> segments = new List<GLSegment2D>();

        public IList<GLSegment2D> Segments { get { return segments; } }

        public GL2DModelPoints() : base()
        {
            Dimension = 2;
        }

        /// <summary>
        /// The clone's segments link only to each other and never to this instance's segments.
        /// </summary>
        public override GLPoints Clone()
        {
            GL2DModelPoints pts = new GL2DModelPoints();
            pts.Load(this);
            return pts;
        }

        public override void Load(GLPoints _that)
        {
            base.Load(_that);
            // Other GLPoints load only base data, and the current segments are kept.
            if (!(_that is GL2DModelPoints))
                return;
            GL2DModelPoints that = (GL2DModelPoints)_that;
            // Deep copy: the links are re-pointed to the copies. Every S0 and S1 neighbour must be
            // in the source list, or the map lookup throws.
            Dictionary<GLSegment2D, GLSegment2D> map = new Dictionary<GLSegment2D, GLSegment2D>();
            foreach (var seg in that.segments)
            {
                // The first pass copies only endpoints, because a neighbour's copy may not exist
                // yet; the second pass sets the links once every copy is in the map.
                GLSegment2D seg2 = new GLSegment2D();
                seg2.P0 = seg.P0;
                seg2.P1 = seg.P1;
                map.Add(seg, seg2);
            }
            foreach (var seg in that.segments)
            {
                var seg2 = map[seg];
                var c0 = (GLSegment2D)null;
                var c1 = (GLSegment2D)null;
                if (seg.S0 != null)
                {
                    c0 = map[seg.S0];
                }
                if (seg.S1 != null)
                {
                    c1 = map[seg.S1];
                }
                seg2.S0 = c0;
                seg2.S1 = c1;
            }
            // The source segments are not shared with this instance.
            segments = map.Values.ToList();
        }

        public override void UpdateData()
        {
            // A frozen instance keeps its current data and makes neither the IvUpdating nor the
            // IvUpdated call.
            if (IsFrozen) return;
            int start = 0;
            IvUpdating();
            // Only these two draw codes write data; any other code still gets the IvUpdating and
            // IvUpdated calls but leaves data unchanged.
            switch (GL_DrawCode)
            {
                case GL.GL_LINES:
                    GL_XOR_Used = false;
                    // Shared vertices are written once. For example, a square of 4 segments gives
                    // 4 points, 8 floats and 8 indices.
                    if (UsedIndicsData)
                    {
                        // 基于顶点的绘制。
                        IDictionary<PointF, int> pt_indics = AllocPointIndics();
                        IList<PointF> pt_list = IndicedPointsToList(pt_indics);

                        data.Count = pt_list.Count() * 2;
                        indicsdata.Count = segments.Count() * 2;
                        foreach (PointF pt in pt_list)
                        {
                            WriteData(ref start, pt);
                        }

                        for (int i = 0; i < segments.Count(); i++)
                        {
                            GLSegment2D seg = segments[i];

                            // Every endpoint was added by AllocPointIndics, so these lookups find
                            // each key.
                            indicsdata[i * 2] = LocalIndexToGlobal((uint)pt_indics[seg.P0]);
                            indicsdata[i * 2 + 1] = LocalIndexToGlobal((uint)pt_indics[seg.P1]);
                        }
                    }
                    else
                    {
                        // 直接绘制
                        data.Count = segments.Count() * 2 * 2;
                        // Without indices nothing is shared: a square of 4 segments writes 8
                        // points, which is 16 floats.
                        foreach (GLSegment2D seg in segments)
                        {
                            WriteData(ref start, seg.P0);
                            WriteData(ref start, seg.P1);
                        }
                    }
                    break;
                case GL.GL_TRIANGLE_FAN:
                    {
                        // 使用顶点来绘制多边形。
                        List<GLSegment2D> points = new List<GLSegment2D>();
                        HashSet<GLSegment2D> visiteds = new HashSet<GLSegment2D>();

                        if (segments.Count() > 0)
                        {
                            // The walk starts at segments[0] and follows S1 until it reaches null
                            // or a segment already seen. Segments off that chain are not drawn,
                            // and each segment on it adds only its P0, so the vertices come out in
                            // ring order.
                            GLSegment2D seg = segments[0];
                            visiteds.Add(seg);
                            points.Add(seg);

                            GLSegment2D seg2 = seg.S1;

                            while (seg2 != null && !visiteds.Contains(seg2))
                            {
                                visiteds.Add(seg2);
                                points.Add(seg2);
                                seg2 = seg2.S1;
                            }
                        }
                        GL_XOR_Used = true;
                        data.Count = points.Count() * 2;

                        foreach (GLSegment2D seg in points)
                        {
                            WriteData(ref start, seg.P0);
                        }

                        if (UsedIndicsData)
                        {
                            indicsdata.Count = points.Count();
                            // The fan's indices are simply 0 to n−1 passed through
                            // LocalIndexToGlobal; 4 vertices give 0, 1, 2, 3.
                            for (int i = 0; i < indicsdata.Count; i++)
                            {
                                indicsdata[i] = LocalIndexToGlobal((uint)i);
                            }
                        }
                    }
                    break;
            }


            IvUpdated();
        }

        protected IDictionary<PointF, int> AllocPointIndics()
        {
            // Indices follow first appearance from 0 upward. Points must be exactly equal to share
            // an index.
            Dictionary<PointF, int> dic = new Dictionary<PointF, int>();
            foreach (GLSegment2D seg in segments)
            {
                AllocPointIndex(dic, seg.P0);
                AllocPointIndex(dic, seg.P1);
            }
            return dic;
        }

        /// <summary>
        /// 由带索分配的点字典构造点列表。
        /// </summary>
        protected IList<PointF> IndicedPointsToList(IDictionary<PointF, int> indics)
        {
            List<PointF> ret = new List<PointF>();
            foreach (var kvp in indics)
            {
                // Padding places each point at its own index whatever order the dictionary
                // enumerates in.
                while (kvp.Value >= ret.Count())
                {
                    ret.Add(default(PointF));
                }
                ret[kvp.Value] = kvp.Key;
            }
            return ret;
        }

        protected void AllocPointIndex(IDictionary<PointF, int> indics, PointF p)
        {
            if (indics.ContainsKey(p))
            {
                return;
            }
            else
            {
                // Each new index equals the current count, so the indices run 0, 1, 2 and so on
                // with no gaps, which IndicedPointsToList relies on. For example, the square
                // (0,0)→(1,0)→(1,1)→(0,1) gives (0,0)=0, (1,0)=1, (1,1)=2, (0,1)=3.
                indics.Add(p, indics.Count());
            }
        }

        /// <summary>
        /// Links list neighbours into a ring. A single segment becomes its own S0 and S1.
        /// </summary>
        public void SequenceLink()
        {
            for (int i = 0; i < segments.Count(); i++)
            {
                // The indices wrap at both ends. With 3 segments, segment 0 gets S0 = 2 and S1 =
                // 1, and segment 2 gets S1 = 0.
                int i0 = i - 1, i1 = i + 1;
                if (i0 < 0) i0 += segments.Count();
                if (i1 >= segments.Count()) i1 -= segments.Count();
                segments[i].S0 = segments[i0];
                segments[i].S1 = segments[i1];
            }
        }

        public static GL2DModelPoints operator *(GL2DModelPoints pts, MatrixF tran)
        {
            // Transforms a clone, leaving the operand unchanged.
            GL2DModelPoints pts1 = pts.Clone() as GL2DModelPoints;
            foreach (var seg in pts1.Segments)
            {
                // Each endpoint is transformed on its own. Equal endpoints go through the same
                // transform, so joined segments stay joined.
                seg.P0 = seg.P0 * tran;
                seg.P1 = seg.P1 * tran;
            }
            return pts1;
        }

        public static IList<GL2DModelPoints> operator -(GL2DModelPoints pts0, GL2DModelPoints pts1)
        {
            // The result follows Cut. With no crossings, or on failure, it holds pts0 itself.
            GL2DModelAlgorithem cut = new GL2DModelAlgorithem(pts0, pts1);
            return cut.Cut();
        }
    }
}
