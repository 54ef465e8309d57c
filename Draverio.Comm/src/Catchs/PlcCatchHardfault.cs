/*
 * Turns one block of fault-capture data into named register items, one PlcCatchHardfault per
 * captured record. The caller passes a BinaryReader that is already positioned, plus a layout
 * selector. The constructor reads the record's 32-bit values in a fixed order and leaves the
 * reader just past the record, so consecutive records can be built from one shared stream. The
 * items are exposed as a concrete list and through a bounds-checked indexer.
 */
namespace Draverio.Comm.Catchs
{
    using Common.Comm.Catchs;
    using Common.Collection;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    public class PlcCatchHardfault : IPlcCatchHardfault, IQList<IPlcCatchItem>
    {
        private List<PlcCatchItem> items;

        public PlcCatchHardfault(BinaryReader br,int device)
        {
            this.items = new List<PlcCatchItem>();
            // Layout 0 consumes two uint32 values (8 bytes) and layout 1 consumes nineteen (76
            // bytes). Any other selector reads nothing, which leaves both the item list empty and
            // the stream where it was.
            switch(device)
            {
                case 0:
                    // Values are shown as zero-padded uppercase hex, so a value of 0x1A2B becomes
                    // "0x00001A2B".
                    items.Add(new PlcCatchItem() { Name = "MCAUSE", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "MEPC", Message = $"0x{br.ReadUInt32():X8}" });
                    break;
                case 1:
                    items.Add(new PlcCatchItem() { Name = "R0", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "R1", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "R2", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "R3", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "R12", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "LR", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "PC", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "PSR", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "BFAR", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "CFSR", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "HFSR", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "DFSR", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "AFSR", Message = $"0x{br.ReadUInt32():X8}" });
                    items.Add(new PlcCatchItem() { Name = "SP", Message = $"0x{br.ReadUInt32():X8}" });
                    // These trailing entries are printed in decimal rather than hex.
                    items.Add(new PlcCatchItem() { Name = "EXC_RETURN", Message = $"{br.ReadUInt32()}" });
                    items.Add(new PlcCatchItem() { Name = "DEV_MODEL", Message = $"{br.ReadUInt32()}" });
                    // Interpolation holes are evaluated left to right, so the three values are
                    // joined with dots in stream order; reading 1, 4, 0 gives "1.4.0".
                    items.Add(new PlcCatchItem() { Name = "APP_VERSION", Message = $"{br.ReadUInt32()}.{br.ReadUInt32()}.{br.ReadUInt32()}" });
                    break;
            }
        }

        public IList<PlcCatchItem> Items { get { return this.items; } }

        public int Count { get { return this.items.Count(); } }

        public IPlcCatchItem this[int id]
        {
            get
            {
                // An out-of-range index, including a negative one, yields null instead of
                // throwing.
                if (id < 0 || id >= this.Count) return null;
                return this.items[id];
            }
        }
    }
}
