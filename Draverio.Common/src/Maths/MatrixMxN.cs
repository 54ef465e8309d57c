/*
 * Dense matrix of doubles supporting element-wise arithmetic, products, transposition and
 * Gauss-Jordan inversion. Static operations and operators return new matrices, while ExchangeRow,
 * ExchangeColumn and the Transform methods change the matrix in place; Inverse is built from the
 * row methods. Above a size threshold the loops switch to Parallel.For, where each iteration
 * writes its own cells. Because it is a struct holding an array reference, copies share the same
 * array, so in-place changes show through every copy until Clone is used.
 */
using System;
using System.Threading.Tasks;

namespace Draverio.Common.Maths
{
    public struct MatrixMxN
    {
        /// <summary>
        /// Null in a default-constructed value, so members that touch it throw until one of the
        /// constructors has run.
        /// </summary>
        private double[,] _innerData;

        /// <summary>
        /// Wraps the given array without copying, so later changes to that array appear in the
        /// matrix.
        /// </summary>
        public MatrixMxN(double[,] data)
        {
            _innerData = data;
        }

        public MatrixMxN(int m, int n)
        {
            // Rejects zero or negative sizes.
            if (m <= 0 || n <= 0)
                throw new ArgumentOutOfRangeException("m and n must be not less than zero!");
            _innerData = new double[m, n];
        }

        public double this[int m, int n]
        {
            get { return _innerData[m, n]; }
            set { _innerData[m, n] = value; }
        }

        public int M { get { return _innerData.GetLength(0); } }

        public int N { get { return _innerData.GetLength(1); } }

        public static MatrixMxN Transpose(MatrixMxN matrix)
        {
            int M = matrix.M;
            int N = matrix.N;
            double[,] data = new double[N, M];
            double[,] innerData = matrix._innerData;
            // Matrices under 200,000 elements use plain loops; larger ones split the work across
            // threads.
            if (innerData.Length < 200 * 1000)
            {
                for (int i = 0; i < N; i++)
                {
                    for (int j = 0; j < M; j++)
                    {
                        data[i, j] = innerData[j, i];
                    }
                }
            }
            else
            {
                // Each (i, j) cell is written by exactly one iteration, so the nested parallel
                // loops need no locking.
                Parallel.For(0, N, (i) =>
                {
                    Parallel.For(0, M, (j) =>
                    {
                        data[i, j] = innerData[j, i];
                    });
                });
            }
            return new MatrixMxN(data);
        }

        public static MatrixMxN Add(MatrixMxN left, MatrixMxN right)
        {
            int M = left.M;
            int N = left.N;
            // Shapes must match exactly.
            if (M != right.M || N != right.N)
            {
                throw new ArgumentException("the structure of matrix is error!");
            }
            double[,] data = new double[M, N];
            double[,] leftData = left._innerData;
            double[,] rightData = right._innerData;
            if (leftData.Length < 200 * 1000)
            {
                for (int i = 0; i < M; i++)
                {
                    for (int j = 0; j < N; j++)
                    {
                        data[i, j] = leftData[i, j] + rightData[i, j];
                    }
                }
            }
            else
            {
                Parallel.For(0, M, (i) =>
                {
                    Parallel.For(0, N, (j) =>
                    {
                        data[i, j] = leftData[i, j] + rightData[i, j];
                    });
                });
            }
            return new MatrixMxN(data);
        }

        public static MatrixMxN Subtract(MatrixMxN left, MatrixMxN right)
        {
            int M = left.M;
            int N = left.N;
            if (M != right.M || N != right.N)
            {
                throw new ArgumentException("the structure of matrix is error!");
            }
            double[,] data = new double[M, N];
            double[,] leftData = left._innerData;
            double[,] rightData = right._innerData;
            if (leftData.Length < 200 * 1000)
            {
                for (int i = 0; i < M; i++)
                {
                    for (int j = 0; j < N; j++)
                    {
                        data[i, j] = leftData[i, j] - rightData[i, j];
                    }
                }
            }
            else
            {
                Parallel.For(0, M, (i) =>
                {
                    Parallel.For(0, N, (j) =>
                    {
                        data[i, j] = leftData[i, j] - rightData[i, j];
                    });
                });
            }
            return new MatrixMxN(data);
        }

        public static MatrixMxN Multiply(MatrixMxN mat, double number)
        {
            int M = mat.M;
            int N = mat.N;
            double[,] data = new double[M, N];
            double[,] matData = mat._innerData;
            // Scalar multiplication switches to parallel loops at 100,000 elements, a lower
            // threshold than addition.
            if (matData.Length < 100 * 1000)
            {
                for (int i = 0; i < M; i++)
                {
                    for (int j = 0; j < N; j++)
                    {
                        data[i, j] = matData[i, j] * number;
                    }
                }
            }
            else
            {
                Parallel.For(0, M, (i) =>
                {
                    Parallel.For(0, N, (j) =>
                    {
                        data[i, j] = matData[i, j] * number;
                    });
                });
            }
            return new MatrixMxN(data);
        }

