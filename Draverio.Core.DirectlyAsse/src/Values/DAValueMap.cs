/*
 * Maps each base value type to an address record and resolves a raw address back to a base type
 * and element index. GetAddress is a plain dictionary lookup. GetBaseAndIndex walks the device's
 * value list in order, testing each type's primary region and then its extended region. The first
 * type whose range holds the address wins.
 */
using static Draverio.Common.App;
using Draverio.Common.Compile.DirectlyAsse.Values;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Values
{
    public class DAValueMap : IDAValueMap
    {
        /// <summary>
        /// Holds at most one address record per base type; callers fill it through Addresses.
        /// </summary>
        Dictionary<Enum_IValBaseType, DAValueAddress> addresses;

        public DAValueMap()
        {
            this.addresses = new Dictionary<Enum_IValBaseType, DAValueAddress>();
        }

        public IDictionary<Enum_IValBaseType, DAValueAddress> Addresses
        {
            get { return this.addresses; }
        }

        /// <inheritdoc/>
        public IDAValueAddress GetAddress(Enum_IValBaseType e)
        {
            DAValueAddress add = null;
            // TryGetValue leaves add null when the type has no entry, so the method returns null.
            this.addresses.TryGetValue(e, out add);
            return add;
        }

        /// <inheritdoc/>
        public bool GetBaseAndIndex(uint address, out IValBaseType bas, out int idx)
        {
            var dev = MC.Pro.Device;
            // The order of dev.Vals decides which type wins if two regions overlap.
            foreach (var item in dev.Vals)
            {
                DAValueAddress a = null;
                bas = item;
                if (this.addresses.TryGetValue(bas.E, out a))
                {
                    if (bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                    {
                        // Boolean elements use a stride of 4 when IsHPM or CanBitBelt holds, else
                        // 1; for example, a.Address + 12 with stride 4 gives idx 3.
                        if (dev.IsHPM)
                            idx = (int)(address - a.Address) / 4;
                        else if (!dev.CanBitBelt())
                            idx = (int)(address - a.Address);
                        else
                            idx = (int)(address - a.Address) / 4;
                        if (idx >= bas.Start && idx <= bas.End) return true;
                    }
                    else if (bas.E==Enum_IValBaseType.D)
                    {
                        idx = (int)(address - a.Address) / 2;
                        // For D, the primary region accepts only indices 0 to 199, ignoring Start
                        // and End.
                        if (idx >= 0 && idx < 200) return true;
                    }
                    else
                    {
                        idx = (int)(address - a.Address) / 2;
                        if (idx >= bas.Start && idx <= bas.End) return true;
                    }

                    // Reached when the primary region misses; the extended region is measured from
                    // AddressEx.
                    if (bas.HasEx || bas.E == Enum_IValBaseType.D)
                    {
                        if (bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                        {
                            if (dev.IsRT1061)
                                idx = (int)(address - a.AddressEx);
                            else
                                idx = (int)(address - a.AddressEx) / 4;
                        }
                        else if (bas.E == Enum_IValBaseType.D)
                            idx = (int)(address - a.AddressEx) / 4;
                        else
                            idx = (int)(address - a.AddressEx) / 2;
                        if (bas.E == Enum_IValBaseType.D)
                        {
                            // With a stride of 4, extended D indices 0 to 55 become 200 to 255;
                            // for example, AddressEx + 8 gives 202. Any other index moves on to
                            // the next type.
                            if (idx < 0 || idx >= 56) continue;
                            else
                            {
                                idx = idx + 200;
                                return true;
                            }
                        }
                        else if (idx >= 0 && idx <= (bas.EEnd - bas.EStart))
                        {
                            // For example, with EStart 100, AddressEx + 6 at stride 2 gives 3,
                            // reported as 103.
                            idx = idx + bas.EStart;
                            return true;
                        }
                    }
                }
            }
            // No type matched, so the outputs are null and 0.
            bas = null;
            idx = 0;
            return false;
        }
    }
}
