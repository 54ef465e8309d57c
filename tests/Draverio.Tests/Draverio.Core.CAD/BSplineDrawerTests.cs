using Draverio.Common.CAD.Shapes;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Shapes;
using Xunit;

namespace Draverio.Tests.CAD
{
    public class BSplineDrawerTests
    {
        [Fact]
        public void KnotsOfThreeControlPointsAreAClampedCubicVector()
        {
            // Three control points are split into four, one cubic segment: four 0s, four 1s.
            var spline = new CADBSpline();
            spline.AddControlPoint(new PointF(0, 0));
            spline.AddControlPoint(new PointF(3, 0));
            spline.AddControlPoint(new PointF(3, 4));
            Assert.Equal(new float[] { 0, 0, 0, 0, 1, 1, 1, 1 }, new BSplineDrawer().GetKnots(spline));
        }
    

        [Theory]
        [InlineData(Enum_CADBSplineFlag.Chord, 3f / 7)]
        [InlineData(Enum_CADBSplineFlag.TotalLength, 3f / 7)]
        [InlineData(Enum_CADBSplineFlag.CenterwardParametilize, 0.4641f)]
        public void FitKnotsFollowTheChordLengthsOrTheirRootsWhenCentripetal(Enum_CADBSplineFlag flag, float knot)
        {
            // Fit points 3 and 4 apart: chord spacing puts the inner knot at 3/7, centripetal
            // spacing at √3/(√3+2).
            var spline = new CADBSpline { FitToControlPoints = true, Flag = flag };
            spline.AddControlPoint(new PointF(0, 0));
            spline.AddControlPoint(new PointF(3, 0));
            spline.AddControlPoint(new PointF(3, 4));
            Assert.Equal(knot, new BSplineDrawer().GetKnots(spline)[4], 3);
        }
    }
}
