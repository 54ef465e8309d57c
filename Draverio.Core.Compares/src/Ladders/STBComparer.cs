/*
 * Compares two structured text blocks by turning each into byte data through its context, diffing
 * the two byte arrays and mapping every difference back to line and column ranges on both sides.
 * GetResults runs the whole pass once and caches the list, so later calls return that same list. A
 * difference whose start or end cannot be mapped to a position is dropped. Dispose clears the
 * cached list and lets go of both contexts, after which Stb0 and Stb1 can no longer be read.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Maths;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;

namespace Draverio.Core.Compares.Ladders
{
    //ストラクチャードテキスト比較
    public class STBComparer : ISTBComparer, IDisposable
    {
        //比較コンテキスト
        //　要素 0
        private STBComparerContext ctx0;
        //　要素 1
        private STBComparerContext ctx1;
        //最終比較記録
        private List<ISTBDifference> lastresults;

        //要素設定付きコンストラクタ
        public STBComparer(ISTB _stb0, ISTB _stb1)
        {
            //要素初期化
            //　比較コンテキスト
            //　　要素 0
            ctx0 = new STBComparerContext(_stb0);
            //　　要素 1
            ctx1 = new STBComparerContext(_stb1);
            //　最終比較記録
            lastresults = null;
        }

        //解放処理
        public void Dispose()
        {
            //要素へ解放処理実行
            //　最終比較記録
            lastresults?.Clear();

            //参照設定解除
            //　最終比較記録
            lastresults = null;
            //　比較コンテキスト
            //　　要素 0
            ctx0 = null;
            //　　要素 1
            ctx1 = null;
        }

        //要素 : ストラクチャードテキスト
        //　要素 0
        public ISTB Stb0
        {
            // Read through ctx0, so it is only usable before Dispose sets ctx0 to null; GetResults
            // uses it to label each difference.
            get
            {
                return ctx0.Stb;
            }
        }
        //　要素 1
        public ISTB Stb1
        {
            get
            {
                return ctx1.Stb;
            }
        }

        //比較結果取得
        public IList<ISTBDifference> GetResults()
        {
            //前回比較記録あり
            if (lastresults != null)
            {
                //前回比較記録を返す
                return lastresults;
            }

            //新規比較記録
            var results = new List<ISTBDifference>();

            //バイナリーデータ初期化
            //　要素 0
            ctx0.InitializeBytesData();
            //　要素 1
            ctx1.InitializeBytesData();

            //バイナリー比較でループ
            using (var comparer = new BytesPairComparer(ctx0.Data, ctx1.Data))
            {
                //差異でループ
                foreach (var difference in comparer.MinimizeDifferences())
                {
                    //座標設定
                    //　開始座標 要素0
                    int line0, column0, offset0;
                    //　開始座標 要素1
                    int line1, column1, offset1;

                    //座標取得
                    //　開始座標で取得失敗 要素0
                    if (ctx0.GetPosition(difference.Start0, out line0, out column0, out offset0) == false) continue;
                    //　開始座標で取得失敗 要素1
                    if (ctx1.GetPosition(difference.Start1, out line1, out column1, out offset1) == false) continue;

                    //終了座標 要素0
                    int line0e, column0e, offset0e;
                    //終了座標 要素1
                    int line1e, column1e, offset1e;

                    //比較数0が0 要素0
                    if (difference.Count0 == 0)
                    {
                        //強制設定
                        line0e = line0 - 1;
                        column0e = column0;
                        // The end column stays equal to the start column, so the column count
                        // passed on comes out as 1 beside the zero line count.
                        offset0e = offset0 - 1;
                    }
                    //　終了座標で取得失敗 要素0
                    else if (ctx0.GetPosition(difference.Start0 + difference.Count0 - 1, out line0e, out column0e, out offset0e) == false) continue;

                    //比較数1が0 要素1
                    if (difference.Count1 == 0)
                    {
                        //強制設定
                        line1e = line1 - 1;
                        // Side 1 gets the same treatment: zero lines starting at line1 and one
                        // column wide.
                        column1e = column1;
                        offset1e = offset1 - 1;
                    }
                    //　終了座標で取得失敗 要素1
                    else if (ctx1.GetPosition(difference.Start1 + difference.Count1 - 1, out line1e, out column1e, out offset1e) == false) continue;

                    //範囲 要素0
                    var range0 = ctx0.GetRange<STBRange>(line0, line0e - line0 + 1, column0, column0e - column0 + 1);
                    //範囲 要素1
                    var range1 = ctx1.GetRange<STBRange>(line1, line1e - line1 + 1, column1, column1e - column1 + 1);

                    //比較記録
                    var dif = new STBDifference(Stb0, Stb1, range0, range1);

                    //比較結果に追加
                    results.Add(dif);
                }
            }

            //比較結果を最終比較記録に設定
            lastresults = results;

            //比較結果を返す
            return results;
        }
    }
}
