/*
 * Compares two Modbus tables by serializing each item into a fixed-size byte record, diffing the
 * two byte arrays with BytesPairComparer, and turning each byte-level difference into a span of
 * item indices on both sides. GetResults builds the byte data, runs the diff and caches the list,
 * so later calls return the same list even if the tables change. ModbusDifference holds one such
 * pair of spans; a count of 0 marks a span present on one side only.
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
    public class ModbusComparer : IModbusComparer
    {
        private ModbusComparerContext ctx0, ctx1;
        private List<IModbusDifference> lastresults;

        public ModbusComparer(IModbus _modbus0, IModbus _modbus1)
        {
            ctx0 = new ModbusComparerContext(_modbus0);
            ctx1 = new ModbusComparerContext(_modbus1);
            lastresults = null;
        }

        public IModbus Modbus0 { get => ctx0.Modbus; }
        public IModbus Modbus1 { get => ctx1.Modbus; }

        public IList<IModbusDifference> GetResults()
        {
            if (lastresults != null)
            {
                return lastresults;
            }

            List<IModbusDifference> list = new List<IModbusDifference>();
            ModbusDifference lastmdd = null;
            int p00, p01;
            int p10, p11;

            ctx0.InitializeBytesData();
            ctx1.InitializeBytesData();

            using (var pmp = new BytesPairComparer(ctx0.BytesData, ctx1.BytesData))
            foreach (var pd in pmp.MinimizeDifferences())
            {
                // Byte offsets become item indices, e.g. bytes 40 to 70 fall in items 1 to 2,
                // giving Start 1 and Count 2.
                p00 = ctx0.GetPosition(pd.Start0);
                p01 = ctx0.GetPosition(pd.Start0 + pd.Count0 - 1);
                p10 = ctx1.GetPosition(pd.Start1);
                p11 = ctx1.GetPosition(pd.Start1 + pd.Count1 - 1);

                // For a zero-length side the end is set to start - 1, giving Count 0 at that item
                // index instead of deriving it from offset Start - 1.
                if (pd.Count0 == 0) { p01 = p00 - 1; }
                if (pd.Count1 == 0) { p11 = p10 - 1; }

                ModbusDifference md = new ModbusDifference(Modbus0, p00, p01 - p00 + 1, Modbus1, p10, p11 - p10 + 1);
                // A difference is kept unless, on both sides, it lies within the last kept one;
                // spans whose bytes fall within rows already reported are dropped as duplicates.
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

    public class ModbusComparerContext
    {
        private IModbus modbus;
        private byte[] bytesdata;

        public ModbusComparerContext(IModbus _modbus)
        {
            modbus = _modbus;
            bytesdata = new byte[0];
        }

        public IModbus Modbus { get => modbus; }
        public byte[] BytesData { get => bytesdata; }

        /// <summary>
        /// Both sides write fields in the same order, so equal items give equal bytes; GetPosition
        /// relies on every record being 32 bytes.
        /// </summary>
        internal void InitializeBytesData()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            for (int i = 0; i < modbus.Count; i++)
            {
                IModbusItem _l = modbus[i];
                Write(bw, _l.SlavePort);
                bw.Write(_l.HandleCode.HandleCode);
                Write(bw, _l.SlaveAddress);
                Write(bw, _l.SlaveCount);
                Write(bw, _l.MasteAddress);
                // A missing trigger mode writes 0, the same byte as SavedIndex 0; the cast keeps
                // only the low 8 bits.
                bw.Write((byte)(_l.TriggerMode?.SavedIndex ?? 0));
                Write(bw, _l.TriggerBit);
            }
            bytesdata = ms.ToArray();
            bw.Close();
        }

        /// <summary>
        /// Every value takes 6 bytes, a ushort tag and a uint. Null writes zeros; a constant writes
        /// the K tag and its integer, with a negative value in two's complement; otherwise it
        /// writes the store's base E and index, using 0 for missing parts.
        /// </summary>
        internal void Write(BinaryWriter bw, ILadVal v)
        {
            if (v == null)
            {
                bw.Write((ushort)0);
                bw.Write((uint)0);
                return;
            }
            else if (v.IsConst)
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

        /// <summary>
        /// The five Write values take 6 bytes each and the trigger mode takes 1, so records line up
        /// with 32 only when the HandleCode write adds 1 byte.
        /// </summary>
        internal int GetPosition(int i)
        {
            return i / 32;
        }
    }

    /// <summary>
    /// Immutable pair of item spans, one per table.
    /// </summary>
    public class ModbusDifference : IModbusDifference
    {
        private IModbus modbus0;
        private int start0;
        private int count0;
        private IModbus modbus1;
        private int start1;
        private int count1;

        public ModbusDifference(IModbus _modbus0, int _start0, int _count0, IModbus _modbus1, int _start1, int _count1)
        {
            modbus0 = _modbus0;
            start0 = _start0;
            count0 = _count0;
            modbus1 = _modbus1;
            start1 = _start1;
            count1 = _count1;
        }

        public IModbus Modbus0 { get => modbus0; }
        public int Start0 { get => start0; }
        public int Count0 { get => count0; }

        public IModbus Modbus1 { get => modbus1; }
        public int Start1 { get => start1; }
        public int Count1 { get => count1; }
    }
}
