/*
 * Records one mismatch between two sequence charts as the two charts plus a list of cell ranges
 * for each. Inside picks a side by reference to the given chart and reports whether any of that
 * side's ranges holds the cell. IsEmpty is true only when that side has exactly one range and it
 * is empty, the form GetRanges builds for a side with no cells in the difference. A chart matching
 * neither side gives false from both.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.SFCs;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Draverio.Core.Compares.Ladders
{
    //比較記録
    public class SfcDifference : ISfcDifference
    {
        //配列
        //　要素 0
        private ISfc sfc0;
        //　要素 1
        private ISfc sfc1;

        //不整合範囲一覧
        //　要素 0
        private List<ISfcRange> r0s;
        //　要素 1
        private List<ISfcRange> r1s;

        //要素設定付きコンストラクタ
        public SfcDifference(ISfc _sfc0, ISfc _sfc1, IEnumerable<ISfcRange> _r0s, IEnumerable<ISfcRange> _r1s)
        {
            //要素設定
            //　配列 0
            sfc0 = _sfc0;
            //　配列 1
            sfc1 = _sfc1;

            //不整合範囲一覧
            //　要素 0
            r0s = _r0s.ToList();
            //　要素 1
            r1s = _r1s.ToList();
        }

        //文字列化
        public override string ToString()
        {
            //StringBuilder
            var builder = new System.Text.StringBuilder();

            //{
            builder.Append('{');
            // For SfcRange objects the text reads like {Y0-0,X2-4} <==> {Y2-1,X4-3}; several
            // ranges on one side are joined with commas.
            for (int i = 0; i < r0s.Count(); i++)
            {
                //i番目が0より後なら…
                if (i > 0)
                {
                    //,を追加
                    builder.Append(',');
                }

                //文字列化して追加
                builder.Append(r0s[i]);
            }

            //} <==> {
            builder.Append("} <==> {");
            // Side 1 follows the separator in the same comma-joined form.
            for (int i = 0; i < r1s.Count(); i++)
            {
                //i番目が0より後なら…
                if (i > 0)
                {
                    //,を追加
                    builder.Append(',');
                }

                //文字列化して追加
                builder.Append(r1s[i]);
            }

            //}
            builder.Append('}');

            //文字列化して返す
            return builder.ToString();
        }

        //要素 : 比較記録
        //　要素 0
        public ISfc Sfc0
        {
            get
            {
                return sfc0;
            }
        }
        //　要素 1
        public ISfc Sfc1
        {
            get
            {
                return sfc1;
            }
        }

        //要素 : シーケンス範囲一覧
        //　要素 0
        public IList<ISfcRange> R0s
        {
            get
            {
                return r0s;
            }
        }
        //　要素 1
        public IList<ISfcRange> R1s
        {
            get
            {
                return r1s;
            }
        }

        //不整合範囲内判定
        public bool Inside(ISfc sfc, int x, int y)
        {
            //配列が 0 と同じなら…
            if (sfc == sfc0)
            {
                // When sfc0 and sfc1 are the same object, only side 0's ranges are ever checked.
                return r0s.FirstOrDefault(_r0 => _r0.Inside(x, y)) != null;
            }

            //配列が 1 と同じなら…
            if (sfc == sfc1)
            {
                // Reached only for a chart other than sfc0; stops at the first side-1 range that
                // holds (x, y).
                return r1s.FirstOrDefault(_r1 => _r1.Inside(x, y)) != null;
            }

            //不整合範囲外
            return false;
        }

        //不整合範囲空判定
        public bool IsEmpty(ISfc sfc)
        {
            //配列が 0 と同じなら…
            if (sfc == sfc0)
            {
                //単一かつ空判定が真なら 真 他 偽
                return r0s.Count() == 1 && r0s[0].IsEmpty();
            }

            //配列が 1 と同じなら…
            if (sfc == sfc1)
            {
                //単一かつ空判定が真なら 真 他 偽
                return r1s.Count() == 1 && r1s[0].IsEmpty();
            }

            //不整合範囲外なら 偽
            return false;
        }
    }
}
