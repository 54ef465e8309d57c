/*
 * Marks a rectangle of sequence chart cells, columns x0..x1 and rows y0..y1 with both bounds
 * inclusive; Inside tests one cell against it and IsEmpty reports an inverted span on either axis.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.SFCs;

namespace Draverio.Core.Compares.Ladders
{
    //不整合範囲
    public class SfcRange : ISfcRange
    {
        //配列
        protected ISfc sfc;
        //横座標
        //　0
        protected int x0;
        //　1
        protected int x1;
        //高さ座標
        //　0
        protected int y0;
        //　1
        protected int y1;

        //要素設定付きコンストラクタ
        public SfcRange(ISfc _sfc, int _x0, int _x1, int _y0, int _y1)
        {
            //要素設定
            //　配列
            sfc = _sfc;
            //　横座標
            //　　0
            x0 = _x0;
            //　　1
            x1 = _x1;
            //　高さ
            //　　0
            y0 = _y0;
            //　　1
            y1 = _y1;
        }

        //文字列化
        public override string ToString()
        {
            //文字列化して返す
            return string.Format("Y{0}-{1},X{2}-{3}", y0, y1, x0, x1);
        }

        //要素 : 梯子
        public ISfc Sfc
        {
            get
            {
                return sfc;
            }
        }
        //要素 : 横座標
        //　0
        public int X0
        {
            // Inside accepts x0 <= x <= x1, so range Y1-1,X2-4 holds (4,1) but not (5,1) or (3,0).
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
        //要素 : 高さ座標
        //　0
        public int Y0
        {
            // An inverted row span such as Y2-1, as GetRanges builds for an empty side, makes
            // IsEmpty true and Inside false for every cell.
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
        public bool Inside(int x, int y)
        {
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
            //横座標に着目
            //　不完全な整合範囲を含む
            if (x0 > x1) return true;

            //高さ座標に着目
            //　不完全な整合範囲を含む
            if (y0 > y1) return true;

            //不完全な整合範囲ではない
            return false;
        }

    }
}
