using System.Windows;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.View.GXWorks3.Properties;
using Draverio.Core;
using Draverio.Core.Mains;
using Draverio.Core.Mains.Monitor;
using System.Windows.Controls;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// ラダーのビューポート変更通知先を表します。
    /// </summary>
    public class GXW3LadViewportReport
    {
        /// <summary>
        /// A rectangle in grid space: rows N0..N1 bound the range, and Y0 applies only on row N0
        /// while Y1 applies only on row N1, so rows between them are inside for every Y.
        /// </summary>
        int n0, n1, x0, y0, x1, y1;

        /// <summary>
        /// 行のインデクスの最小値を取得、又は設定します。
        /// </summary>
        public int N0
        {
            get { return n0; }
            set { n0 = value; }
        }

        /// <summary>
        /// 行のインデクスの最大値を取得、又は設定します。
        /// </summary>
        public int N1
        {
            get { return n1; }
            set { n1 = value; }
        }

        /// <summary>
        /// X座標の最小値を取得、又は設定します。
        /// </summary>
        public int X0
        {
            get { return x0; }
            set { x0 = value; }
        }

        /// <summary>
        /// Y座標の最小値を取得、又は設定します。
        /// </summary>
        public int Y0
        {
            get { return y0; }
            set { y0 = value; }
        }

        /// <summary>
        /// X座標の最大値を取得、又は設定します。
        /// </summary>
        public int X1
        {
            get { return x1; }
            set { x1 = value; }
        }

        /// <summary>
        /// Y座標の最大値を取得、又は設定します。
        /// </summary>
        public int Y1
        {
            get { return y1; }
            set { y1 = value; }
        }

        /// <summary>
        /// 指定されたグリッド位置が矩形内部にあるか否かを判別します。
        /// </summary>
        /// <param name="_n">行のインデクス。</param>
        /// <param name="_x">X座標。</param>
        /// <param name="_y">Y座標。</param>
        /// <returns>
        /// 指定されたグリッド位置が矩形内部にある場合は true 。
        /// それ以外の場合は false 。
        /// </returns>
        public bool Inside(int _n, int _x, int _y)
        {
            // Both axes must be inside; X is checked first and a miss there skips the row check.
            return InsideX(_x) && InsideY(_n, _y);
        }

        /// <summary>
        /// 指定されたX座標が矩形内部にあるか否かを判別します。
        /// </summary>
        /// <param name="_x">X座標。</param>
        /// <returns>
        /// 指定されたX座標が矩形内部にある場合は true 。
        /// それ以外の場合は false 。
        /// </returns>
        public bool InsideX(int _x)
        {
            return CompareX(_x) == 0;
        }

        /// <summary>
        /// 指定されたY座標が矩形内部にあるか否かを判別します。
        /// </summary>
        /// <param name="_n">行のインデクス。</param>
        /// <param name="_y">Y座標。</param>
        /// <returns>
        /// 指定されたY座標が矩形内部にある場合は true 。
        /// それ以外の場合は false 。
        /// </returns>
        public bool InsideY(int _n, int _y)
        {
            return CompareY(_n, _y) == 0;
        }

        /// <summary>
        /// 指定されたグリッド位置の矩形内外を比較します。
        /// </summary>
        /// <param name="_x">X座標。</param>
        /// <returns>
        /// グリッド位置が矩形内部にある場合は +0 。
        /// 矩形内部より先に位置する場合は負数。
        /// 矩形内部より後に位置する場合は正数。
        /// </returns>
        public int CompareX(int _x)
        {
            // Bounds are inclusive at both ends, so X0 == X1 still admits one column, while X0 >
            // X1 makes every X compare as outside.
            if (_x < x0) return -1;
            if (_x > x1) return +1;
            return 0;
        }

        /// <summary>
        /// 指定されたグリッド位置の矩形内外を比較します。
        /// </summary>
        /// <param name="_n">行のインデクス。</param>
        /// <param name="_y">Y座標。</param>
        /// <returns>
        /// グリッド位置が矩形内部にある場合は +0 。
        /// 矩形内部より先に位置する場合は負数。
        /// 矩形内部より後に位置する場合は正数。
        /// </returns>
        public int CompareY(int _n, int _y)
        {
            // Rows are compared before Y, giving a row-major order: any position on an earlier row
            // is before the rectangle whatever its Y.
            if (_n < n0) return -1;
            if (_n > n1) return +1;
            // Y0 cuts only the first row and Y1 only the last; with N0 == N1 both apply to the
            // same row, e.g. N0 = N1 = 3, Y0 = 2, Y1 = 5 admits row 3 at Y 2..5 only.
            if (_n == n0 && _y < y0) return -1;
            if (_n == n1 && _y > y1) return +1;
            return 0;
        }
    }
}
