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
    }
}
