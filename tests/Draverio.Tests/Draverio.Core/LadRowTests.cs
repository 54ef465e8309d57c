using System.Runtime.CompilerServices;
using Draverio.Core.Programs.Ladders;
using Xunit;

namespace Draverio.Tests.Core
{
    public class LadRowTests
    {
        /// <summary>
        /// Narrowing a row drops the units and vertical lines past the new width, and the cells
        /// they held read as empty again when a later edit checks for room.
        /// </summary>
        [Fact]
        public void A_narrowed_row_reports_the_cut_cells_as_empty()
        {
            // A net's constructor reads App.MC, whose class loads WPF; the row only holds the unit.
            var unit = new LadUnit((LadNet)RuntimeHelpers.GetUninitializedObject(typeof(LadNet)), null);
            var row = new LadRow();
            row[3] = unit;
            row.SetV(4, unit);

            row.Width = 2;

            Assert.True(row.IsUnitEmpty(2, 5));
            Assert.True(row.IsVLineEmpty(2, 5));
            Assert.True(row.IsRangeEmpty(0, 8));
        }
    }
}
