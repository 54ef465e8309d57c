/*
 * Keeps variable symbols keyed by name for exact lookups and, after Sort, a copy ordered by
 * address for reverse lookups that turn an address into a symbol or symbol+offset. Callers fill
 * Addresses and then call Sort, because SortedList is not updated when Addresses changes, so
 * GetAddressSymbol misses later entries until Sort runs again.
 */
using Draverio.Common.Compile.DirectlyAsse.Vars;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Vars
{
    public class DAVarsMap : IDAVarsMap
    {
        private Dictionary<string, DAVarsAddress> addresses = null;
        private List<DAVarsAddress> sortedlist = null;

        public DAVarsMap()
        {
            this.addresses = new Dictionary<string, DAVarsAddress>();
            this.sortedlist = new List<DAVarsAddress>();
        }

        public IDictionary <string, DAVarsAddress> Addresses { get { return this.addresses; } }
        public IList<DAVarsAddress> SortedList { get { return this.sortedlist; } }

        public void Sort()
        {
            this.sortedlist = this.addresses.Values.ToList();
            this.sortedlist.Sort((a0,a1) => a0.Address.CompareTo(a1.Address));
        }

        //  指定アドレスに対応するシンボル文字列を取得する。
        // 対応するシンボルが見つからない場合には、もっとも近いアドレスをシンボルで、X+Yの＋式で表現
        public string GetAddressSymbol(uint address)
        {
            //  二分検索
            int low = 0;
            int high = this.sortedlist.Count() - 1;

            // The binary search stops once low and high are adjacent or equal; e.g. with entries
            // A=0x20000000, B=0x20000100, C=0x20000200 and address 0x20000150, it starts at low=0,
            // high=2, tests mid=1, sets low=1, and then the loop ends.
            while ((low + 1) < high)
            {
                int mid = (low + high) >> 1;
                DAVarsAddress addr = sortedlist[mid];
                if (address == addr.Address)
                {
                    return addr.Name;
                }
                else if (address < addr.Address)
                {
                    high = mid;
                }
                else
                {
                    low = mid;
                }
            }

            //  high == low == count - 1 で１つの分割済み状態
            if ((high >= 0) && (high < sortedlist.Count()))
            {
                DAVarsAddress addr = sortedlist[high];
                if (address == addr.Address)
                {
                    return addr.Name;
                }
                else if (address > addr.Address)
                {
                    // The offset is formatted in decimal, so the example yields "B+80" for an
                    // offset of 0x50.
                    return string.Format("{0}+{1}", addr.Name, address - addr.Address);
                }
            }

            //  high == low + 1で、lowが最終分割、highがその次の空間を示している場合
            if ((low >= 0) && (low < sortedlist.Count()))
            {
                DAVarsAddress addr = sortedlist[low];
                if (address == addr.Address)
                {
                    return addr.Name;
                }
                else if (address > addr.Address)
                {
                    return string.Format("{0}+{1}", addr.Name, address - addr.Address);
                }
            }

            // Reached for an empty list (high is -1) or for an address below the lowest entry.
            return string.Empty;
        }

        public bool TryGetAddress(string symbol, out uint address)
        {
            DAVarsAddress addr = null;
            address = 0x00000000;
            if (!this.addresses.TryGetValue(symbol, out addr)) return false;
            
            address = addr.Address;
            return true;
        }
    }
}
