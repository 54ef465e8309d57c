/*
 * Decodes a byte buffer that holds a block of PLC device data into initial-value items for one PLC
 * load definition. The constructor only stores the parent loader, the load definition, an offset
 * from the load's start address, an address count and the raw bytes. Store resolves the device
 * store at the load's start address plus that offset. Read walks the bytes and appends one
 * ValInitItem per address step to the parent's CreatedItems list. Bit devices take one bit per
 * step, and word devices take two or four bytes per step.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Values
{
    public class ValInitPlcLoadPackage : ILadExRead
    {
        //This is for ReadInitPlcLoadで作成されたパッケージ
        private ValInitPlcLoader parent;
        private IValInitPlcLoad core;

        private int offset;
        private int count;

        private byte[] data;

        public ValInitPlcLoadPackage
            (
                ValInitPlcLoader _parent,
                IValInitPlcLoad _core,
                int _offset,
                int _count,
                byte[] _data
            )
        {
            this.parent = _parent;
            this.core = _core;
            this.offset = _offset;
            this.count = _count;
            this.data = _data;
        }

        public byte[] Data { get { return data; } }

        public IValStore Store
        {
            get
            {
                return parent.VS.GetStore
                    (
                        core.Bas, core.Start + offset, ValBaseType.NULL, 0, core.Dat, ValAccessType.Normal, 0, false
                    );
            }
        }

        public int StoreOffset
        {
            get
            {
                return 0; //デフォルトのまま行こう
            }
        }

        public void Read()
        {
            //coreの大きさに応じて、パッケージからの読み込みを行う。
            int stride = core.Dat.GetOccupiedCount(core.Bas, core.Start); //飛ぶ大きさ
            int idx = 0;
            int shift = 0;

            // This path is used only when both the device's default type and the load's data type
            // are BOOL, so packed bits are unpacked.
            if (core.Bas.DefaultDataType.E == Enum_IValDataType.BOOL && core.Dat.E == Enum_IValDataType.BOOL)
            {
                int k = 0;
                while (k < count && idx < data.Length)
                {
                    // Bits are taken least significant first; for example, byte 0x05 yields 1, 0,
                    // 1, 0, and so on for successive addresses.
                    uint value = (uint)((data[idx] >> shift) & 1);

                    ValInitItem item = new ValInitItem(parent.CreatedList);
                    item.BinaryWrite = value;
                    item.Name = string.Format("{0}{1}", core.Bas, core.Bas.I2S(core.Start + offset + k));
                    item.DataType = core.Dat;
                    parent.CreatedItems.Add(item);

                    // After eight bits the next byte is used, so one byte covers eight consecutive
                    // bit addresses.
                    if (++shift >= 8)
                    {
                        idx++;
                        shift = 0;
                    }

                    k += stride;
                }

                return;
            }

            for (int k = 0; k < count && idx < data.Length; k += stride)
            {
                uint value = 0;

                ValInitItem item = new ValInitItem(parent.CreatedList);

                // A four-byte value is built as b2<<24 | b3<<16 | b0<<8 | b1; for example, bytes
                // 12 34 56 78 give 0x56781234, with the low word first and each word big-endian.
                if (core.Dat.SizeOf == 4)
                {
                    // If fewer than four bytes remain, value stays 0 and idx does not move, so
                    // this step and every later step up to count add items with value 0.
                    if(idx + 3 < data.Length)
                    {
                        value  = data[idx++];
                        value <<= 8; value  |= data[idx++];
                        value |= (uint)data[idx++] << 24; value |= (uint)data[idx++] << 16;
                    }
                }
                else
                {
                    // Two-byte values are big-endian; for example, bytes 12 34 give 0x1234.
                    if(idx + 1 < data.Length)
                    {
                        value = data[idx++];
                        value <<= 8;
                        value |= data[idx++];
                    }
                }
                item.Name = string.Format("{0}{1}", core.Bas, core.Bas.I2S(core.Start + offset + k));
                item.DataType = core.Dat;
                item.BinaryWrite = value;
                item.Name = item.Name;
                parent.CreatedItems.Add(item);
            }
        }
    }
}
