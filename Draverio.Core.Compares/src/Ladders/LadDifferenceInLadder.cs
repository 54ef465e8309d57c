/*
 * Records one mismatch found between two ladders: the two ladders compared and, for each of them,
 * a list of ranges marking the mismatched area. Inside takes a net from a ladder, statement list
 * or FBD view, finds the owning ladder by reference against the two stored ladders, and asks that
 * side's ranges whether the net number and screen position fall in any of them. IsEmpty reports a
 * side whose mismatch is one empty range. LadDifferenceInSfc adds the two sequence units the
 * compared ladders belong to.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Compares.Ladders
{
    //両梯子の不整合の記録
    public class LadDifference : ILadDifference
    {
        //比較した2つの梯子
        //　要素 0
        private ILad lad0;
        //　要素 1
        private ILad lad1;

        //不整合範囲一覧
        //　要素 0
        private List<ILadRange> r0s;
        //　要素 1
        private List<ILadRange> r1s;

        //要素設定付きコンストラクタ
        public LadDifference(ILad _lad0, ILad _lad1, IEnumerable<ILadRange> _r0s, IEnumerable<ILadRange> _r1s)
        {
            //要素設定
            //　要素 0
            lad0 = _lad0;
            //　要素 1
            lad1 = _lad1;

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
            // Each side's ranges are joined with commas inside braces, so one LadRange on the left
            // and none on the right prints as {N2-2,Y0-1,X3-5} <==> {}; an empty list leaves just
            // the braces.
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
            // Side 1 is written after the separator in the same comma-joined form.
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

        //要素 : 比較した2つの梯子
        //　要素 0
        public ILad Lad0
        {
            get
            {
                return lad0;
            }
        }
        //　要素 1
        public ILad Lad1
        {
            get
            {
                return lad1;
            }
        }

        //要素 : 不整合範囲一覧
        //　要素 0
        public IList<ILadRange> R0s
        {
            get
            {
                return r0s;
            }
        }
        //　要素 1
        public IList<ILadRange> R1s
        {
            get
            {
                return r1s;
            }
        }

        //不整合範囲内判定
        public bool Inside(ILadNet net, int x, int y)
        {
            //親が梯子 0 なら…
            if (net.Parent == lad0)
            {
                // When the two stored ladders are the same object this branch is always taken, so
                // side 1's ranges are never consulted; the result is true as soon as one side-0
                // range contains the net ID and position.
                return r0s.FirstOrDefault(_r0 => _r0.Inside(net.ID, x, y)) != null;
            }

            //親が梯子 1 なら…
            if (net.Parent == lad1)
            {
                // Reached only when the net's parent is not lad0; stops at the first side-1 range
                // that holds the point.
                return r1s.FirstOrDefault(_r1 => _r1.Inside(net.ID, x, y)) != null;
            }

            //不整合範囲外
            return false;
        }

        //不整合範囲内判定
        public bool Inside(Draverio.Common.Programs.STLs.IStlNet net, int x, int y)
        {
            //親が梯子 0 なら…
            if (net.Parent.Lad == lad0)
            {
                // A statement-list net is matched through its parent's Lad rather than its parent
                // itself, then tested against the ranges with its own ID.
                return r0s.FirstOrDefault(_r0 => _r0.Inside(net.ID, x, y)) != null;
            }

            //親が梯子 1 なら…
            if (net.Parent.Lad == lad1)
            {
                return r1s.FirstOrDefault(_r1 => _r1.Inside(net.ID, x, y)) != null;
            }

            //不整合範囲外
            return false;
        }

        //不整合範囲内判定
        public bool Inside(IFbdNet net, int x, int y)
        {
            //親が梯子 0 なら…
            if (net.Parent.Lad == lad0)
            {
                // An FBD net is matched the same way through net.Parent.Lad; a net under neither
                // ladder falls through to false.
                return r0s.FirstOrDefault(_r0 => _r0.Inside(net.ID, x, y)) != null;
            }

            //親が梯子 1 なら…
            if (net.Parent.Lad == lad1)
            {
                return r1s.FirstOrDefault(_r1 => _r1.Inside(net.ID, x, y)) != null;
            }

            //不整合範囲外
            return false;
        }

        //不整合範囲空判定
        public bool IsEmpty(ILad lad)
        {
            //梯子が 0 なら…
            if (lad == lad0)
            {
                //単一かつ空判定が真なら 真 他 偽
                return r0s.Count() == 1 && r0s[0].IsEmpty();
            }

            //梯子が 1 なら…
            if (lad == lad1)
            {
                //単一かつ空判定が真なら 真 他 偽
                return r1s.Count() == 1 && r1s[0].IsEmpty();
            }

            //不整合範囲外なら 偽
            return false;
        }
    }

    /// <summary>
    /// Adds the two sequence units that this ladder comparison came from; ranges, Inside, IsEmpty
    /// and ToString are inherited unchanged.
    /// </summary>
    public class LadDifferenceInSfc : LadDifference
    {
        //比較元になったシーケンスユニット
        //　要素 0
        private Draverio.Common.Programs.SFCs.ISfcUnit sfcunit0;
        //　要素 1
        private Draverio.Common.Programs.SFCs.ISfcUnit sfcunit1;

        //要素設定付きコンストラクタ
        public LadDifferenceInSfc(ILad _lad0, ILad _lad1,
                                  Draverio.Common.Programs.SFCs.ISfcUnit _sfcunit0,
                                  Draverio.Common.Programs.SFCs.ISfcUnit _sfcunit1,
                                  IEnumerable<ILadRange> _r0s,
                                  IEnumerable<ILadRange> _r1s)
                                  : base(_lad0, _lad1, _r0s, _r1s)
        {
            //要素設定
            //　要素 0
            sfcunit0 = _sfcunit0;
            //　要素 1
            sfcunit1 = _sfcunit1;
        }

        //要素 : 比較元になったシーケンスユニット
        //　要素 0
        public Draverio.Common.Programs.SFCs.ISfcUnit SfcUnit0
        {
            get
            {
                return sfcunit0;
            }
        }
        //　要素 1
        public Draverio.Common.Programs.SFCs.ISfcUnit SfcUnit1
        {
            get
            {
                return sfcunit1;
            }
        }
    }
}
