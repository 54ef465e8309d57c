/*
 * Holds an inclusive column and row range and reports where a given index falls relative to it.
 */
using Draverio.Common.Programs.SFCs;

namespace Draverio.View.Programs.SFCs
{
    // @1 视口阈值报告
    public class SfcViewportReport : ISfcViewportReport
    {
        // @1-1 保存参数
        private int x0;
        private int x1;
        private int y0;
        private int y1;

        // @2 属性
        public int X0 { get => x0; set => x0 = value; }
        public int X1 { get => x1; set => x1 = value; }
        public int Y0 { get => y0; set => y0 = value; }
        public int Y1 { get => y1; set => y1 = value; }

        // @3 是否x在两个视口阈值之内
        public bool InsideX(int _x) => CompareX(_x) == 0;

        // @4 是否y在两个视口阈值之内
        public bool InsideY(int _y) => CompareY(_y) == 0;

        // @5 判断x的值的范围
        public int CompareX(int _x)
        {
            // Returns -1 below x0, 1 above x1 and 0 otherwise, with both bounds included. Example:
            // x0 2 and x1 5 give -1 for 1, 0 for 5 and 1 for 6.
            if (_x < x0)
            {
                return -1;
            }
            if (_x > x1)
            {
                return 1;
            }
            return 0;
        }

        // @6 判断y的值的范围
        public int CompareY(int _y)
        {
            // Applies the same inclusive test as CompareX, using y0 and y1.
            if (_y < y0)
            {
                return -1;
            }
            if (_y > y1)
            {
                return 1;
            }
            return 0;
        }
    }
}
