using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Comm;
using Draverio.Common.Comm;
using Draverio.Common.Programs.Values;
using Draverio.Simulate.Contexts;

namespace Draverio.Simulate
{
    /// <summary>
    /// The program's memory in the loaded library: read and written by the FC_* methods and, as
    /// the simulation link's comm core, by the monitor's read and write frames.
    /// </summary>
    public unsafe partial class SimulateSystem : ICommCore
    {
        /// <summary>
        /// A memory block of the simulation library: its name in C, the bytes of one element, the
        /// number of elements, and the value area whose elements it holds from Start on (NULL for
        /// none).
        /// </summary>
        protected struct MemoryBlock
        {
            public string Name;
            public int Size;
            public int Count;
            public Enum_IValBaseType E;
            public int Start;

            public MemoryBlock(string name, int size, int count, Enum_IValBaseType e, int start = 0)
            {
                Name = name;
                Size = size;
                Count = count;
                E = e;
                Start = start;
            }
        }

        /// <summary>
        /// The blocks simulib.c declares, sized by GenerateSource. The sizes are the simulation's
        /// own; the counters from 200 on keep 32-bit values in CVDoubleWord.
        /// </summary>
        protected static readonly MemoryBlock[] MemoryBlocks = new MemoryBlock[]
        {
            new MemoryBlock("MBit", 1, 10240, Enum_IValBaseType.M),
            new MemoryBlock("XBit", 1, 1024, Enum_IValBaseType.X),
            new MemoryBlock("YBit", 1, 1024, Enum_IValBaseType.Y),
            new MemoryBlock("EXBit", 1, 1024, Enum_IValBaseType.EX),
            new MemoryBlock("EYBit", 1, 1024, Enum_IValBaseType.EY),
            new MemoryBlock("SBit", 1, 4096, Enum_IValBaseType.S),
            new MemoryBlock("CBit", 1, 256, Enum_IValBaseType.C),
            new MemoryBlock("TBit", 1, 512, Enum_IValBaseType.T),
            new MemoryBlock("DWord", 2, 10240, Enum_IValBaseType.D),
            new MemoryBlock("VWord", 2, 16, Enum_IValBaseType.V),
            new MemoryBlock("ZWord", 2, 16, Enum_IValBaseType.Z),
            new MemoryBlock("AIWord", 2, 64, Enum_IValBaseType.AI),
            new MemoryBlock("AOWord", 2, 64, Enum_IValBaseType.AO),
            new MemoryBlock("EAIWord", 2, 256, Enum_IValBaseType.NULL),
            new MemoryBlock("EAOWord", 2, 256, Enum_IValBaseType.NULL),
            new MemoryBlock("CVWord", 2, 200, Enum_IValBaseType.CV),
            new MemoryBlock("CVDoubleWord", 4, 56, Enum_IValBaseType.CV, 200),
            new MemoryBlock("TVWord", 2, 512, Enum_IValBaseType.TV),
            new MemoryBlock("TVLastTime", 4, 512, Enum_IValBaseType.NULL),
        };

        private byte[] reply;

        protected byte* Address(string name)
        {
            switch (name)
            {
                case "MBit": return (byte*)ctx->MBit;
                case "XBit": return (byte*)ctx->XBit;
                case "YBit": return (byte*)ctx->YBit;
                case "EXBit": return (byte*)ctx->EXBit;
                case "EYBit": return (byte*)ctx->EYBit;
                case "SBit": return (byte*)ctx->SBit;
                case "CBit": return (byte*)ctx->CBit;
                case "TBit": return (byte*)ctx->TBit;
                case "DWord": return (byte*)ctx->DWord;
                case "VWord": return (byte*)ctx->VWord;
                case "ZWord": return (byte*)ctx->ZWord;
                case "AIWord": return (byte*)ctx->AIWord;
                case "AOWord": return (byte*)ctx->AOWord;
                case "EAIWord": return (byte*)ctx->EAIWord;
                case "EAOWord": return (byte*)ctx->EAOWord;
                case "CVWord": return (byte*)ctx->CVWord;
                case "CVDoubleWord": return (byte*)ctx->CVDoubleWord;
                case "TVWord": return (byte*)ctx->TVWord;
                default: return (byte*)ctx->TVLastTime;
            }
        }

