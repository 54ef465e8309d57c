/*
 * Compares two SDO Modbus tables: each item is serialized into a 26-byte record, BytesPairComparer
 * diffs the two byte arrays, and each byte difference is turned into item-index spans on both
 * sides. GetResults fills the byte data, runs the diff and caches the list on its first call, so
 * later calls return that same list. SDOModbusDifference holds one pair of spans, where a count of
 * 0 means the span exists on one side only.
 */
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Compares.Modbuses;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Common.Maths;
using System.Collections.Generic;
using System.IO;

namespace Draverio.Core.Compares.Modbuses
{
    public class SDOModbusComparer : ISDOModbusComparer
    {
        private SDOModbusComparerContext ctx0, ctx1;
        private List<ISDOModbusDifference> lastresults;

        public SDOModbusComparer(ISDOModbus _modbus0, ISDOModbus _modbus1)
        {
            ctx0 = new SDOModbusComparerContext(_modbus0);
            ctx1 = new SDOModbusComparerContext(_modbus1);
            lastresults = null;
        }

        public ISDOModbus Modbus0 { get => ctx0.Modbus; }
        public ISDOModbus Modbus1 { get => ctx1.Modbus; }

        public IList<ISDOModbusDifference> GetResults()
        {
            if (lastresults != null)
            {
                return lastresults;
            }

            List<ISDOModbusDifference> list = new List<ISDOModbusDifference>();
            SDOModbusDifference lastmdd = null;
            int p00, p01;
            int p10, p11;

            ctx0.InitializeBytesData();
            ctx1.InitializeBytesData();

            using (var pmp = new BytesPairComparer(ctx0.BytesData, ctx1.BytesData))
            foreach (var pd in pmp.MinimizeDifferences())
            {
                // Offsets map to items through GetPosition, e.g. bytes 30 to 60 give items 1 to 2,
                // so Start is 1 and Count is 2.
                p00 = ctx0.GetPosition(pd.Start0);
                p01 = ctx0.GetPosition(pd.Start0 + pd.Count0 - 1);
                p10 = ctx1.GetPosition(pd.Start1);
                p11 = ctx1.GetPosition(pd.Start1 + pd.Count1 - 1);

                // For an empty side, setting the end to start - 1 makes the count 0 rather than
                // deriving it from offset Start - 1.
                if (pd.Count0 == 0) { p01 = p00 - 1; }
                if (pd.Count1 == 0) { p11 = p10 - 1; }

                SDOModbusDifference md = new SDOModbusDifference(Modbus0, p00, p01 - p00 + 1, Modbus1, p10, p11 - p10 + 1);
                // Keeps a difference unless, on both sides, it is contained in the
                // previously kept one, so overlapping byte spans in one row are reported once.
                if (lastmdd == null 
                    || (lastmdd.Start0 > md.Start0 || md.Start0 + md.Count0 > lastmdd.Start0 + lastmdd.Count0) 
                    || (lastmdd.Start1 > md.Start1 || md.Start1 + md.Count1 > lastmdd.Start1 + lastmdd.Count1))
                {
                    lastmdd = md;
                    list.Add(md);
                }
            }

            lastresults = list;
            return list;
        }
    }
    
    public class SDOModbusComparerContext
    {
        private ISDOModbus modbus;
        private byte[] bytesdata;

        public SDOModbusComparerContext(ISDOModbus _modbus)
        {
            modbus = _modbus;
            bytesdata = new byte[0];
        }

        public ISDOModbus Modbus { get => modbus; }
        public byte[] BytesData { get => bytesdata; }

        internal void InitializeBytesData()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < modbus.Count; i++)
            {
                ISDOModbusItem _l = modbus[i];
                // RW is written as a 2-byte ushort, or 1 when RW is null, so a null RW compares
                // equal to one whose E is 1; the four values follow at 6 bytes each.
                bw.Write((ushort?)_l.RW?.E ?? 1);
                Write(bw, _l.NodeId);
                Write(bw, _l.SlaveAddress);
                Write(bw, _l.SlaveCount);
                Write(bw, _l.MasteAddress);
            }
            bytesdata = ms.ToArray();
            bw.Close();
        }

        /// <summary>
        /// Each value takes 6 bytes, a ushort tag plus a uint. Null writes zeros and a constant
        /// writes the K tag and its integer; otherwise it writes the store's base E and index,
        /// using 0 for missing parts.
        /// </summary>
        internal void Write(BinaryWriter bw, ILadVal v)
        {
            if (v == null)
            {
                bw.Write((ushort)0);
                bw.Write((uint)0);
                return;
            }
            else if(v.IsConst)
            {
                bw.Write((ushort)Enum_IValBaseType.K);
                bw.Write((uint)v.GetInt());
                return;
            }
            else
            {
                bw.Write((ushort)(v.Store?.Bas?.E ?? 0));
                bw.Write((uint)(v.Store?.Idx ?? 0));
                return;
            }
        }

        internal int GetPosition(int i)
        {
            // The record size is 2 bytes for RW, then a 2-byte tag and a 4-byte payload for each
            // of the four values, 26 in all; e.g. offset 60 lies in item 2. It must match
            // InitializeBytesData, or differences point at the wrong items.
            int isize = 0;
            isize += 2;
            isize += 2;
            isize += 4;
            isize += 2;
            isize += 4;
            isize += 2;
            isize += 4;
            isize += 2;
            isize += 4;
            return i / isize;
        }
    }

    /// <summary>
    /// Immutable pair of item spans, one per table.
    /// </summary>
    public class SDOModbusDifference : ISDOModbusDifference
    {
        private ISDOModbus modbus0;
        private int start0;
        private int count0;
        private ISDOModbus modbus1;
        private int start1;
        private int count1;

        public SDOModbusDifference(ISDOModbus _modbus0, int _start0, int _count0, ISDOModbus _modbus1, int _start1, int _count1)
        {
            modbus0 = _modbus0;
            start0 = _start0;
            count0 = _count0;
            modbus1 = _modbus1;
            start1 = _start1;
            count1 = _count1;
        }

        public ISDOModbus Modbus0 { get => modbus0; }
        public int Start0 { get => start0; }
        public int Count0 { get => count0; }

        public ISDOModbus Modbus1 { get => modbus1; }
        public int Start1 { get => start1; }
        public int Count1 { get => count1; }
    }
}
