using System;
using Draverio.UDVs.Interfaces.Robots;
using Xunit;

namespace Draverio.Tests.UDVsInterfaces
{
    public class MatrixMxNTests
    {
        [Fact]
        public void ProductOfMatrixAndItsInverseIsIdentity()
        {
            MatrixMxN a = new MatrixMxN(new double[,] { { 0, 2 }, { 1, 3 } });
            MatrixMxN product = a * MatrixMxN.Inverse(a);
            Assert.Equal(1, product[0, 0], 10);
            Assert.Equal(0, product[0, 1], 10);
            Assert.Equal(0, product[1, 0], 10);
            Assert.Equal(1, product[1, 1], 10);
            Assert.Equal(0, a[0, 0]);
        }

        [Fact]
        public void SingularOrNonSquareMatrixHasNoInverse()
        {
            Assert.Throws<ArgumentException>(() => MatrixMxN.Inverse(new MatrixMxN(new double[,] { { 1, 2 }, { 2, 4 } })));
            Assert.Throws<ArgumentException>(() => MatrixMxN.Inverse(new MatrixMxN(2, 3)));
        }
    }

    public class RobotHelperTests
    {
        [Fact]
        public void AngleIsShiftedIntoRangeNearestTheTarget()
        {
            double a = 10;
            Assert.True(RobotHelper.KeptDegreeIncludedAndNearestTo(ref a, -360, 360, -300));
            Assert.Equal(-350, a);

            double b = 100;
            Assert.False(RobotHelper.KeptDegreeIncludedAndNearestTo(ref b, 10, 20, 15));
        }

        [Fact]
        public void SelectCloseKeepsTheFirstOnATie()
        {
            Assert.Equal(3, RobotHelper.SelectClose(4, 3, 7));
            Assert.Equal(3, RobotHelper.SelectClose(5, 3, 7));
        }
    }
}
