using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.UI.VirStacks;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Ladders.SpotBoards;
using Draverio.Common.Programs.SFCs;
using Draverio.View.GXWorks3.Values;
using Draverio.View.GXWorks3.Lines;
using Draverio.View.GXWorks3.Units;
using Draverio.Core;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// 程序界面可见范围报告
    /// </summary>
    public class GXW3LadViewportReport
    {
        /// <summary>
        /// Visible part of the diagram. N0..N1 is the range of physical structures shown. Y0 is the
        /// first visible logical row inside structure N0, and Y1 is the last inside structure N1.
        /// X0..X1 is the visible column range. All bounds are inclusive.
        /// </summary>
        private int n0;
        private int n1;
        private int x0;
        private int y0;
        private int x1;
        private int y1;
        /// <summary>
        /// 结构物理顶
        /// </summary>
        public int N0 { get { return n0; } set { n0 = value; } }
        /// <summary>
        /// 结构物理底
        /// </summary>
        public int N1 { get { return n1; } set { n1 = value; } }
        /// <summary>
        /// x 轴逻辑起点
        /// </summary>
        public int X0 { get { return x0; } set { x0 = value; } }
        /// <summary>
        /// 结构物理顶处的逻辑顶
        /// </summary>
        public int Y0 { get { return y0; } set { y0 = value; } }
        /// <summary>
        /// x 轴逻辑终点
        /// </summary>
        public int X1 { get { return x1; } set { x1 = value; } }
        /// <summary>
        /// 结构物理底处的逻辑底
        /// </summary>
        public int Y1 { get { return y1; } set { y1 = value; } }

        /// <summary>
        /// 检查这个点是否正好显示在窗体内，允许出现正好在边界上的点
        /// </summary>
        /// <param name="_n">n 轴坐标号，物理的</param>
        /// <param name="_x">x 轴坐标号，逻辑的</param>
        /// <param name="_y">y 轴坐标号，逻辑的</param>
        /// <returns>返回 true 证明该点在窗体范围内。</returns>
        public bool Inside(int _n, int _x, int _y)
        {
            return InsideX(_x) && InsideY(_n, _y);
        }
        /// <summary>
        /// 检查这个逻辑内点正好显示在窗体内，允许出现正好在边界上的点
        /// </summary>
        /// <param name="_x">x 轴坐标号，逻辑的</param>
        /// <returns>返回 true 证明该点在窗体范围内。</returns>
        public bool InsideX(int _x)
        {
            return CompareX(_x) == 0;
        }
        /// <summary>
        /// 检查这个点是否正好显示在窗体内，允许出现正好在边界上的点
        /// </summary>
        /// <param name="_n">n 轴坐标号，物理的</param>
        /// <param name="_y">y 轴坐标号，逻辑的</param>
        /// <returns>返回 true 证明该点在窗体范围内。</returns>
        public bool InsideY(int _n, int _y)
        {
            return CompareY(_n, _y) == 0;
        }
        /// <summary>
        /// 比较这个逻辑内点与当前可见列表范围的关系(-1: 比可见范围小, 0: 在可见范围内, 1: 比可见范围大)
        /// </summary>
        /// <param name="_x">x 轴坐标号，逻辑的</param>
        /// <returns>返回 -1: 比可见范围小,0: 在可见范围内, 1: 比可见范围大</returns>
        public int CompareX(int _x)
        {
            // Example: x0=2 and x1=9 give -1 for 1, 0 for 2 through 9, and 1 for 10.
            if (_x < x0) return -1;
            if (_x > x1) return 1;
            return 0;
        }
        /// <summary>
        /// 比较这个点与当前可见范围的关系(-1: 比可见范围小, 0: 在可见范围内, 1: 比可见范围大)
        /// </summary>
        /// <param name="_n">n 轴坐标号，物理的</param>
        /// <param name="_y">y 轴坐标号，逻辑的</param>
        /// <returns>返回 -1: 比可见范围小,0: 在可见范围内, 1: 比可见范围大</returns>
        public int CompareY(int _n, int _y)
        {
            // Structures strictly between n0 and n1 are inside whatever y is. Only the edge
            // structures check y. Example: n0=2, y0=5, n1=4, y1=3 gives (3,99) → 0, (2,4) → -1,
            // (2,5) → 0, (4,4) → 1. When n0 equals n1, both y limits apply.
            if (_n < n0) return -1;
            else if (_n > n1) return 1;
            else if (_n == n0 && _y < y0) return -1;
            else if (_n == n1 && _y > y1) return 1;
            return 0;
        }
    }
}
