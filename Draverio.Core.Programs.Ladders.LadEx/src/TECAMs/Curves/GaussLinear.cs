/*
 * Solves a square linear system by Gaussian elimination with row swapping, followed by
 * back-substitution. Each row holds count coefficients and one extra column, and every row is read
 * as coefficients·X + last = 0, so the last column carries the negated right-hand side.
 */
using System;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves
{
    /// <summary>
    /// 高斯消元线性计算
    /// </summary>
    public class GaussLinear : IDisposable
    {

        private int count;  // 阶数
        /// <summary>
        /// count rows of count+1 doubles; Caculate swaps rows by reference.
        /// </summary>
        private double[][] a;  // 各项

        public GaussLinear(int _count)
        {
            count = _count;
            a = new double[count][];

            for (int i = 0; i < count; i++)
            {
                a[i] = new double[count + 1];
            }
        }

        public GaussLinear(double[][] _a)
        {
            count = _a.Length;
            a = new double[count][];

            for (int i = 0; i < count; i++)
            {
                a[i] = new double[count + 1];
                // Copying the rows keeps the caller's arrays unchanged by Caculate; each source
                // row needs at least count+1 elements or Array.Copy throws.
                Array.Copy(_a[i], a[i], count + 1);
            }
        }

        /// <summary>
        /// 析构
        /// </summary>
        public void Dispose()
        {
            a = null;
            count = 0;
        }

        /// <summary>
        /// 阶数
        /// </summary>
        public int Count
        {
            get { return count; }
        }

        /// <summary>
        /// 设置指定的阶数方程
        /// </summary>
        /// <param name="line">编号</param>
        /// <param name="_a">各项系数</param>
        public void SetEquation(int line, double[] _a)
        {
            Array.Copy(_a, a[line], count + 1);
        }

        /// <summary>
        /// 是否为一个接近0的数
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        protected bool IsZero(double d)
        {
            return Math.Abs(d) <= 1e-8;
        }

        /// <summary>
        /// 计算
        /// </summary>
        /// <returns></returns>
        public double[] Caculate()
        {
            // Works on a in place, so the stored equations are reduced after the call.
            double[] X = new double[count];
            double[] ai;

            for (int i = 0; i < count; i++)
            {
                // NaN marks an unsolved system: when a column has no usable pivot, the method
                // returns this array as is.
                X[i] = Double.NaN;
            }

            for (int i = 0; i < count; i++)
            {
                // Swaps in the first row at or below i whose entry in column i is above the 1e-8
                // tolerance.
                for (int j = i; j < count; j++)
                {
                    if (!IsZero(a[j][i]))
                    {
                        ai = a[j];
                        a[j] = a[i];
                        a[i] = ai;
                        break;
                    }
                }
                
                if(IsZero(a[i][i]))
                {
                    return X;
                }

                for (int j = i + 1; j < count; j++)
                {
                    if (!IsZero(a[j][i]))
                    {
                        double e = a[j][i] / a[i][i];

                        for (int k = i; k < count + 1; k++)
                        {
                            a[j][k] -= a[i][k] * e;
                        }
                    }
                }
            }

            // In back-substitution, row i has only its pivot and last column left, and clearing
            // column i from every row above lets each earlier row reduce the same way. For count 1
            // and row [2, −6], X[0] = 6/2 = 3.
            for (int i = count - 1; i >= 0; i--)
            {
                X[i] = -a[i][count] / a[i][i];

                for (int j = 0; j < i; j++)
                {
                    if (!IsZero(a[j][i]))
                    {
                        double e = a[j][i] / a[i][i];

                        for (int k = i; k < count + 1; k++)
                        {
                            a[j][k] -= a[i][k] * e;
                        }
                    }
                }
            }

            return X;
        }

    }

    
}
