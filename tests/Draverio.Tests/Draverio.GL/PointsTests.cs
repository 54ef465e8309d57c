/*
 * Checks how the GL point sets turn curve settings into vertices and how the 2D hit-test tree
 * indexes the segments that result. Each set writes flat x,y floats into Data, which Points reads
 * back as pairs. The arc test shows that setting properties while IsFrozen is true writes nothing,
 * and that clearing it builds the points. With GL_LINES each segment is written as its own two
 * points, unless UsedIndicsData is on: then each vertex is stored once and IndicsData lists the
 * pairs. The hit-test tests look up the built segments by rectangle.
 */
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths.Geometries;
using Draverio.GL;
using Draverio.GL.HitTest;
using Draverio.GL.Shapes;
using Xunit;

namespace Draverio.Tests.GL
{
    public class PointsTests
    {
        /// <summary>
        /// Reads Data two floats at a time; the i + 1 bound drops a trailing odd float instead of
        /// reading past the end.
        /// </summary>
        private static List<PointF> Points(GLPoints pts)
        {
            var list = new List<PointF>();
            for (int i = 0; i + 1 < pts.Data.Count; i += 2) list.Add(new PointF(pts.Data[i], pts.Data[i + 1]));
            return list;
        }

        /// <summary>
        /// Both coordinates are compared after rounding to three decimal places, so sampled sine
        /// and cosine values match their exact numbers.
        /// </summary>
        private static void AssertNear(float x, float y, PointF p)
        {
            Assert.Equal(x, p.X, 3);
            Assert.Equal(y, p.Y, 3);
        }

        [Fact]
        public void ArcSetWhileFrozenBuildsTheQuarterAsSegmentPairs()
        {
            var arc = new GLArcPoints();
            // Properties are set while frozen so the assertion below can check that changing them
            // alone writes nothing.
            arc.IsFrozen = true;
            arc.GL_DrawCode = Define.GL_LINES;
            arc.Accuracy = 8;
            arc.Center = new Point3F(1, 1, 0);
            arc.LawerX = new Vector3F(2, 0, 0);
            arc.LawerY = new Vector3F(0, 2, 0);
            arc.Alpha_Start = 0;
            arc.Alpha_End = 90;
            Assert.Equal(0, arc.Data.Count);
            arc.IsFrozen = false;

            // 9 samples make 8 segments, each written as its own pair of points.
            List<PointF> pts = Points(arc);
            // Accuracy 8 gives 9 samples from 0° to 90°. The first is Center + LawerX = (3, 1) and
            // the last is Center + LawerY = (1, 3). pts[1] equals pts[2] because the end of the
            // first segment is written again as the start of the second.
            Assert.Equal(16, pts.Count);
            AssertNear(3, 1, pts[0]);
            AssertNear(1, 3, pts[15]);
            Assert.Equal(pts[1], pts[2]);
        }

        [Fact]
        public void CubicBezierAndTheSameCurveAsClampedNurbsGiveEqualPoints()
        {
            // At t = 0.5 the cubic weights are 1/8, 3/8, 3/8, 1/8, so x = (0 + 3 + 9 + 4) / 8 = 2
            // and y = (0 + 6 + 6 + 0) / 8 = 1.5. That is the point checked at index 5 of the 11
            // samples.
            var controls = new[] { new PointF(0, 0), new PointF(1, 2), new PointF(3, 2), new PointF(4, 0) };
            var bezier = new GLBezierPoints();
            foreach (PointF c in controls) bezier.ControlPoints.Add(new Point3F(c.X, c.Y, 0));
            bezier.Accuracy = 10;

            var nurbs = new GLNURBPoints(3, 0, false);
            foreach (PointF c in controls) nurbs.ControlPoints.Add(c);
            // Four zeros then four ones clamp the curve to its end control points, which makes a
            // cubic NURBS over four points the same curve as the Bézier.
            foreach (float k in new float[] { 0, 0, 0, 0, 1, 1, 1, 1 }) nurbs.Knots.Add(k);
            nurbs.Accuracy = 10;

            foreach (GLPoints pts in new GLPoints[] { bezier, nurbs })
            {
                List<PointF> list = Points(pts);
                Assert.Equal(11, list.Count);
                AssertNear(0, 0, list[0]);
                AssertNear(2, 1.5f, list[5]);
                AssertNear(4, 0, list[10]);
            }
        }