        public static MatrixMxN Multiply(MatrixMxN left, MatrixMxN right)
        {
            int M = left.M;
            int N = right.N;
            int Len = left.N;
            // Inner sizes must agree: an M x Len matrix times a Len x N matrix gives M x N.
            if (Len != right.M)
            {
                throw new ArgumentException("the structure of matrix is error!");
            }
            double[,] data = new double[M, N];
            double[,] leftData = left._innerData;
            double[,] rightData = right._innerData;
            // The threshold counts only the left matrix's elements. The sequential path sums into
            // zero-initialised cells with +=.
            if (leftData.Length < 100 * 1000)
            {
                for (int i = 0; i < M; i++)
                {
                    for (int j = 0; j < N; j++)
                    {
                        for (int k = 0; k < Len; k++)
                        {
                            data[i, j] += leftData[i, k] * rightData[k, j];
                        }
                    }
                }
            }
            else
            {
                Parallel.For(0, M, (i) =>
                {
                    Parallel.For(0, N, (j) =>
                    {
                        // Each cell's dot product is itself split in halves and summed in parallel
                        // by _ParallelCompute.
                        data[i, j] = _ParallelCompute(leftData, rightData, i, j, 0, Len);
                    });
                });
            }
            return new MatrixMxN(data);
        }

        /// <summary>
        /// Returns the sum of leftData[i,k]*rightData[k,j] for k in [start,end) by halving the
        /// range until one term is left, then adding the two halves. Example: [0,4) splits into
        /// [0,2) and [2,4), and each of those into single terms. Needs end greater than start.
        /// </summary>
        private static double _ParallelCompute(double[,] leftData, double[,] rightData,
            int i, int j, int start, int end)
        {
            double value = 0;
            if (start < end - 1)
            {
                int mid = (start + end) / 2;
                double leftValue = 0;
                double rightValue = 0;
                Parallel.Invoke(
                    () => { leftValue = _ParallelCompute(leftData, rightData, i, j, start, mid); },
                    () => { rightValue = _ParallelCompute(leftData, rightData, i, j, mid, end); }
                );
                value += leftValue;
                value += rightValue;
            }
            else
            {
                value += leftData[i, start] * rightData[start, j];
            }
            return value;
        }

        public static MatrixMxN operator +(MatrixMxN left, MatrixMxN right)
        {
            return MatrixMxN.Add(left, right);
        }

        public static MatrixMxN operator -(MatrixMxN left, MatrixMxN right)
        {
            return MatrixMxN.Subtract(left, right);
        }

        public static MatrixMxN operator *(MatrixMxN left, MatrixMxN right)
        {
            return MatrixMxN.Multiply(left, right);
        }

        public static MatrixMxN operator *(MatrixMxN mat, double number)
        {
            return MatrixMxN.Multiply(mat, number);
        }

        public static MatrixMxN operator *(double number, MatrixMxN mat)
        {
            return MatrixMxN.Multiply(mat, number);
        }

        public static MatrixMxN operator /(MatrixMxN mat, double number)
        {
            // Division multiplies by 1/number, so dividing by zero gives infinities or NaN rather
            // than an exception.
            return MatrixMxN.Multiply(mat, 1.0 / number);
        }


        /// <summary>
        /// Applies the same row operations to a clone of the matrix and to an identity matrix, so
        /// when the clone reaches identity the second holds the inverse. The input is left
        /// unchanged. Throws for a non-square matrix or when a column has no nonzero entry at or
        /// below the pivot. A pivot is swapped only when it is exactly zero.
        /// </summary>
        public static MatrixMxN Inverse(MatrixMxN matrix)
        {
            int n = matrix.N;
            if (n != matrix.M)
            {
                throw new ArgumentException("the structure of matrix is error!");
            }
            double[,] data = new double[n, n];
            // The identity starts as the zero array with ones set on the diagonal.
            Parallel.For(0, n, (i) => { data[i, i] = 1; });
            var retMat = new MatrixMxN(data);
            var transMat = matrix.Clone();
            for (int i = 0; i < n; i++)
            {
                //分支主元素为0，换行
                if (transMat._innerData[i, i] == 0)
                {
                    int val = -1;
                    for (int j = i + 1; j < n; j++)
                    {
                        if (transMat._innerData[j, i] != 0)
                        {
                            val = j;
                            break;
                        }
                    }
                    // A column that is zero in every row below the pivot means the matrix has no
                    // inverse; the rows above are already reduced and must not move.
                    if (val < 0)
                    {
                        //矩阵奇异
                        throw new ArgumentException("the matrix is singular!");
                    }
                    //换行
                    transMat.ExchangeRow(i, val);
                    retMat.ExchangeRow(i, val);
                }
                //分支主元素不为1,变换行
                if (transMat._innerData[i, i] != 1)
                {
                    // Scaling makes the pivot 1; a pivot of 4 gives ratio 0.25 for the whole row
                    // in both matrices.
                    var ratio = 1.0 / transMat._innerData[i, i];
                    transMat.TransformRow(i, ratio);
                    retMat.TransformRow(i, ratio);
                }
                //分支主元素异列变换为0
                Parallel.For(0, n, (j) =>
                {
                    // Each iteration changes only its own row j and reads row i, which is never j,
                    // so rows can be cleared in parallel.
                    if (transMat._innerData[j, i] != 0 && j != i)
                    {
                        // With the pivot at 1, adding -a times row i sets entry (j,i) to 0; for a
                        // = 3 this subtracts 3 times row i from row j.
                        var ratio = -transMat._innerData[j, i];
                        transMat.TransformRow(j, i, ratio);
                        retMat.TransformRow(j, i, ratio);
                    }
                });
            }
            return retMat;
        }

