/*
 * Describes one mismatched area of a ladder as an inclusive span of net numbers plus, for a single
 * net, an inclusive box of screen columns and rows. Inside uses the coordinates only when the span
 * covers one net; a span over several nets covers each of those nets whole. IsEmpty treats an
 * inverted net span, or an inverted column or row span on a single net, as no area at all.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Compares.Ladders
{
    //梯子内の不整合範囲の記録
    public class LadRange : ILadRange
    {
        //梯子
        protected ILad lad;
        //ネット番号
        //　0
        protected int n0;
        //　1
        protected int n1;
        //画面上のX座標
        //　0
        protected int x0;
        //　1
        protected int x1;
        //画面上のY座標
        //　0
        protected int y0;
        //　1
        protected int y1;

        //要素設定付きコンストラクタ
        public LadRange(ILad _lad, int _n0, int _n1, int _x0, int _x1, int _y0, int _y1)
        {
            //要素設定
            //　梯子
            lad = _lad;
            //　ネット番号
            //　　0
            n0 = _n0;
            //　　1
            n1 = _n1;
            //　画面上のX座標
            //　　0
            x0 = _x0;
            //　　1
            x1 = _x1;
            //　画面上のY座標
            //　　0
            y0 = _y0;
            //　　1
            y1 = _y1;
        }

        //文字列化
        public override string ToString()
        {
            //文字列化して返す
            return string.Format("N{0}-{1},Y{2}-{3},X{4}-{5}", n0, n1, y0, y1, x0, x1);
        }

        //要素 : 梯子
        public ILad Lad
        {
            get
            {
                return lad;
            }
        }
        //要素 : ネット番号
        //　0
        public int N0
        {
            // N0 and N1 are inclusive bounds; Inside accepts any n with N0 <= n <= N1 before
            // looking at coordinates.
            get
            {
                return n0;
            }
        }
        //　1
        public int N1
        {
            get
            {
                return n1;
            }
        }
        //要素 : 画面上の横座標
        //　0
        public int X0
        {
            // X0..X1 and Y0..Y1 only matter when N0 equals N1: range N2-4 holds net 3 at any x and
            // y, while range N3-3,Y0-2,X1-4 does not hold (3, x 5, y 1) because 5 > 4.
            get
            {
                return x0;
            }
        }
        //　1
        public int X1
        {
            get
            {
                return x1;
            }
        }
        //要素 : 画面上の高さ座標
        //　0
        public int Y0
        {
            // On a single-net range, Y0 greater than Y1 (or X0 greater than X1) makes IsEmpty true
            // and Inside false for every point.
            get
            {
                return y0;
            }
        }
        //　1
        public int Y1
        {
            get
            {
                return y1;
            }
        }

        //不整合範囲内判定
        public bool Inside(int n, int x, int y)
        {
            //ネット番号に着目
            //　比較範囲外で終了
            if (n < n0 || n > n1) return false;

            //ネット番号に着目
            //　比較範囲内で真値を返す
            if (n0 < n1) return true;

            //横座標に着目
            //　比較範囲外で終了
            if (x < x0 || x > x1) return false;

            //高さ座標に着目
            //　比較範囲外で終了
            if (y < y0 || y > y1) return false;

            //比較範囲内で真値を返す
            return true;
        }

        //不整合範囲空判定
        public bool IsEmpty()
        {
            //ネット番号に着目
            //　不整範囲合空である
            if (n0 > n1) return true;

            //ネット番号に着目
            //　横座標に着目
            //　　不整範囲合空である
            if (n0 == n1 && x0 > x1) return true;

            //ネット番号に着目
            //　高さ座標に着目
            //　　不整範囲合空である
            if (n0 == n1 && y0 > y1) return true;

            //不完全な整合範囲である
            return false;
        }

    }
}
