/*
 * Checks MatrixMxN inversion and GaussLinear, which solves linear equations given as rows of
 * coefficients followed by a constant. Both report a singular system: Inverse throws
 * ArgumentException, and Caculate returns NaN for every unknown.
 */
using System;
using Draverio.Common.Maths;
using Xunit;

namespace Draverio.Tests.Common
{
    public class MathsTests
    {
        private static void AssertIdentity(MatrixMxN m)
        {
            // The matrix has M rows by N columns, and each entry is compared to 9 decimals.
            for (int i = 0; i < m.M; i++)
                for (int j = 0; j < m.N; j++)
                    Assert.Equal(i == j ? 1.0 : 0.0, m[i, j], 9);
        }

        [Fact]
        public void MatrixInverseTimesMatrixIsIdentity()
        {
            // Its determinant is 4*13 - 7*7 + 2*3 = 9, so it can be inverted.
            var a = new MatrixMxN(new double[,] { { 4, 7, 2 }, { 3, 6, 1 }, { 2, 5, 3 } });
            AssertIdentity(a * MatrixMxN.Inverse(a));

            // Zero pivots that need a row from below, after earlier columns are reduced.
            var b = new MatrixMxN(new double[,] { { 1, 1, 0 }, { 1, 1, 1 }, { 0, 1, 0 } });
            AssertIdentity(MatrixMxN.Inverse(b) * b);

            var singular = new MatrixMxN(new double[,] { { 1, 2 }, { 2, 4 } });
            Assert.Throws<ArgumentException>(() => MatrixMxN.Inverse(singular));
            // A 2x3 matrix is not square, so it is rejected as well.
            Assert.Throws<ArgumentException>(() => MatrixMxN.Inverse(new MatrixMxN(2, 3)));
        }

        [Fact]
        public void GaussLinearSolvesRowsOfCoefficientsAndConstant()
        {
            // Each row means sum(a*x) + c = 0: x + y + z = 6, 2y + 5z = -4, 2x + 5y - z = 27.
            var g = new GaussLinear(new[]
            {
                new double[] { 0, 2, 5, 4 },
                new double[] { 1, 1, 1, -6 },
                new double[] { 2, 5, -1, -27 },
            });
            // The first row has 0 for x, so x's pivot must come from another row; the answer (5,
            // 3, -2) fits all three equations.
            double[] x = g.Caculate();
            Assert.Equal(5, x[0], 9);
            Assert.Equal(3, x[1], 9);
            Assert.Equal(-2, x[2], 9);

            // Two equations in two unknowns are set one row at a time, and the second row is twice
            // the first.
            var singular = new GaussLinear(2);
            singular.SetEquation(0, new double[] { 1, 2, 3 });
            singular.SetEquation(1, new double[] { 2, 4, 6 });
            Assert.All(singular.Caculate(), v => Assert.True(double.IsNaN(v)));
        }
    }
}
