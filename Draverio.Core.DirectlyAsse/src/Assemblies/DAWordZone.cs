/*
 * Builds a constant zone: a branch to the end label, a start label, one .word per item and the end
 * label. Callers register numeric constants in IndexOfConsts and symbolic words in IndexOfWords,
 * each mapped to a slot index. Initialize then rebuilds Items in slot order and renumbers both
 * maps from 0 without gaps. GetLabelString turns a slot index into a start-label-relative
 * reference at four bytes per slot. ToString and GetThumbs emit the layout, one as text and the
 * other as separate lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DAWordZone : DAThumb, IDAThumbCollection
    {
        /// <summary>
        /// Maps a numeric value to its slot index; constants and words share one index space.
        /// </summary>
        private Dictionary<UInt32, Int32> indexofconsts;
        private Dictionary<String, Int32> indexofwords;
        private List<String> items;
        private String startlabel;
        private String endlabel;

        public DAWordZone(String _startlabel, String _endlabel)
            : base(Enum_DAThumb.WORD_ZONE, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None)
        {
            indexofconsts = new Dictionary<UInt32, int>();
            indexofwords = new Dictionary<String, int>();
            items = new List<string>();
            startlabel = _startlabel;
            endlabel = _endlabel;
        }

        /// <summary>
        /// Example: with items "5" and "foo", start label S and end label E, this prints b E,
        /// .align 2, S:, .word 5, .word foo and E:, each on its own line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("b ");
            sb.Append(endlabel);
            sb.Append("\n");

            sb.Append(".align 2\n");
            sb.Append(startlabel);
            sb.Append(":\n");
            foreach (var item in items)
            {
                sb.Append(".word ");
                sb.Append(item);
                sb.Append("\n");
            }
            sb.Append(endlabel);
            sb.Append(":\n");

            return sb.ToString();

        }

        public Dictionary<UInt32, Int32> IndexOfConsts { get { return indexofconsts; } }
        public Dictionary<String, Int32> IndexOfWords { get { return indexofwords; } }
        public List<String> Items { get { return items; } }
        public String StartLabel { get { return startlabel; } }
        public String EndLabel { get { return endlabel; } }

        /// <summary>
        /// Empties the maps and items but keeps both labels.
        /// </summary>
        public void Clear()
        {
            indexofconsts.Clear();
            indexofwords.Clear();
            items.Clear();
        }

        /// <summary>
        /// Example: consts {7→3} and words {"foo"→1} become Items ["foo","7"], with foo at 0 and 7
        /// at 1. Because consts are read first, a const and a word claiming the same index leave
        /// only the const.
        /// </summary>
        public void Initialize()
        {
            SortedDictionary<int, string> indexitems = new SortedDictionary<int, string>();
            foreach (var kv in indexofconsts)
            {
                if (indexitems.ContainsKey(kv.Value)) continue;
                indexitems.Add(kv.Value, kv.Key.ToString());
            }
            foreach (var kv in indexofwords)
            {
                if (indexitems.ContainsKey(kv.Value)) continue;
                indexitems.Add(kv.Value, kv.Key);
            }
            indexofconsts.Clear();
            indexofwords.Clear();
            items.Clear();
            foreach (var kv in indexitems)
            {
                uint uival = 0;
                // A word whose text parses as uint, such as "42", moves into the const map here.
                if (uint.TryParse(kv.Value, out uival)) indexofconsts.Add(uival, items.Count());
                else indexofwords.Add(kv.Value, items.Count());
                items.Add(kv.Value);
            }
        }

        /// <summary>
        /// One word for the leading branch plus four bytes per item, so three items give 16.
        /// </summary>
        public override int GetOccupiedSize()
        {
            return 4 * (1 + items.Count());
        }

        /// <summary>
        /// Index 0 is the start label itself, and index 3 gives "S+12" for start label S.
        /// </summary>
        public String GetLabelString(int index)
        {
            if (index == 0) return startlabel;
            else return string.Format("{0}+{1}", startlabel, index * 4);
        }

        /// <summary>
        /// Fresh DAThumb objects are built on each call, so editing them does not change the zone.
        /// </summary>
        public IEnumerable<DAThumb> GetThumbs()
        {
            List<DAThumb> list = new List<DAThumb>();
            DAThumb thumb;
            thumb = new DAThumb(Enum_DAThumb.B);
            thumb.Operands.Add(endlabel);
            list.Add(thumb);
            thumb = new DAThumb(Enum_DAThumb.LABEL);
            thumb.Operands.Add(startlabel);
            list.Add(thumb);
            foreach (var item in items)
            {
                thumb = new DAThumb(Enum_DAThumb.WORD);
                thumb.Operands.Add(item);
                list.Add(thumb);
            }
            thumb = new DAThumb(Enum_DAThumb.LABEL);
            thumb.Operands.Add(endlabel);
            list.Add(thumb);
            return list;
        }

        /// <summary>
        /// Copies the maps and items into a new zone with the same labels, so the copy can be
        /// initialized or cleared without touching this one.
        /// </summary>
        public DAWordZone Clone()
        {
            DAWordZone wz = new DAWordZone(StartLabel, EndLabel);
            foreach (KeyValuePair<UInt32, int> kv in IndexOfConsts)
            {
                wz.IndexOfConsts.Add(kv.Key, kv.Value);
            }
            foreach (KeyValuePair<String, int> kv in IndexOfWords)
            {
                wz.IndexOfWords.Add(kv.Key, kv.Value);
            }
            foreach (String str in Items)
            {
                wz.Items.Add(str);
            }
            return wz;
        }

    }
}
