/*
 * Small integer geometry values: an axis-aligned rectangle with inclusive corners and union
 * operations, a point, and a size, each compared field by field.
 */
using System;
using System.Linq;

namespace Draverio.Common.Maths {
    public struct IntRect {
        public static readonly IntRect Empty = new IntRect(-1, -1, -1, -1);
        public IntRect(int _x, int _y, int _w, int _h) {
            X = _x; Y = _y; W = _w; H = _h;
        }
        public int X { get; set; }
        public int Y { get; set; }
        public int W { get; set; }
        public int H { get; set; }

        public int X0 { get { return this.X; } }
        /// <summary>
        /// Inclusive right edge: X 2 with W 4 gives X1 5.
        /// </summary>
        public int X1 { get { return this.X + this.W - 1; } }
        public int Y0 { get { return this.Y; } }
        public int Y1 { get { return this.Y + this.H - 1; } }

        /// <summary>
        /// XOR of the fields; equal rectangles get equal hashes, as Equals requires.
        /// </summary>
        public override int GetHashCode() {
            return 0 ^ X.GetHashCode() ^ Y.GetHashCode() ^ W.GetHashCode() ^ H.GetHashCode();
        }
        public override bool Equals(object obj) {
            if (!(obj is IntRect)) return false;
            IntRect that = (IntRect)obj;
            return X == that.X && Y == that.Y && W == that.W && H == that.H;
        }

        /// <summary>
        /// Only when both W and H are negative; a rectangle with W 0 is not empty, yet Contain is
        /// false everywhere because X1 is X-1.
        /// </summary>
        public bool IsEmpty() {
            return this.W < 0 && this.H < 0;
        }
        public bool Contain(int x, int y) {
            return x >= this.X0 && x <= this.X1 && y >= this.Y0 && y <= this.Y1;
        }

        /// <summary>
        /// Smallest rectangle also covering the point; e.g. (2,3,4,5) with point (8,1) becomes
        /// (2,1,7,7).
        /// </summary>
        public IntRect Union(int x, int y) {
            if (IsEmpty()) return new IntRect(x, y, 1, 1);
            int x0 = Math.Min(this.X0, x), x1 = Math.Max(this.X1, x);
            int y0 = Math.Min(this.Y0, y), y1 = Math.Max(this.Y1, y);
            return new IntRect(x0, y0, x1 - x0 + 1, y1 - y0 + 1);
        }
        /// <summary>
        /// An empty side is ignored, so a union can start from Empty.
        /// </summary>
        public IntRect Union(IntRect that) {
            if (this.IsEmpty()) return that;
            if (that.IsEmpty()) return this;
            int x0 = Math.Min(this.X0, that.X0), x1 = Math.Max(this.X1, that.X1);
            int y0 = Math.Min(this.Y0, that.Y0), y1 = Math.Max(this.Y1, that.Y1);
            return new IntRect(x0, y0, x1 - x0 + 1, y1 - y0 + 1);
        }
    }

    public struct IntPoint {
        public IntPoint(int _x, int _y) { X = _x; Y = _y; }
        public int X {
            get;
            set;
        }
        public int Y {
            get;
            set;
        }
        public override int GetHashCode() {
            return 0 ^ X.GetHashCode() ^ Y.GetHashCode();
        }
        public override bool Equals(object obj) {
            if (!(obj is IntPoint)) return false;
            IntPoint that = (IntPoint)obj;
            return this.X == that.X && this.Y == that.Y;
        }
    }

    public struct IntSize {
        public IntSize(int _w, int _h) { W = _w; H = _h; }
        public int W {
            get;
            set;
        }
        public int H {
            get;
            set;
        }
        public override int GetHashCode() {
            return 0 ^ W.GetHashCode() ^ H.GetHashCode();
        }
        public override bool Equals(object obj) {
            if (!(obj is IntSize)) return false;
            IntSize that = (IntSize)obj;
            return this.W == that.W && this.H == that.H;
        }
    }
}
