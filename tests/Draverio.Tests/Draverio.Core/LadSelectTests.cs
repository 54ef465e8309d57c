using System.Runtime.CompilerServices;
using Draverio.Core.Programs.Ladders;
using Xunit;

namespace Draverio.Tests.Core
{
    public class LadSelectTests
    {
        /// <summary>
        /// A click in a net's table puts the cursor on the clicked column, and a shift-click in the
        /// same table spans from that column, while the diagram column stays apart.
        /// </summary>
        [Fact]
        public void The_table_cursor_and_its_range_follow_the_table_column()
        {
            var net = (LadNet)RuntimeHelpers.GetUninitializedObject(typeof(LadNet));
            var select = new LadSelect(null);
            select.Enter(net, 5, 1);

            select.TableEnter(net, 2, 0);
            Assert.Equal(2, select.X);

            select.TableShift(net, 0, 1);
            Assert.Equal(0, select.X);
            Assert.Equal(0, select.X0);
            Assert.Equal(2, select.X1);
        }
    }
}