        /// <summary>
        /// 交换行
        /// </summary>
        public void ExchangeRow(int row1, int row2)
        {
            // Swaps every column of the two rows; it runs in parallel only above 20,000 columns.
            double[,] data = this._innerData;
            int n = this.N;
            if (n < 20 * 1000)
            {
                for (int i = 0; i < n; i++)
                {
                    var t = data[row1, i];
                    data[row1, i] = data[row2, i];
                    data[row2, i] = t;
                }
            }
            else
            {
                Parallel.For(0, N, (column) =>
                {
                    var t = data[row1, column];
                    data[row1, column] = data[row2, column];
                    data[row2, column] = t;
                });
            }
        }

        /// <summary>
        /// 交换列
        /// </summary>
        public void ExchangeColumn(int column1, int column2)
        {
            // Swaps every row of the two columns; it runs in parallel only above 20,000 rows.
            double[,] data = this._innerData;
            int m = this.M;
            if (m < 20 * 1000)
            {
                for (int i = 0; i < m; i++)
                {
                    var t = data[i, column1];
                    data[i, column1] = data[i, column2];
                    data[i, column2] = t;
                }
            }
            else
            {
                Parallel.For(0, m, (row) =>
                {
                    var t = data[row, column1];
                    data[row, column1] = data[row, column2];
                    data[row, column2] = t;
                });
            }
        }

        /// <summary>
        /// 将行1加上行2的ratio倍
        /// </summary>
        /// <param name="row1">行1</param>
        /// <param name="row2">行2</param>
        /// <param name="ratio">比率</param>
        public void TransformRow(int row1, int row2, double ratio)
        {
            // Adds ratio times row2 into row1 column by column; Inverse uses it to clear entries
            // outside the pivot row.
            double[,] data = this._innerData;
            int n = this.N;
            if (n < 10000)
            {
                for (int i = 0; i < n; i++)
                {
                    data[row1, i] += data[row2, i] * ratio;
                }
            }
            else
            {
                Parallel.For(0, n, (column) =>
                {
                    data[row1, column] += data[row2, column] * ratio;
                });
            }
        }

        /// <summary>
        /// 将列1加上列2的ratio倍
        /// </summary>
        /// <param name="column1">列1</param>
        /// <param name="column2">列2</param>
        /// <param name="ratio">比率</param>
        public void TransformColumn(int column1, int column2, double ratio)
        {
            double[,] data = this._innerData;
            int m = this.M;
            if (m < 10000)
            {
                for (int i = 0; i < m; i++)
                {
                    data[i, column1] += data[i, column2] * ratio;
                }
            }
            else
            {
                Parallel.For(0, m, (row) =>
                {
                    data[row, column1] += data[row, column2] * ratio;
                });
            }
        }

        /// <summary>
        /// 将行1乘上比率
        /// </summary>
        /// <param name="row">行1</param>
        /// <param name="ratio">比率</param>
        public void TransformRow(int row, double ratio)
        {
            // Scales the whole row in place; Inverse uses it to make a pivot 1.
            double[,] data = this._innerData;
            int n = this.N;
            if (n < 10000)
            {
                for (int i = 0; i < n; i++)
                {
                    data[row, i] *= ratio;
                }
            }
            else
            {
                Parallel.For(0, n, (column) =>
                {
                    data[row, column] *= ratio;
                });
            }
        }

        /// <summary>
        /// 将列1乘ratio倍
        /// </summary>
        /// <param name="column">列1</param>
        /// <param name="ratio">比率</param>
        public void TransformColumn(int column, double ratio)
        {
            // Scales the whole column in place, switching to parallel loops at 10,000 rows.
            double[,] data = this._innerData;
            int m = this.M;
            if (m < 10000)
            {
                for (int i = 0; i < m; i++)
                {
                    data[i, column] *= ratio;
                }
            }
            else
            {
                Parallel.For(0, m, (row) =>
                {
                    data[row, column] *= ratio;
                });
            }
        }

        /// <summary>
        /// Returns a matrix with its own array. Array.Copy copies a rectangular array element by
        /// element in row order, so the shape and values match.
        /// </summary>
        public MatrixMxN Clone()
        {
            double[,] mat = new double[this.M, this.N];
            Array.Copy(this._innerData, mat, this._innerData.Length);
            return new MatrixMxN(mat);
        }
    }
}
