/*
 * Builds the byte image of one EPID loop for writing. The constructor copies the loop's fields
 * from the EPIDItem into a fixed 100-byte buffer, then swaps every byte pair. Data exposes that
 * buffer, and Store gives the item's argument-start store with an offset of 0.
 */
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    /// <summary>
    /// EPID書き込みデータ
    /// </summary>
    public class EPIDWrite : Common.Programs.Ladders.ILadExWrite
    {

        /// <summary>
        /// 親
        /// </summary>
        /// <summary>
        /// Packs the loop's arguments at the offsets EPIDRead reads them from, each 16-bit word
        /// high byte first.
        /// </summary>
        public unsafe EPIDWrite(EPIDItem _parent)
        {
            parent = _parent;
            // 100 bytes covers the last field, a float at 0x4c ending at 0x50; gaps such as 0x30
            // or 0x36 stay zero.
            data = new byte[100];
            fixed (byte* dp = &data[0])
            {
                *(int*)(dp + 0x0000) = parent.TS;
                *(float*)(dp + 0x0004) = parent.KB;
                *(float*)(dp + 0x0008) = parent.TI;
                *(float*)(dp + 0x000c) = parent.CI;
                *(float*)(dp + 0x0010) = parent.TD;
                *(float*)(dp + 0x0014) = parent.CD;
                *(float*)(dp + 0x0018) = parent.DZ;
                *(float*)(dp + 0x001c) = parent.V1;
                *(float*)(dp + 0x0020) = parent.V0;
                *(int*)(dp + 0x0024) = parent.PIDConfig;
                *(int*)(dp + 0x0028) = parent.CalcVolume;
                *(float*)(dp + 0x002c) = parent.CalcRange;
                *(ushort*)(dp + 0x0032) = (ushort)(parent.PIDMode?.E ?? 0);
                *(ushort*)(dp + 0x0034) = (ushort)(parent.AdjustSt?.E ?? 0);
                *(ushort*)(dp + 0x003c) = (ushort)(parent.CalcMode?.E ?? 0);
                *(ushort*)(dp + 0x0044) = (ushort)parent.SelfSt;
                *(int*)(dp + 0x0048) = parent.NSP;
                *(float*)(dp + 0x004c) = parent.SeOutAdj;
            }
            // On a little-endian host, an int 0x11223344 is stored as 44 33 22 11 and becomes 33
            // 44 11 22 after the swap. The length is even, so i + 1 stays in range.
            for (int i = 0; i < data.Length; i += 2)
            {
                byte x = data[i];
                data[i] = data[i + 1];
                data[i + 1] = x;
            }
        }

        public EPIDItem Parent { get => parent; }
        private EPIDItem parent;

        /// <summary>
        /// 格納庫
        /// </summary>
        public IValStore Store => (parent.VM_ArgStart).Store;

        /// <summary>
        /// 格納目カウント
        /// </summary>
        public int StoreOffset { get => 0; }

        /// <summary>
        /// データ
        /// </summary>
        public byte[] Data => data;
        /// <summary>
        /// Filled once in the constructor; Data returns this same array.
        /// </summary>
        private byte[] data;

    }
}
