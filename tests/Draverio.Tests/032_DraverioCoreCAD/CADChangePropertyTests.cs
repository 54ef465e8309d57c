using Draverio.Common.CAD.Shapes.Commands;
using Draverio.Common.Maths.Geometries;
using Draverio.Core.CAD.Shapes;
using Draverio.Core.CAD.Shapes.Commands;
using Xunit;

namespace Draverio.Tests.CAD
{
    public class CADChangePropertyTests
    {
        [Fact]
        public void StartPointCommandMovesTheLineEndAndUndoes()
        {
            var line = new CADLine();
            line.StartPoint = new PointF(1, 2);
            line.EndPoint = new PointF(5, 2);
            // Create (which picks this command for point kinds) names the WPF font commands, so
            // the test builds the point command itself.
            var cmd = new CADChangePointProperty(null, line, Enum_CADChangeProperty.StartPoint);
            Assert.Equal(new PointF(1, 2), cmd.OldValue);
            cmd.NewValue = new PointF(3, 4);
            cmd.Redo();
            Assert.Equal(new PointF(3, 4), line.StartPoint);
            cmd.Undo();
            Assert.Equal(new PointF(1, 2), line.StartPoint);
        }
    }
}
