/*
 * Keeps a map from symbol names to function addresses and turns raw addresses back into "name" or
 * "name+offset" text. Entries live in a dictionary keyed by name. Sort copies them into an
 * address-ordered list, and GetAddressSymbol searches only that list, so Sort must run after any
 * change to the dictionary. The map is saved to and loaded from a text file with one "name
 * hexaddress size" line per entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Compile.DirectlyAsse.Funcs;
using static Draverio.Common.App;
using System.IO;
using System.Globalization;

namespace Draverio.Core.DirectlyAsse.Funcs
{
    public class DAFuncMap : IDAFuncMap
    {
        private Dictionary<String, DAFuncAddress> addresses;
        private List<DAFuncAddress> sortedlist;
        public DAFuncMap()
        {
            addresses = new Dictionary<string, DAFuncAddress>();
            sortedlist = new List<DAFuncAddress>();
        }

        public IDictionary<String, DAFuncAddress> Addresses { get { return addresses; } }
        public IList<DAFuncAddress> SortedList { get { return sortedlist; } }
        public void Sort()
        {
            // The list is rebuilt as a new snapshot of the dictionary, so later dictionary edits
            // don't reach it until Sort is called again.
            sortedlist = addresses.Values.ToList();
            sortedlist.Sort((a0, a1) => { return a0.Address.CompareTo(a1.Address); });
        }
        public Boolean TryGetAddress(String symbol, out UInt32 address)
        {
            DAFuncAddress f = null;
            address = 0;
            if (!addresses.TryGetValue(symbol, out f))
                return false;
            address = f.Address;
            return true;
        }
        public String GetAddressSymbol(UInt32 address)
        {
            // Binary search that narrows i and j until they are adjacent, then checks j before i
            // so the closest entry at or below the address wins. With A at 0x100 and B at 0x200,
            // address 0x210 gives "B+16". An empty list, or an address below every entry, gives an
            // empty string.
            Int32 i = 0;
            Int32 j = sortedlist.Count() - 1;
            while (i + 1 < j)
            {
                Int32 k = (i + j) >> 1;
                DAFuncAddress d = sortedlist[k];
                if (address == d.Address)
                    return d.Name;
                else if (address < d.Address)
                    j = k;
                else
                    i = k;
            }
            if (j >= 0 && j < sortedlist.Count())
            {
                DAFuncAddress d = sortedlist[j];
                if (address == d.Address)
                    return d.Name;
                else if (address > d.Address)
                    return String.Format("{0}+{1}", d.Name, address - d.Address);
            }
            if (i >= 0 && i < sortedlist.Count())
            {
                DAFuncAddress d = sortedlist[i];
                if (address == d.Address)
                    return d.Name;
                else if (address > d.Address)
                    return String.Format("{0}+{1}", d.Name, address - d.Address);
            }
            return String.Empty;
        }

        public void SaveFile(String filename)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(filename, false))
                {
                    foreach (KeyValuePair<String, DAFuncAddress> pair in addresses)
                    {
                        // Lines come out in dictionary order, not address order. Any write error
                        // is ignored.
                        sw.WriteLine("{0} {1:X8} {2}", pair.Value.Name, pair.Value.Address, pair.Value.Size);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        public void LoadFile(String filename)
        {
            // While MC.Pro is null, nothing is loaded and the current entries stay.
            if (MC.Pro == null)
                return;
            try
            {
                // Only the dictionary is cleared here, so Sort is needed after loading. An
                // exception partway through leaves a partly filled map.
                addresses.Clear();
                using (StreamReader sw = new StreamReader(filename))
                {
                    while (!sw.EndOfStream)
                    {
                        String[] str = sw.ReadLine().Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        String ss;
                        UInt32 ad = 0;
                        UInt32 si = 0;
                        // Lines with fewer than two fields, or a field that is not hex, are
                        // skipped. A missing or bad size stays 0.
                        if (str.Length < 2)
                            continue;
                        ss = str[0];
                        if (!UInt32.TryParse(str[1], NumberStyles.HexNumber, null, out ad))
                            continue;
                        if (str.Length >= 3)
                            UInt32.TryParse(str[2], out si);

                        DAFuncAddress a = DAFuncAddress.Create(ss, ad, si);
                        // When a name repeats, the first entry is kept.
                        if (a != null && !addresses.ContainsKey(a.Name))
                            addresses.Add(a.Name, a);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
