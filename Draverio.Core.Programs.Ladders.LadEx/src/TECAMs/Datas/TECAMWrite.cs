/*
 * Packs the items of a parent TECAM into a byte image for one of three register regions, chosen by
 * Enum_TECAMWrite: D items from offset 0, D items from offset 48, or M bits from offset 4. The
 * constructor walks parent.Items twice, first to size the buffer and then to fill it. Store names
 * the target value store, built from the parent's data or status address. StoreOffset gives the
 * register or bit number that the first byte of Data stands for.
 */
using System;
using System.Linq;
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Datas
{
    /// <summary>
    /// TECAM联合编程书写
    /// </summary>
    public class TECAMWrite : ILadExWrite
    {

        private TECAM parent;
        private Enum_TECAMWrite e;
        private byte[] data;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_parent">父级TECAM</param>
        /// <param name="_e">写入的寄存器</param>
        public TECAMWrite(TECAM _parent, Enum_TECAMWrite _e)
        {
            parent = _parent;
            e = _e;
            int count = 0;

            foreach (TECAMItem it in parent.Items)
            {
                switch (e)
                {
                    case Enum_TECAMWrite.D0:
                        // Only D offsets 0 and 1 count; each item spans 4 bytes starting at
                        // Offset·2, so an item at Offset 1 needs 6 bytes.
                        if (it.IsD == true && it.Offset >= 0 && it.Offset < 2)
                        {
                            count = Math.Max(count, it.Offset * 2 + 4);
                        }
                        break;
                    case Enum_TECAMWrite.D48:
                        if (it.IsD == true && it.Offset >= 48)
                        {
                            // Offsets are taken relative to 48, so Offset 50 fills bytes 4 to 7
                            // and needs 8 bytes.
                            count = Math.Max(count, (it.Offset - 48) * 2 + 4);
                        }
                        break;
                    case Enum_TECAMWrite.M4:
                        if (it.IsD == false && it.Offset >= 4)
                        {
                            // One bit per M offset: Offset 13 lands in byte (13−4)/8 = 1, so 2
                            // bytes are needed.
                            count = Math.Max(count, (it.Offset - 4) / 8 + 1);
                        }
                        break;
                }
            }

            // With no matching items, count stays 0 and Data is an empty array.
            data = new byte[count];

            foreach (TECAMItem it in parent.Items)
            {
                switch (e)
                {
                    case Enum_TECAMWrite.D0:
                        if (it.IsD == true && it.Offset >= 0 && it.Offset < 2)
                        {
                            // Each item writes two 16-bit words, low word first and each word high
                            // byte first, so Data 0x12345678 at Offset 0 gives 56 78 12 34.
                            // Offsets one apart share two bytes, and the later item in Items
                            // overwrites them.
                            data[it.Offset * 2 + 0] = (byte)(it.Data >> 8);
                            data[it.Offset * 2 + 1] = (byte)(it.Data >> 0);
                            data[it.Offset * 2 + 2] = (byte)(it.Data >> 24);
                            data[it.Offset * 2 + 3] = (byte)(it.Data >> 16);
                        }
                        break;
                    case Enum_TECAMWrite.D48:
                        if (it.IsD == true && it.Offset >= 48)
                        {
                            data[(it.Offset - 48) * 2 + 0] = (byte)(it.Data >> 8);
                            data[(it.Offset - 48) * 2 + 1] = (byte)(it.Data >> 0);
                            data[(it.Offset - 48) * 2 + 2] = (byte)(it.Data >> 24);
                            data[(it.Offset - 48) * 2 + 3] = (byte)(it.Data >> 16);
                        }
                        break;
                    case Enum_TECAMWrite.M4:
                        if (it.IsD == false && it.Offset >= 4)
                        {
                            // Only bit 0 of Data is used, and bits are ORed in, so a bit set by
                            // any item stays set.
                            data[(it.Offset - 4) / 8] |= (byte)((it.Data & 1) << ((it.Offset - 4) % 8));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 上级
        /// </summary>
        public TECAM Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// 写入的寄存器
        /// </summary>
        public Enum_TECAMWrite E
        {
            get { return e; }
        }
        
        public IValStore Store
        {
            get
            {
                // Evaluated anew on each get; FirstOrDefault yields null if no BYTE data type is
                // registered.
                IValDataType et = VS.GetDataTypes().FirstOrDefault<IValDataType>(_dat => _dat.E == Enum_IValDataType.BYTE);
                switch (e)
                {
                    case Enum_TECAMWrite.D0:
                    case Enum_TECAMWrite.D48:
                        // D0 and D48 share the same base store, and StoreOffset tells them apart.
                        return VS.GetStore("D" + parent.DataParamsAddr.ToString(), et);
                    case Enum_TECAMWrite.M4:
                        et = VS.GetDataTypes().FirstOrDefault<IValDataType>(_dat => _dat.E == Enum_IValDataType.BOOL);
                        return VS.GetStore("M" + parent.StatusBitAddr.ToString(), et);
                }

                return null;
            }
        }
        
        /// <summary>
        /// Matches the base subtracted while packing, so Data[0] corresponds to this register or
        /// bit number.
        /// </summary>
        public int StoreOffset
        {
            get
            {
                switch (e)
                {
                    case Enum_TECAMWrite.D0:
                        return 0;
                    case Enum_TECAMWrite.D48:
                        return 48;
                    case Enum_TECAMWrite.M4:
                        return 4;
                }

                return 0;
            }
        }

        public byte[] Data
        {
            get
            {
                return data;
            }
        }
    }
}
