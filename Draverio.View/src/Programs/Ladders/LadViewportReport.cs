/*
 * A mutable description of a viewport range. Horizontally it spans X0 to X1. Vertically it spans
 * from (N0, Y0, YI0) to (N1, Y1, YI1), compared as network index, then row, then sub-row. CompareX
 * and CompareY return −1, 0 or 1 for before, inside or after, and Inside requires 0 on both. E is
 * fixed at construction and decides whether YI takes part.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Programs.Ladders
{
    public class LadViewportReport : ILadViewportReport
    {
        /// <summary>
        /// E cannot be changed later. The bounds start at 0 and are set through the properties.
        /// </summary>
        public LadViewportReport(Enum_ILadViewportReport _e)
        {
            this.e = _e;
        }
        public Enum_ILadViewportReport E
        {
            get => this.e;
        }
        public int N0
        {
            get => this.n0;
            set => this.n0 = value;
        }
        public int N1
        {
            get => this.n1;
            set => this.n1 = value;
        }
        public int X0
        {
            get => this.x0;
            set => this.x0 = value;
        }
        public int Y0
        {
            get => this.y0;
            set => this.y0 = value;
        }
        public int YI0
        {
            get => this.yi0;
            set => this.yi0 = value;
        }
        public int X1
        {
            get => this.x1;
            set => this.x1 = value;
        }
        public int Y1
        {
            get => this.y1;
            set => this.y1 = value;
        }
        public int YI1
        {
            get => this.yi1;
            set => this.yi1 = value;
        }
        public bool Inside(int _n, int _x, int _y, int _yi)
        {
            return InsideX(_x) && InsideY(_n, _y, _yi);
        }
        public bool InsideX(int _x)
        {
            return CompareX(_x) == 0;
        }
        public bool InsideY(int _n, int _y, int _yi)
        {
            return CompareY(_n, _y, _yi) == 0;
        }
        public int CompareX(int _x)
        {
            // Bounds are inclusive. Example: with x0 = 2 and x1 = 5, x = 1 gives −1, x = 5 gives
            // 0, and x = 6 gives 1.
            if (_x < this.x0)
                return -1;
            if (_x > this.x1)
                return 1;
            return 0;
        }
        public int CompareY(int _n, int _y, int _yi)
        {
            // Example: n0 = 3, y0 = 4, n1 = 5, y1 = 2. Then (4, 99) is inside, because rows in
            // middle networks are not limited; (3, 3) gives −1; (5, 2) gives 0; and (5, 3) gives
            // 1.
            if (_n < this.n0)
                return -1;
            if (_n > this.n1)
                return 1;
            if (_n == this.n0 && _y < this.y0)
                return -1;
            if (_n == this.n1 && _y > this.y1)
                return 1;
            // YI is checked only for a ladder report (its rows have sub-rows). In any other mode, a row equal to a boundary Y
            // counts as inside whatever its YI.
            if (this.e == Enum_ILadViewportReport.Lad)
            {
                if (_n == this.n0 && _y == this.y0 && _yi < this.yi0)
                    return -1;
                if (_n == this.n1 && _y == this.y1 && _yi > this.yi1)
                    return 1;
            }
            return 0;
        }
        private Enum_ILadViewportReport e;
        /// <summary>
        /// All bounds default to 0, so a fresh report covers only X 0 and network 0, row 0, sub-row
        /// 0, until its bounds are set.
        /// </summary>
        private int n0, n1, x0, y0, yi0, x1, y1, yi1;
    }
}
