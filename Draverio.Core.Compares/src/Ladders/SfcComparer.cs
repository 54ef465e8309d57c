/*
 * Compares two sequence charts in two independent ways. GetResults widens both charts to a common
 * row length, encodes them as bytes, diffs the bytes and turns each difference into cell ranges on
 * each side. GetLadderComparers pairs units of the two charts that refer to a ladder or graph with
 * the same arguments and creates one ladder comparer per pair. Each method caches its list, and
 * Dispose releases both contexts, the cached results and the ladder comparers.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Maths;
using Draverio.Common.Collection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Compares.Ladders
{
    //シーケンス比較
    public class SfcComparer : ISfcComparer, IDisposable
    {
        //比較コンテキスト
        //　要素 0
        private SfcCompareContext ctx0;
        //　要素 1
        private SfcCompareContext ctx1;
        //最終比較記録
        private List<ISfcDifference> lastresults;
        //最終梯子比較記録
        private List<ILadComparer> lastcomparers;

        //要素設定付きコンストラクタ
        public SfcComparer(ISfc _sfc0, ISfc _sfc1)
        {
            //要素初期化
            //　比較コンテキスト
            //　　要素 0
            ctx0 = new SfcCompareContext(_sfc0);
            //　　要素 1
            ctx1 = new SfcCompareContext(_sfc1);
            //　最終比較記録
            lastresults = null;
        }

        //解放処理
        public void Dispose()
        {
            //要素へ解放処理実行
            //　比較コンテキスト
            //　　要素 0
            ctx0?.Dispose();
            //　　要素 1
            ctx1?.Dispose();
            //　最終比較記録
            lastresults?.Clear();
            //　最終梯子比較記録
            lastcomparers?.Dispose();
            // lastcomparers is emptied but left non-null, so a later GetLadderComparers call
            // returns this empty list rather than pairing units again.
            lastcomparers?.Clear();

            //参照設定解除
            //　比較コンテキスト
            //　　要素 0
            ctx0 = null;
            //　　要素 1
            ctx1 = null;
            //　最終比較記録
            lastresults = null;
        }

        //文字列化
        public override string ToString()
        {
            //文字列化して返す
            return (Sfc0).ToString();
        }

        //要素 : シーケンス配列
        //　要素 0
        public ISfc Sfc0
        {
            get
            {
                // Read through ctx0, which Dispose sets to null; ToString goes through this
                // property as well.
                return ctx0.Sfc;
            }
        }
        //　要素 1
        public ISfc Sfc1
        {
            get
            {
                // GetLadderComparers returns an empty list without caching it when either chart
                // has no Lad, so the next call tries again.
                return ctx1.Sfc;
            }
        }

        //比較結果取得
        public IList<ISfcDifference> GetResults()
        {
            //前回比較記録あり
            if (lastresults != null)
            {
                //前回比較記録を返す
                return lastresults;
            }

            //新規比較記録
            var results = new List<ISfcDifference>();

            //標準幅を決定
            ctx0.StandardWidth = ctx1.StandardWidth = Math.Max(ctx0.Sfc.Width, ctx1.Sfc.Width);
            //バイナリーデータ初期化
            //　　要素 0
            ctx0.InitializeBytesData();
            //　　要素 1
            ctx1.InitializeBytesData();

            //バイナリー比較でループ
            using (var comparer = new Common.Maths.BytesPairComparer(ctx0.BytesData, ctx1.BytesData))
            {
                // With width 5 (20 bytes per row), Start0 8 and Count0 12 map to cell (2,0) and,
                // through end offset 19, to cell (4,0), so GetRanges yields the single range
                // Y0-0,X2-4.
                foreach (var diff in comparer.MinimizeDifferences())
                {
                    //座標設定
                    //　要素 0
                    int x0, y0;
                    ctx0.GetPosition(diff.Start0, out x0, out y0);
                    //　終了座標も考慮した要素 0
                    int x0e, y0e;
                    // For an empty side (Count0 is 0), the end is the cell just before the start.
                    // That puts the end before the start, and GetRanges turns it into one empty range.
                    ctx0.GetPosition(diff.Start0 + diff.Count0 - 1, out x0e, out y0e);
                    // An empty side starting at cell (4,2) gets end (3,2), and GetRanges(4, 3, 2,
                    // 2) returns the one range Y2-1,X4-3, which SfcDifference.IsEmpty reports as
                    // empty.
                    if (diff.Count0 == 0) { x0e = x0 - 1; y0e = y0; }
                    //　要素 1
                    int x1, y1;
                    ctx1.GetPosition(diff.Start1, out x1, out y1);
                    //　終了座標も考慮した要素 1
                    int x1e, y1e;
                    ctx1.GetPosition(diff.Start1 + diff.Count1 - 1, out x1e, out y1e);
                    // Side 1 follows the same rule, so a difference present on only one side shows
                    // as an empty range on the other.
                    if (diff.Count1 == 0) { x1e = x1 - 1; y1e = y1; }

                    //範囲配列設定 
                    //　要素 0
                    var ranges0 = ctx0.GetRanges(x0, x0e, y0, y0e);
                    //　要素 1
                    var ranges1 = ctx1.GetRanges(x1, x1e, y1, y1e);

                    //比較記録
                    var difference = new SfcDifference(ctx0.Sfc, ctx1.Sfc, ranges0, ranges1);

                    //比較結果に追加
                    results.Add(difference);
                }
            }

            //比較結果を最終比較記録に設定
            lastresults = results;

            //比較結果を返す
            return results;
        }

        //比較梯子記録取得
        public IList<ILadComparer> GetLadderComparers()
        {
            //前回比較記録あり
            if (lastcomparers != null)
            {
                //前回比較記録を返す
                return lastcomparers;
            }

            //新規記録
            var comparers = new List<ILadComparer>();

            //梯子設定
            //　要素 0
            var lad0 = Sfc0?.Lad;
            //　要素 1
            var lad1 = Sfc1?.Lad;

            //要素 0 が無効なら 記録を返して終了
            if (lad0 == null) return comparers;
            //要素 1 が無効なら 記録を返して終了
            if (lad1 == null) return comparers;

            //ユニットID集合
            //　要素 0
            //　　呼出対象 梯子番号
            //　　参照先 グラフ番号
            var bgidset0 = new List<Dictionary<ulong, ISfcUnit>>();

            //行数でループ
            for (int y = 0; y < Sfc0.Height; y++)
            {
                //幅でループ
                for (int x = 0; x < Sfc0.Width; x++)
                {
                    //ユニット設定
                    var unit = Sfc0[x, y];

                    //ユニットが存在しなければ
                    if (unit?.Type == null) continue;

                    //呼出対象 梯子番号
                    //参照先 グラフ番号以外なら
                    if (unit.Type.E != Enum_SfcType.梯子 &&
                        unit.Type.E != Enum_SfcType.グラフ)
                    {
                        // Only units of type 梯子 or グラフ are indexed; all other units are skipped.
                        continue;
                    }

                    //ユニット型式添字設定
                    int typei = (int)unit.Type.E;

                    //不足分 確保
                    while (typei >= bgidset0.Count)
                    {
                        // The list is indexed by the enum value, so it grows with empty
                        // dictionaries up to that index; a first unit of type value 3 on an empty
                        // list adds four dictionaries.
                        bgidset0.Add(new Dictionary<ulong, ISfcUnit>());
                    }

                    //複合ID設定
                    //　ulong型
                    ulong lcid = 0;
                    //　上位32ビット 左側雛形
                    lcid |= (uint)unit.Arg1;
                    // The key packs Arg1 into the high 32 bits and Arg0 into the low 32, so Arg1 3
                    // and Arg0 7 give 0x0000000300000007; only the first side-0 unit with a given
                    // key is kept.
                    lcid <<= 32;
                    //　下位32ビット 右側雛形
                    lcid |= (uint)unit.Arg0;

                    //辞書に反映予定の添字で辞書に含まれているならば
                    if (bgidset0[typei].ContainsKey(lcid))
                    {
                        //無視
                        continue;
                    }

                    //辞書に反映
                    bgidset0[typei][lcid] = unit;
                }
            }

            //行数でループ
            for (int y = 0; y < Sfc1.Height; y++)
            {
                //幅でループ
                for (int x = 0; x < Sfc1.Width; x++)
                {
                    //ユニット設定
                    var unit = Sfc1[x, y];

                    //ユニットが存在しなければ
                    if (unit?.Type == null) continue;

                    //呼出対象 梯子番号
                    //参照先 グラフ番号以外なら
                    if (unit.Type.E != Enum_SfcType.梯子 &&
                        unit.Type.E != Enum_SfcType.グラフ)
                    {
                        // Side 1 is scanned row by row the same way; a type value beyond the end
                        // of side 0's list has no candidates and is passed over.
                        continue;
                    }

                    //ユニット型式添字設定
                    int typei = (int)unit.Type.E;

                    //要素 0 に不足がなければ
                    if (typei < bgidset0.Count)
                    {
                        //複合ID設定
                        //　ulong型
                        ulong lcid = 0;
                        //　上位32ビット 左側雛形
                        lcid |= (uint)unit.Arg1;
                        lcid <<= 32;
                        //　下位32ビット 右側雛形
                        lcid |= (uint)unit.Arg0;

                        // Removing the matched key lets each side-0 unit pair at most once; among
                        // duplicate keys on side 1, the first in row-major order takes the match
                        // and later ones find nothing.
                        if (bgidset0[typei].ContainsKey(lcid))
                        {
                            //整合しているユニット
                            var lastunit = bgidset0[typei][lcid];

                            //整合先を除去
                            bgidset0[typei].Remove(lcid);

                            //比較記録
                            var comparer = new LadComparer(lad0, lad1);
                            //　要素設定
                            comparer.SfcUnit0 = lastunit;
                            // Every comparer receives the same two ladders and differs only in its
                            // pair of sequence units; comparers are listed in side-1 scan order.
                            comparer.SfcUnit1 = unit;

                            //比較記録に追加
                            comparers.Add(comparer);
                        }
                    }
                }
            }

            //最終記録に設定
            lastcomparers = comparers;

            //比較梯子記録を返す
            return comparers;
        }
    }
}
