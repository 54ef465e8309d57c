/*
 * Decodes a 100-byte block from the argument store into the fields of an EPIDItem. Store points at
 * the value store of the item's VM_ArgStart, starting at offset 0. Data must be filled with the
 * raw block before Read is called. Read swaps the buffer in place, so each fill of Data should be
 * read only once.
 */
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    using Draverio.Common.Mains.Monitor;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.Values;

    public class EPIDRead : ILadExRead
    {
        private EPIDItem parent;
        private byte[] data;

        public EPIDRead(EPIDItem _parent)
        {
            this.parent = _parent;
            this.data = new byte[100];
        }

        public EPIDItem Parent { get { return parent; } }
        public IValStore Store { get { return (parent.VM_ArgStart).Store; } }
        public int StoreOffset { get { return 0; } }
        public byte[] Data { get { return data; } }

        public unsafe void Read()
        {
            // Reverses the byte order of every 16-bit word, so bytes 12 34 become 34 12. The
            // length of 100 is even, so i + 1 stays in range. A second call without refilling
            // would undo the swap.
            for (int i = 0; i < data.Length; i += 2)
            {
                byte x = data[i];
                data[i] = data[i + 1];
                data[i + 1] = x;
            }
            
            // Pins the array so raw pointers can read ints, floats and ushorts at fixed byte
            // offsets. Multi-byte values are then read in the host's native byte order.
            fixed (byte* np = &data[0])
            {
                byte* dp = np;

                parent.TS = *(int*)(dp + 0x0000);
                parent.KB = *(float*)(dp + 0x0004);
                parent.TI = *(float*)(dp + 0x0008);
                parent.CI = *(float*)(dp + 0x000c);
                parent.TD = *(float*)(dp + 0x0010);
                parent.CD = *(float*)(dp + 0x0014);
                parent.DZ = *(float*)(dp + 0x0018);
                parent.V1 = *(float*)(dp + 0x001c);
                parent.V0 = *(float*)(dp + 0x0020);
                // The int at 0x24 packs flags: bit 0 selects Direct, bits 1–2 select CtrlMode and
                // bit 3 selects StabCheck. For example, 0x0B gives 1, (0x0B & 6) >> 1 = 1 and 1.
                // When no list entry has that value, the default is stored.
                parent.Direct = this.parent.DirectionList.FirstOrDefault(_dir => (int)_dir.E == (*(int*)(dp + 0x0024) & 0x00000001) >> 0);
                parent.CtrlMode = this.parent.CtrlModeList.FirstOrDefault(_ctrl => (int)_ctrl.E == (*(int*)(dp + 0x0024) & 0x00000006) >> 1);
                parent.StabCheck = this.parent.StabCheckList.FirstOrDefault(_stab => (int)_stab.E == (*(int*)(dp + 0x0024) & 0x00000008) >> 3);
                parent.CalcVolume = *(int*)(dp + 0x0028);
                parent.CalcRange = *(float*)(dp + 0x002c);
                // These mode codes are 16-bit values at 0x32, 0x34 and 0x3c. They are compared
                // with the enum values cast to ushort.
                parent.PIDMode = this.parent.PIDModeList.FirstOrDefault(_pid => (ushort)(int)_pid.E == *(ushort*)(dp + 0x0032));
                parent.AdjustSt = this.parent.AdjustStList.FirstOrDefault(_adj => (ushort)(int)_adj.E == *(ushort*)(dp + 0x0034));
                parent.CalcMode = this.parent.CalcModeList.FirstOrDefault(_cal => (ushort)(int)_cal.E == *(ushort*)(dp + 0x003c));
                parent.SelfSt = *(ushort*)(dp + 0x0044);
                parent.NSP = *(int*)(dp + 0x0048);
                parent.SeOutAdj = *(float*)(dp + 0x004c);
            }
        }
    }
}
