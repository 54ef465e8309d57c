/*
 * Tracks a monitored string value: a caller stores raw 32-bit words in LastData and calls
 * DecodeString, which rebuilds Text from the low two bytes of each word and resets Count, the
 * number of words to fetch next. Without a zero terminator, Count grows by four words per decode,
 * up to Capacity, so later reads cover more of the string. With a terminator, Count shrinks to the
 * words that held the string and CatchEnd is set. Instances maps each monitored value to its view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using static Draverio.Common.App;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.View.Programs.Ladders
{
    /// <summary>
    /// 文字列ビュー。
    /// </summary>
    public class LadViewString : IMonitorViewportElementRange
    {
        /// <summary>
        /// 文字列の値取得。
        /// </summary>
        private ILadVal val;

        /// <summary>
        /// 前回通信時のタイミング取得。
        /// </summary>
        private int tick;

        /// <summary>
        /// 取得する要素数。
        /// </summary>
        private int count;

        /// <summary>
        /// 前回取得した生の値。
        /// </summary>
        private UInt32[] lastdata;

        /// <summary>
        /// 前回取得した値。
        /// </summary>
        private string text;

        /// <summary>
        /// 終端を掴んだフラグ。
        /// </summary>
        private bool catchend;

        /// <summary>
        /// 文字列ビュー。
        /// </summary>
        /// <param name="_val">文字列値。</param>
        public LadViewString(ILadVal _val)
        {
            val = _val;
            // Starting at one word makes the first read fetch only two bytes; DecodeString widens
            // it if no terminator turns up.
            count = 1;
            text = string.Empty;
        }

        /// <summary>
        /// 破棄。
        /// </summary>
        public void Dispose()
        {
            val = null;
        }

        /// <summary>
        /// 監視先。
        /// </summary>
        public ILadVal Val
        {
            get { return val; }
        }

        /// <summary>
        /// ティック。
        /// </summary>
        public int Tick
        {
            get { return tick; }
            set { tick = value; }
        }

        /// <summary>
        /// 値ストア。
        /// </summary>
        public IValStore Store
        {
            get
            {
                // After Dispose val is null, so this yields null instead of throwing; a val that
                // is not an IMonitorViewportElement makes the cast throw.
                return ((IMonitorViewportElement)val)?.Store;
            }
        }

        /// <summary>
        /// 取得済みの要素数。
        /// </summary>
        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        /// <summary>
        /// キャパシティ。
        /// </summary>
        public int Capacity
        {
            // Turns the editor's byte capacity into two-byte words, rounding up: a capacity of 9
            // gives 8 / 2 + 1 = 5 words.
            get { return (MC.GS.StringCapacityInEditor - 1) / 2 + 1; }
        }

        /// <summary>
        /// 取得済みのデータ。
        /// </summary>
        public uint[] LastData
        {
            get { return lastdata; }
            set { lastdata = value; }
        }

        /// <summary>
        /// 最後に取得した値。
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// 終端を掴んだフラグ。
        /// </summary>
        public bool CatchEnd
        {
            get { return catchend; }
            protected set { catchend = value; }
        }

        /// <summary>
        /// 取得済みのデータを文字列にデコードする。
        /// </summary>
        public void DecodeString()
        {
            // Before any data is stored, Text, Count and CatchEnd keep their current values.
            if (lastdata == null) { return; }

            List<byte> list = new List<byte>();

            bool f = false;
            for (int i = 0; i < lastdata.Length; i++)
            {
                UInt32 r = lastdata[i];
                // Only bits 0–15 of each word are used. A zero byte ends the string, and Count
                // counts words up to and including the terminator: a zero in word index 2 gives
                // Count 3.
                if ((r & 0xff) == 0x00) { f = true; Count = i + 1; break; }
                list.Add((byte)(r));
                if ((r & 0xff00) == 0x00) { f = true; Count = i + 1; break; }
                list.Add((byte)(r >> 8));
            }

            var ary = list.ToArray();
            // The bytes are read with the platform's default encoding, so the result depends on
            // the machine's code page.
            text = Encoding.Default.GetString(ary);
            this.catchend = f;

            if (!f)
            {
                // No terminator was found in the fetched words, so the next fetch grows by four
                // words: Count 1 with Capacity 5 becomes 5.
                Count = Math.Min(Count + 4, Capacity);
            }
        }

        /// <summary>
        /// インスタンス情報取得。
        /// </summary>
        public static readonly Dictionary<ILadVal, LadViewString> Instances = new Dictionary<ILadVal, LadViewString>();
    }
}
