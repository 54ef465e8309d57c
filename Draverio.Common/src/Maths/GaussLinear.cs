/*
 * Solves count linear equations by Gaussian elimination on an augmented matrix a, whose row i
 * holds the coefficients and, in column count, a constant on the same side, so each row reads
 * a[i]·x + a[i][count] = 0. Rows come from a constructor or SetEquation; Caculate then reduces a
 * in place and returns the solution.
 */
using System;

namespace Draverio.Common.Maths {
    public class GaussLinear : IDisposable {
        private int count;
        private double[][] a;

        public GaussLinear(int _count) {
            this.count = _count;
            a = new double[count][];
            for (int i = 0; i < count; i++) {
                a[i] = new double[count + 1];
            }
        }

        public GaussLinear(double[][] _a) {
            this.count = _a.Length;
            a = new double[count][];
            for (int i = 0; i < count; i++) {
                a[i] = new double[count + 1];
                // Each source row needs at least count+1 entries; the caller's arrays are copied,
                // not kept.
                Array.Copy(_a[i], a[i], count + 1);
            }
        }

        public void Dispose() {
            a = null;
            count = 0;
        }

        public int Count {
            get { return count; }
        }

        public void SetEquation(int line, double[] _a) {
            Array.Copy(_a, a[line], count + 1);
        }

        protected bool IsZero(double d) { return d == 0d; }

        /// <summary>
        /// 解元线性方程。
        /// 该算法使用直接高斯消元法解线性方程组。
        /// </summary>
        /// <returns>返回方程组的解。如果需要，解中可能包含NaN。</returns>
        public double[] Caculate() {
            double[] ans = new double[count];
            double[] p = null;

            for (int i = 0; i < count; i++) {
                ans[i] = double.NaN;
            }

            // 消元，把a整理成一个上三角矩阵
            for (int i = 0; i < count; i++) {
                // 确保a中i行i列不为零
                for (int j = i; j < count; j++) {
                    // Swaps in the first row with a non-zero entry in column i; the test is exact,
                    // so a tiny non-zero value is accepted as a pivot.
                    if (!IsZero(a[j][i])) {
                        p = a[j]; a[j] = a[i]; a[i] = p;
                        break;
                    }
                }
                // No pivot means the system is singular; every entry of ans is still NaN.
                if (IsZero(a[i][i])) return ans;

                for (int j = i + 1; j < count; j++) {
                    if (!IsZero(a[j][i])) {
                        double b = a[j][i] / a[i][i];
                        for (int k = i; k < count + 1; k++) {
                            a[j][k] -= a[i][k] * b;
                        }
                    }
                }
            }

            // 回代
            for (int i = count - 1; i >= 0; i--) {
                // Columns right of i are already cleared from row i, so x_i = -constant/diagonal;
                // e.g. row [2, -6] gives 3. Column i is then cleared from the rows above.
                ans[i] = -a[i][count] / a[i][i];
                for (int j = 0; j < i; j++) {
                    if (!IsZero(a[j][i])) {
                        double b = a[j][i] / a[i][i];
                        for (int k = i; k < count + 1; k++) {
                            a[j][k] -= a[i][k] * b;
                        }
                    }
                }
            }

            return ans;
        }
    }
}