        [Fact]
        public void WeightedNurbsPullsTheCurveTowardTheHeavyControlPoint()
        {
            // With all weights 1 this parabola would reach y = 0.5 at t = 0.5; the weight 3 on the
            // middle point lifts it to 0.75. x stays (0·0.25 + 1·1.5 + 2·0.25) / 2 = 1.
            var nurbs = new GLNURBPoints(2, 0, true);
            foreach (PointF c in new[] { new PointF(0, 0), new PointF(1, 1), new PointF(2, 0) }) nurbs.ControlPoints.Add(c);
            foreach (float k in new float[] { 0, 0, 0, 1, 1, 1 }) nurbs.Knots.Add(k);
            foreach (float w in new float[] { 1, 3, 1 }) nurbs.Weights.Add(w);
            nurbs.Accuracy = 4;

            // At t = 0.5 the basis is (1/4, 1/2, 1/4); weighted, y = 1.5 / (0.25 + 1.5 + 0.25).
            List<PointF> list = Points(nurbs);
            Assert.Equal(5, list.Count);
            AssertNear(1, 0.75f, list[2]);
            AssertNear(2, 0, list[4]);
        }

        [Fact]
        public void IndexedSegmentsCountFromTheSetsStartInTheSharedBuffer()
        {
            // IndexStart 10 places this set's vertices from 10 onward in a shared buffer, so its
            // indices begin at 10 rather than 0.
            var line = new GLBezierPoints { IndexStart = 10, UsedIndicsData = true };
            line.ControlPoints.Add(new Point3F(0, 0, 0));
            line.ControlPoints.Add(new Point3F(4, 0, 0));
            line.IsFrozen = true;
            line.Accuracy = 4;
            line.GL_DrawCode = Define.GL_LINES;
            line.IsFrozen = false;

            // Accuracy 4 gives 5 vertices, stored once each as 10 floats. The 4 segments appear
            // only in IndicsData, as the pairs 10-11, 11-12, 12-13 and 13-14.
            Assert.Equal(10, line.Data.Count);
            Assert.Equal(new uint[] { 10, 11, 11, 12, 12, 13, 13, 14 }, Enumerable.Range(0, line.IndicsData.Count).Select(i => line.IndicsData[i]));
        }

        [Fact]
        public void HitTestTreeFindsTheSegmentNearAPointAndMissesAFarOne()
        {
            var line = new GLBezierPoints();
            line.ControlPoints.Add(new Point3F(0, 0, 0));
            line.ControlPoints.Add(new Point3F(10, 0, 0));
            line.IsFrozen = true;
            line.Accuracy = 4;
            line.GL_DrawCode = Define.GL_LINES;
            line.IsFrozen = false;

            var tree = new GLHitTestTree2D().Add(line);

            var near = new List<GLPart2D>();
            // Accuracy 4 splits the line at x = 0, 2.5, 5, 7.5 and 10. The 1 by 1 rectangle at (6,
            // -0.5) spans x 6 to 7, which lies inside only the 5 to 7.5 segment.
            tree.HitTest(near, new RectF(6, -0.5f, 1, 1), false, 10);
            GLPartLine2D hit = Assert.IsType<GLPartLine2D>(Assert.Single(near));
            Assert.Same(line, hit.Target);
            AssertNear(5, 0, hit.StartPoint);
            AssertNear(7.5f, 0, hit.EndPoint);

            var far = new List<GLPart2D>();
            // The same rectangle moved up to y = 3 lies off the line, so nothing is found.
            tree.HitTest(far, new RectF(6, 3, 1, 1), false, 10);
            Assert.Empty(far);
        }

        [Fact]
        public void HitTestTreeIndexesEverySegmentOfALineStrip()
        {
            var line = new GLBezierPoints();
            line.ControlPoints.Add(new Point3F(0, 0, 0));
            line.ControlPoints.Add(new Point3F(10, 0, 0));
            line.IsFrozen = true;
            line.Accuracy = 4;
            line.GL_DrawCode = Define.GL_LINE_STRIP;
            line.IsFrozen = false;

            var tree = new GLHitTestTree2D().Add(line);

            // The strip's second segment, 2.5..5, shares both its vertices with its neighbours.
            var near = new List<GLPart2D>();
            // x 3 to 4 falls inside only the 2.5 to 5 segment. A single hit with exactly those end
            // points shows that each strip segment is indexed on its own.
            tree.HitTest(near, new RectF(3, -0.5f, 1, 1), false, 10);
            GLPartLine2D hit = Assert.IsType<GLPartLine2D>(Assert.Single(near));
            AssertNear(2.5f, 0, hit.StartPoint);
            AssertNear(5, 0, hit.EndPoint);
        }
    }
}
