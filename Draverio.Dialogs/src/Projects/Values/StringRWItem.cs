/*
 * Turns raw words read from a value store into text. Each uint carries two byte-sized characters
 * in its low 16 bits, and decoding stops at the first zero byte. The owner fills LastData, calls
 * DecodeString, then reads Text and CatchEnd. Count tracks how many words hold the string, growing
 * in steps of 500 up to Capacity while no terminator has been seen.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Dialogs.Projects.Values
{
    public class StringRWItem : IMonitorViewportElementRange
    {
        private IValStore store;
        private int tick;
        private int count;
        private uint[] lastdata;
        private string text;
        private bool catchend;



        public StringRWItem(IValStore _store)
        {
            store = _store;
        }

        public void Dispose()
        {
            store = null;
        }



        public IValStore Store
        {
            get { return store; }
        }

        public int Tick
        {
            get { return tick; }
            set { tick = value; }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        /// <summary>
        /// Words needed for StringCapacity bytes at two per word, rounded up: 7 gives (6/2)+1 = 4,
        /// and 8 gives (7/2)+1 = 4.
        /// </summary>
        public int Capacity
        {
            get
            {
                return ((Common.App.MC.GS.StringCapacity - 1) / 2) + 1;
            }
        }

        public uint[] LastData
        {
            get { return lastdata; }
            set
            {
                lastdata = value;
            }
        }

        public string Text
        {
            get { return text; }
        }

        public bool CatchEnd
        {
            get { return catchend; }
            protected set { catchend = value; }
        }



        /// <summary>
        /// Returns without touching Text, CatchEnd or Count when no data has been set.
        /// </summary>
        public void DecodeString()
        {
            if (lastdata == null)
                return;
            var bytes_buf = new List<byte>();

            bool _catchend = false;
            // Example: {0x4241, 0x0043} yields bytes 0x41 0x42 0x43, meets the zero high byte in
            // word 1, sets Count to 2 and CatchEnd to true; the upper 16 bits of each word are
            // never read.
            for (int i = 0; i < lastdata.Length; i++)
            {
                var l = lastdata[i];
                // 0-7bit : first chara
                if ((l & 0x000000FF) == 0)
                {
                    _catchend = true;
                    // Count includes the word that holds the terminator.
                    Count = i + 1;
                    break;
                }
                bytes_buf.Add((byte)(l & 0x000000FF));
                // 8-15bit : second chara
                if ((l & 0x0000FF00) == 0)
                {
                    _catchend = true;
                    Count = i + 1;
                    break;
                }
                bytes_buf.Add((byte)((l & 0x0000FF00) >> 8));
            }

            byte[] bytes = bytes_buf.ToArray();
            text = Encoding.Default.GetString(bytes);
            catchend = _catchend;

            // No terminator in the data read, so the range widens by 500 words, capped at
            // Capacity; from Count 0 with Capacity 300 this gives 300.
            if (!_catchend)
                Count = Math.Min(Count + 500, Capacity);
        }
    }
}