        /// <summary>
        /// Reads element at of area e: a bit as 0 or 1, a word, or a 32-bit value; with wide a
        /// word area gives the words at and at + 1, low word first. step gets how far the next
        /// value lies. False when no library is loaded or the area has no element at.
        /// </summary>
        protected bool TryGet(Enum_IValBaseType e, int at, bool wide, out int value, out int step)
        {
            value = 0;
            step = 1;
            if (ctx == null) return false;
            foreach (var block in MemoryBlocks)
            {
                if (block.E != e || at < block.Start || at >= block.Start + block.Count) continue;
                byte* p = Address(block.Name) + (at - block.Start) * block.Size;
                switch (block.Size)
                {
                    case 1: value = *p != 0 ? 1 : 0; break;
                    case 4: value = *(int*)p; break;
                    default:
                        value = *(short*)p;
                        if (wide)
                        {
                            step = 2;
                            value = (ushort)*(short*)p | (at + 1 < block.Start + block.Count ? *(short*)(p + 2) << 16 : 0);
                        }
                        break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes element at of area e in the layout TryGet reads; a bit takes value != 0.
        /// </summary>
        protected bool TrySet(Enum_IValBaseType e, int at, bool wide, int value, out int step)
        {
            step = 1;
            if (ctx == null) return false;
            foreach (var block in MemoryBlocks)
            {
                if (block.E != e || at < block.Start || at >= block.Start + block.Count) continue;
                byte* p = Address(block.Name) + (at - block.Start) * block.Size;
                switch (block.Size)
                {
                    case 1: *p = (byte)(value != 0 ? 1 : 0); break;
                    case 4: *(int*)p = value; break;
                    default:
                        *(short*)p = (short)value;
                        if (wide)
                        {
                            step = 2;
                            if (at + 1 < block.Start + block.Count) *(short*)(p + 2) = (short)(value >> 16);
                        }
                        break;
                }
                return true;
            }
            return false;
        }

        #region FC_*

        public void FC_BoolArray(Enum_IValBaseType e, int index, bool[] values)
        {
            lock (libsync)
            {
                for (int i = 0, at = index, step; i < values.Length; i++, at += step)
                {
                    if (TryGet(e, at, false, out int v, out step)) values[i] = v != 0;
                }
            }
        }

        public void FC_ShortArray(Enum_IValBaseType e, int index, short[] values)
        {
            lock (libsync)
            {
                for (int i = 0, at = index, step; i < values.Length; i++, at += step)
                {
                    if (TryGet(e, at, false, out int v, out step)) values[i] = (short)v;
                }
            }
        }

        public void FC_IntArray(Enum_IValBaseType e, int index, int[] values)
        {
            lock (libsync)
            {
                for (int i = 0, at = index, step; i < values.Length; i++, at += step)
                {
                    if (TryGet(e, at, true, out int v, out step)) values[i] = v;
                }
            }
        }

        public void FC_SetBoolArray(Enum_IValBaseType e, int index, bool[] values)
        {
            lock (libsync)
            {
                for (int i = 0, at = index, step; i < values.Length; i++, at += step)
                {
                    TrySet(e, at, false, values[i] ? 1 : 0, out step);
                }
            }
        }

        public void FC_SetShortArray(Enum_IValBaseType e, int index, short[] values)
        {
            lock (libsync)
            {
                for (int i = 0, at = index, step; i < values.Length; i++, at += step)
                {
                    TrySet(e, at, false, values[i], out step);
                }
            }
        }

        public void FC_SetIntArray(Enum_IValBaseType e, int index, int[] values)
        {
            lock (libsync)
            {
                for (int i = 0, at = index, step; i < values.Length; i++, at += step)
                {
                    TrySet(e, at, true, values[i], out step);
                }
            }
        }

        public void FC_SetFloatArray(Enum_IValBaseType e, int index, float[] values)
        {
            lock (libsync)
            {
                for (int i = 0, at = index, step; i < values.Length; i++, at += step)
                {
                    TrySet(e, at, true, BitConverter.SingleToInt32Bits(values[i]), out step);
                }
            }
        }

        #endregion

        #region ICommCore

        bool ICommCore.IsConnected { get { return IsAlive; } }
        bool ICommCore.IsConnected2MC { get { return false; } }
        bool ICommCore.IsConnected2HMI { get { return false; } }

        ICommError ICommCore.Open()
        {
            reply = null;
            return IsAlive ? null : new SimulateError(Enum_CommError.NotConnected);
        }

        ICommError ICommCore.Close()
        {
            reply = null;
            return null;
        }

        ICommError ICommCore.Flush()
        {
            reply = null;
            return null;
        }

        /// <summary>
        /// Takes one request frame whole; its reply waits for the next Read.
        /// </summary>
        ICommError ICommCore.Write(byte[] data, int start, int count, out int nwrite)
        {
            nwrite = count;
            lock (libsync) reply = Answer(data, start, count);
            return null;
        }

        /// <summary>
        /// Gives the pending reply, or nothing when there is none.
        /// </summary>
        ICommError ICommCore.Read(byte[] data, int start, int count, out int nread)
        {
            nread = 0;
            var r = reply;
            if (r == null) return null;
            if (r.Length > count) return new SimulateError(Enum_CommError.LengthOverflow);
            Array.Copy(r, 0, data, start, r.Length);
            nread = r.Length;
            reply = null;
            return null;
        }

        /// <summary>
        /// The simulated controller's reply to one frame. Monitor reads (station, 0xFE, segment
        /// count, then code, length and 16-bit index a segment) get the values after each
        /// segment's code and length, and a CRC; monitor writes (0xFF, each segment followed by its
        /// values) are stored and get station, 0xFF and FGs_NO_ERR. Codes: X 0x03, Y 0x02, M 0x09,
        /// T 0x06, C 0x07 and the power coils of M (0x14) and S (0x32) as bits packed from the low
        /// bit; D 0x11 as words, high byte first; M (MWord 0x10, MMArray_Power 0x15) and S
        /// (SMArray_Power 0x34) as such words of 16 bits each, word n holding bits 16n to 16n + 15
        /// from the low bit; D from 200 (0x13) as two words each, low word first. Areas the
        /// simulation's memory does not hold get FGs_ADDRESS_TYPE_ERR. F0 F1 F2 frames, which the
        /// simulation does not serve, get RC_ERR_INVALID_CODE.
        /// </summary>
        protected byte[] Answer(byte[] data, int start, int count)
        {
            if (count >= 6 && data[start] == 0xF0 && data[start + 1] == 0xF1 && data[start + 2] == 0xF2)
            {
                var frame = new byte[] { 0xF0, 0xF1, 0xF2, 8, 0, (byte)FGs_ERR_CODE.RC_ERR_INVALID_CODE, 0, 0 };
                CRC16.WriteCRC(frame, 0, 6, frame, 6);
                return frame;
            }
            if (count < 5) return null;
            byte station = data[start], func = data[start + 1];
            if (!CRC16.CheckCRC(data, start, count - 2, data, start + count - 2) || (func != 0xFE && func != 0xFF))
                return new byte[] { station, func, (byte)FGs_ERR_CODE.FGs_RFCS_ERR };
            var answer = new List<byte> { station, func, data[start + 2] };
            int ptr = start + 3, end = start + count - 2;
            for (int n = 0; n < data[start + 2]; n++)
            {
                if (ptr + 4 > end) return new byte[] { station, func, (byte)FGs_ERR_CODE.FGs_LENTH_ERR };
                byte code = data[ptr];
                int len = data[ptr + 1];
                int idx = BitConverter.ToUInt16(data, ptr + 2);
                ptr += 4;
                Enum_IValBaseType e;
                int kind;
                switch (code)
                {
                    case 0x03: e = Enum_IValBaseType.X; kind = 1; break;
                    case 0x02: e = Enum_IValBaseType.Y; kind = 1; break;
                    case 0x09: e = Enum_IValBaseType.M; kind = 1; break;
                    case 0x06: e = Enum_IValBaseType.T; kind = 1; break;
                    case 0x07: e = Enum_IValBaseType.C; kind = 1; break;
                    case 0x14: e = Enum_IValBaseType.M; kind = 1; break;
                    case 0x32: e = Enum_IValBaseType.S; kind = 1; break;
                    case 0x10: case 0x15: e = Enum_IValBaseType.M; kind = 16; break;
                    case 0x34: e = Enum_IValBaseType.S; kind = 16; break;
                    case 0x11: e = Enum_IValBaseType.D; kind = 2; break;
                    case 0x13: e = Enum_IValBaseType.D; kind = 4; break;
                    default: return new byte[] { station, func, (byte)FGs_ERR_CODE.FGs_ADDRESS_TYPE_ERR };
                }
                int bytes = kind == 1 ? (len + 7) >> 3 : kind == 16 ? len * 2 : len * kind;
                var values = new byte[bytes];
                if (func == 0xFF)
                {
                    if (ptr + bytes > end) return new byte[] { station, func, (byte)FGs_ERR_CODE.FGs_LENTH_ERR };
                    Array.Copy(data, ptr, values, 0, bytes);
                    ptr += bytes;
                }
                for (int i = 0, at = idx, step = 1; i < len; i++, at += step)
                {
                    if (kind == 1)
                    {
                        if (func == 0xFF) TrySet(e, at, false, (values[i >> 3] >> (i & 7)) & 1, out step);
                        else if (TryGet(e, at, false, out int v, out step) && v != 0) values[i >> 3] |= (byte)(1 << (i & 7));
                    }
                    else if (kind == 2)
                    {
                        if (func == 0xFF) TrySet(e, at, false, (short)((values[2 * i] << 8) | values[2 * i + 1]), out step);
                        else if (TryGet(e, at, false, out int v, out step)) { values[2 * i] = (byte)(v >> 8); values[2 * i + 1] = (byte)v; }
                    }
                    else if (kind == 16)
                    {
                        int word = (values[2 * i] << 8) | values[2 * i + 1];
                        for (int b = 0; b < 16; b++)
                        {
                            if (func == 0xFF) TrySet(e, (idx + i) * 16 + b, false, (word >> b) & 1, out _);
                            else if (TryGet(e, (idx + i) * 16 + b, false, out int v, out _) && v != 0) word |= 1 << b;
                        }
                        values[2 * i] = (byte)(word >> 8);
                        values[2 * i + 1] = (byte)word;
                    }
                    else
                    {
                        if (func == 0xFF) TrySet(e, at, true, (values[4 * i] << 8) | values[4 * i + 1] | (values[4 * i + 2] << 24) | (values[4 * i + 3] << 16), out step);
                        else if (TryGet(e, at, true, out int v, out step))
                        {
                            values[4 * i] = (byte)(v >> 8);
                            values[4 * i + 1] = (byte)v;
                            values[4 * i + 2] = (byte)(v >> 24);
                            values[4 * i + 3] = (byte)(v >> 16);
                        }
                    }
                }
                if (func == 0xFE)
                {
                    answer.Add(code);
                    answer.Add((byte)len);
                    answer.AddRange(values);
                }
            }
            if (func == 0xFF) return new byte[] { station, func, (byte)FGs_ERR_CODE.FGs_NO_ERR };
            var result = answer.Concat(new byte[2]).ToArray();
            CRC16.WriteCRC(result, 0, result.Length - 2, result, result.Length - 2);
            return result;
        }

        #endregion
    }
}
