/*
 * Prepares one sequence chart for byte-level comparison. InitializeBytesData encodes the chart row
 * by row as one 4-byte word per cell, using StandardWidth as the row length, so StandardWidth has
 * to be settled before encoding. GetPosition maps a byte offset back to a cell with that same
 * width, and GetRanges turns a start and end cell into row-shaped ranges. Dispose drops the chart
 * and the byte data.
 */
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Maths;

namespace Draverio.Core.Compares.Ladders
{
    //比較コンテキスト
    public class SfcCompareContext : IDisposable
    {
        //梯子
        private ISfc sfc;
        //標準ユニット表の幅
        private int standardwidth;
        //標準バイナリーデータ
        private byte[] bytesdata;

        //要素設定付きコンストラクタ
        public SfcCompareContext(ISfc _sfc)
        {
            //要素設定
            //　梯子
            sfc = _sfc;
            //　標準ユニット表の幅
            standardwidth = sfc.Width;
            //　標準バイナリーデータ
            bytesdata = new byte[0];
        }

        //解放処理
        public void Dispose()
        {
            //参照設定解除
            sfc = null;
            //バイナリーデータ
            bytesdata = null;
        }

        //梯子要素取得
        public ISfc Sfc
        {
            get
            {
                return sfc;
            }
        }

        //標準ユニット表の幅要素取得
        public int StandardWidth
        {
            get
            {
                return standardwidth;
            }
            // SfcComparer sets both contexts to the wider chart's width, so one byte offset maps
            // to the same column and row layout on either side.
            set
            {
                standardwidth = value;
            }
        }

        //標準バイナリーデータ要素取得
        public byte[] BytesData
        {
            // Holds one word per cell, so with width 5 a row is 20 bytes and offset 47 falls in
            // row 47 / 20 = 2, column (47 % 20) / 4 = 1, as GetPosition computes.
            get
            {
                return bytesdata;
            }
        }

        //バイナリー要素初期化
        internal void InitializeBytesData()
        {
            //メモリーstream
            var stream = new System.IO.MemoryStream();
            //バイナリー書込
            var writer = new System.IO.BinaryWriter(stream);

            //高さでループ
            for (int y = 0; y < sfc.Height; y++)
            {
                //幅でループ
                for (int x = 0; x < standardwidth; x++)
                {
                    //ユニット取得
                    var unit = sfc[x, y];

                    //ユニット値
                    uint unitword = 0;

                    //ユニットが実在する
                    if (unit?.Type != null)
                    {
                        //最上位ビットに1を設定
                        unitword |= 0x80000000U;

                        //最上位から4ビットにトリガー型式を設定
                        unitword |= ((uint)unit.Type.E & 0xFU) << 28;

                        //下位24ビットに12ビットずつ引数を設定
                        unitword |= ((uint)unit.Arg0 & 0xFFFU);
                        // A unit with type value 2, Arg0 5 and Arg1 3 encodes as 0x80000000 |
                        // 0x20000000 | 0x005 | 0x3000 = 0xA0003005; bits 24 to 27 stay zero, an
                        // empty cell writes 0, and BinaryWriter stores each word as four
                        // little-endian bytes.
                        unitword |= ((uint)unit.Arg1 & 0xFFFU) << 12;
                    }

                    //ユニット値で値反映
                    writer.Write(unitword);
                }
            }

            //byte[]に変換して設定
            bytesdata = stream.ToArray();
            //バイナリー書込解放
            writer.Close();
        }

        //バイナリーデータの添字から座標へ変換
        internal bool GetPosition(int i, out int x, out int y)
        {
            //高さ座標取得
            //　行数＝幅数×要素byte数
            y = i / (standardwidth * 4);
            //横座標取得
            x = i % (standardwidth * 4) / 4;

            //成功
            return true;
        }

        //範囲取得
        internal List<SfcRange> GetRanges(int x0, int x1, int y0, int y1)
        {
            //範囲
            var ranges = new List<SfcRange>();

            //高さ0 > 高さ1
            if (y0 > y1)
            {
                //空の範囲
                //　横座標 x0～x-1
                //　高さ y0～y0-1
                ranges.Add(new SfcRange(sfc, x0, x0 - 1, y0, y0 - 1));

                //範囲配列を返す
                return ranges;
            }

            //高さ0 == 高さ1
            if (y0 == y1)
            {
                //横座標 0 > 横座標 1
                if (x0 > x1)
                {
                    //空の範囲
                    //　横座標 x0～x-1
                    //　高さ y0～y0-1
                    ranges.Add(new SfcRange(sfc, x0, x0 - 1, y0, y0 - 1));
                }
                //横座標 0 <= 横座標 1
                else
                {
                    //単一高さの範囲
                    ranges.Add(new SfcRange(sfc, x0, x1, y0, y0));
                }

                //範囲配列を返す
                return ranges;
            }

            //単一高さの範囲
            ranges.Add(new SfcRange(sfc, x0, standardwidth - 1, y0, y0));

            //高低差のある範囲がある

            //高低差のある範囲
            if (y0 + 1 <= y1 - 1)
            {
                // Middle rows are added only when at least one row lies strictly between y0 and
                // y1: width 10, start (7,2) and end (3,5) give Y2 X7-9, Y3-4 X0-9 and Y5 X0-3,
                // while end (3,3) gives only the first and last pieces.
                ranges.Add(new SfcRange(sfc, 0, standardwidth - 1, y0 + 1, y1 - 1));
            }

            //最終高さ行数単一ユニット取得
            ranges.Add(new SfcRange(sfc, 0, x1, y1, y1));

            //範囲配列を返す
            return ranges;
        }
    }
}
