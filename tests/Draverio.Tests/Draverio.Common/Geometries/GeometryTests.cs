/*
 * Exercises the float geometry types: 2D points, vectors, rectangles and MatrixF; 3D vectors,
 * quaternions and Matrix3F; and TriangleCutter. Points and vectors are multiplied by a matrix on
 * the right, so a matrix built by several calls applies them in call order. Where float rounding
 * enters, values are compared to four or five decimals.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common.Maths.Geometries;
using Xunit;

namespace Draverio.Tests.Common.Geometries
{
    public class MatrixFTests
    {
        [Fact]
        public void DefaultMatrixIsIdentityAndTransformsComposeInOrder()
        {
            MatrixF m = new MatrixF();
            // Rotating (2,0) by 90 degrees about (1,0) gives (1,1), and the translation then moves
            // it to (11,1).
            m.RotateAt(90, 1, 0);
            m.Translate(10, 0);
            PointF p = new PointF(2, 0) * m;
            Assert.Equal(11, p.X, 4);
            Assert.Equal(1, p.Y, 4);

            // A vector takes the rotation but neither the centre nor the translation, so (2,0)
            // turns to (0,2).
            VectorF v = new VectorF(2, 0) * m;
            Assert.Equal(0, v.X, 4);
            Assert.Equal(2, v.Y, 4);
        }

        [Fact]
        public void InvertUndoesTheTransform()
        {
            MatrixF m = MatrixF.Identity;
            m.ScaleAt(2, 4, 1, 1);
            m.RotateAt(30, 0, 0);
            m.Translate(5, -3);
            MatrixF inv = m;
            inv.Invert();

            PointF back = new PointF(7, -2) * m * inv;
            Assert.Equal(7, back.X, 4);
            Assert.Equal(-2, back.Y, 4);
            // Multiplying the point by m and then by inv, or by their product, must both return
            // the point.
            PointF same = new PointF(7, -2) * (m * inv);
            Assert.Equal(7, same.X, 4);
            Assert.Equal(-2, same.Y, 4);
        }

        [Fact]
        public void SingularMatrixCannotBeInverted()
        {
            // Its determinant is 1*4 - 2*2 = 0, so there is no inverse, and the failed call leaves
            // m as it was.
            MatrixF m = new MatrixF(1, 2, 2, 4, 5, 6);
            Assert.Throws<InvalidOperationException>(() => m.Invert());
            Assert.Equal(new MatrixF(1, 2, 2, 4, 5, 6), m);

            MatrixF flat = MatrixF.Identity;
            // Scaling x by 0 flattens every point onto a line, which cannot be undone.
            flat.Scale(0, 1);
            Assert.Throws<InvalidOperationException>(() => flat.Invert());
        }

        [Fact]
        public void XmlRoundTripKeepsValuesAndMissingEntriesReadAsIdentity()
        {
            MatrixF m = new MatrixF(1.5f, -2, 0.25f, 3, 10, -20);
            Assert.Equal(m, MatrixF.LoadData(MatrixF.GetData(m, "Transform")));
            // An element with no matrix entries loads as the identity.
            Assert.Equal(MatrixF.Identity, MatrixF.LoadData(new XElement("Transform")));

            PointF p = new PointF(-1.25f, 8);
            XElement xe = PointF.GetData(p, "StartPoint");
            // The element takes the name passed to GetData.
            Assert.Equal("StartPoint", xe.Name.LocalName);
            Assert.Equal(p, PointF.LoadData(xe));

            RectF r = new RectF(1, 2, 3, 4);
            Assert.Equal(r, RectF.LoadData(RectF.GetData(r, "Boundary")));
        }
    }

    public class PointVectorRectTests
    {
        [Fact]
        public void PointAndVectorArithmetic()
        {
            PointF a = new PointF(1, 2), b = new PointF(4, 6);
            VectorF d = b - a;
            // b - a is (3,4), whose length is 5.
            Assert.Equal(5, d.Length, 5);
            Assert.Equal(b, a + d);
            Assert.Equal(a, b - d);

            d.Normalize();
            // Normalising (3,4) divides it by 5, giving (0.6, 0.8).
            Assert.Equal(0.6f, d.X, 5);
            Assert.Equal(0.8f, d.Y, 5);
            Assert.Equal(-1.6f, (-d * 2).Y, 5);
        }

        [Fact]
        public void EmptyRectUnionsToWhatItIsGivenAndIntersectsNothing()
        {
            RectF r = RectF.Empty;
            // Empty intersects nothing, not even a huge rectangle around the origin.
            Assert.False(r.IntersectsWith(new RectF(-1e6f, -1e6f, 2e6f, 2e6f)));
            Assert.False(r.Contains(new PointF(0, 0)));

            r.Union(new PointF(3, -1));
            r.Union(new PointF(-2, 4));
            // The box spans x -2..3 and y -1..4, so it has left -2, top -1, width 5 and height 5.
            Assert.Equal(new RectF(-2, -1, 5, 5), r);
            r.Union(RectF.Empty);
            Assert.Equal(new RectF(-2, -1, 5, 5), r);
            r.Union(new RectF(0, 0, 10, 1));
            // The right edge grows to 10, so the width becomes 12.
            Assert.Equal(new RectF(-2, -1, 12, 5), r);

            // (10,4) lies on the right and bottom edges and still counts as inside.
            Assert.True(r.Contains(new PointF(10, 4)));
            Assert.True(r.Contains(new RectF(0, 0, 1, 1)));
            Assert.False(r.Contains(new RectF(0, 0, 20, 1)));
            Assert.True(r.IntersectsWith(new RectF(9, 3, 5, 5)));
            // This rectangle starts at x 11, past the right edge at 10.
            Assert.False(r.IntersectsWith(new RectF(11, 5, 1, 1)));
        }

        [Fact]
        public void TransformedRectBoundsTheTransformedCorners()
        {
            RectF r = new RectF(new PointF(2, 1), new PointF(0, 0));
            // Given the corners (2,1) and (0,0), the rectangle is normalised to left 0, top 0,
            // width 2 and height 1.
            Assert.Equal(new RectF(0, 0, 2, 1), r);
            MatrixF m = MatrixF.Identity;
            m.RotateAt(90, 0, 0);
            // A 90-degree turn about the origin maps (x,y) to (-y,x). The corners (0,0), (2,0),
            // (2,1) and (0,1) become (0,0), (0,2), (-1,2) and (-1,0), whose bounds are -1..0 by
            // 0..2.
            r.Transform(m);
            Assert.Equal(-1, r.Left, 4);
            Assert.Equal(0, r.Top, 4);
            Assert.Equal(0, r.Right, 4);
            Assert.Equal(2, r.Bottom, 4);
        }
    }

    public class Matrix3FTests
    {
        [Fact]
        public void QuaternionRotationTurnsAboutTheAxis()
        {
            Matrix3F m = Matrix3F.Identity;
            // The axis (0,0,2) is not unit length, yet the result is a 90-degree turn about z that
            // takes the x axis to the y axis.
            m.Rotate(new QuaternionF(new Vector3F(0, 0, 2), 90));
            Vector3F x = new Vector3F(1, 0, 0) * m;
            Assert.Equal(0, x.X, 5);
            Assert.Equal(1, x.Y, 5);
            Assert.Equal(0, x.Z, 5);

            Vector3F c = Vector3F.CrossProduct(new Vector3F(1, 0, 0), new Vector3F(0, 1, 0));
            Assert.Equal(1, c.Z);
            // x cross y is z, which is perpendicular to the turned x vector (0,1,0).
            Assert.Equal(0, Vector3F.DotProduct(c, x), 5);
        }

        [Fact]
        public void InvertUndoesTheTransformAndOffsetsSkipVectors()
        {
            // Row by row this is (2,0,0,0), (0,3,1,0), (0,0,4,0), (5,6,7,1), and the last row
            // holds the offsets.
            Matrix3F m = new Matrix3F(2, 0, 0, 0, 0, 3, 1, 0, 0, 0, 4, 0, 5, 6, 7, 1);
            Assert.True(m.HasInverse);
            Matrix3F inv = m;
            inv.Invert();
            Matrix3F id = m * inv;
            // Entries are rounded to five decimals before they are compared with the identity.
            Assert.Equal(Matrix3F.Identity.GetData(), id.GetData().Select(f => (float)Math.Round(f, 5)).ToArray());

            Vector3F v = new Vector3F(1, 1, 1) * m;
            // (1,1,1) gives x 2, y 3 and z 1 + 4 = 5; the offsets 5, 6 and 7 are not added to a
            // vector.
            Assert.Equal(2, v.X);
            Assert.Equal(3, v.Y);
            Assert.Equal(5, v.Z);

        }

        [Fact]
        public void SingularMatrixHasNoInverse()
        {
            // The second row is twice the first, so the determinant is 0.
            Matrix3F m = new Matrix3F(1, 2, 3, 0, 2, 4, 6, 0, 0, 0, 1, 0, 0, 0, 0, 1);
            Assert.False(m.HasInverse);
            Assert.Throws<InvalidOperationException>(() => m.Invert());
        }
    }

    public class TriangleCutterTests
    {
        [Fact]
        public void ConvexPolygonIsCutIntoCountMinusTwoTrianglesCoveringIt()
        {
            var pts = new[] { new PointF(0, 0), new PointF(4, 0), new PointF(5, 3), new PointF(2, 5), new PointF(-1, 3) };
            using (var cutter = new TriangleCutter())
            {
                var tris = cutter.Cut(pts);
                // Five vertices give 5 - 2 = 3 triangles.
                Assert.Equal(3, tris.Count);
                // Each triangle's area is half the absolute cross product of two of its edges.
                double area = tris.Sum(t => Math.Abs((t.P1 - t.P0).X * (t.P2 - t.P0).Y - (t.P1 - t.P0).Y * (t.P2 - t.P0).X) / 2);
                // The pentagon's shoelace sum is 42, so its area is 21, and the triangle areas
                // must add up to that.
                Assert.Equal(21, area, 4);
                // For the same polygon, CutI gives nine entries, three for each triangle.
                Assert.Equal(9, cutter.CutI(pts).Count);
                // With only two points, Cut still returns exactly one item.
                Assert.Single(cutter.Cut(pts.Take(2).ToList()));
            }
        }
    }
}
