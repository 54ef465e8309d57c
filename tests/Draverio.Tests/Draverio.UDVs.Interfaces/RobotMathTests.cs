/*
 * Checks RobotHelper's degree normalising and its choice of the closer candidate.
 */
using Draverio.UDVs.Interfaces.Robots;
using Xunit;

namespace Draverio.Tests.UDVsInterfaces
{
    public class RobotHelperTests
    {
        [Fact]
        public void AngleIsShiftedIntoRangeNearestTheTarget()
        {
            double a = 10;
            // Shifts by 360 give -350, 10 or 370. 370 is outside the range, and -350 is closest to
            // -300.
            Assert.True(RobotHelper.KeptDegreeIncludedAndNearestTo(ref a, -360, 360, -300));
            Assert.Equal(-350, a);

            double b = 100;
            // No shift of 100 by 360 lands in [10, 20].
            Assert.False(RobotHelper.KeptDegreeIncludedAndNearestTo(ref b, 10, 20, 15));
        }

        [Fact]
        public void SelectCloseKeepsTheFirstOnATie()
        {
            Assert.Equal(3, RobotHelper.SelectClose(4, 3, 7));
            // 5 is 2 away from both 3 and 7, so the first wins.
            Assert.Equal(3, RobotHelper.SelectClose(5, 3, 7));
        }
    }
}
