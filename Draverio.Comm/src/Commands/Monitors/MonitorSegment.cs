/*
 * Encodes and decodes one monitored range of values inside a monitor package, with the layout
 * chosen by the type of its Parent and by the MC flags. Under a ReadPackage the request holds only
 * a 4-byte header (handle code, count, 2-byte index) and the response holds a 2-byte header plus
 * values. Under a WritePackage the request holds the header plus values. Values are fetched from
 * and stored into App.VS by base and offset: 8 bits per byte for BOOL kinds, 4 bytes for FLOAT
 * kinds or D at index 200 and above, and 2 bytes otherwise. The VZ variant adds a two-byte VZ
 * reference.
 */
using Draverio.Common;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Commands.Monitors;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Comm.Extensions;
using System;

namespace Draverio.Comm.Commands.Monitors
{
    public class MonitorSegment : IMonitorSegment
    {
        private IMonitorPackage        parent;
        private IMonitorValueSegment   valuesegment;

        private bool ismcwrite;
        private bool ismcread;

        public MonitorSegment(IMonitorValueSegment _valuesegment)
        {
            parent         = null;
            valuesegment   = _valuesegment;
        }
        public void Dispose()
        {
            parent       = null;
            valuesegment = null;
        }

        public IMonitorPackage       Parent { get { return parent;  } set { parent  = value; } }
        public IMonitorValueSegment  ValueSegment  { get { return valuesegment;  } }

        public bool IsMCWrite    { set { ismcwrite = value; } get { return ismcwrite; } }
        public bool IsMCRead     { set { ismcread  = value; } get { return ismcread;  } }

        /// <summary>
        /// Request size in bytes. It is 0 without a value segment, and 4 (header only) when Parent
        /// is a ReadPackage; that check comes first, so it wins even with IsMCWrite set. Otherwise
        /// it is the header (dropped in MC mode) plus the payload. A BOOL payload is
        /// ceil(Length/8): Length 10 gives (9&gt;&gt;3)+1 = 2 bytes, and Length 0 gives 0.
        /// </summary>
        public virtual int SizeOfWrite { get {
                if (valuesegment == null)
                    return 0;

                IValInfo bas = valuesegment.Base;
                if (parent is ReadPackage)
                    return 4;
                if (parent is WritePackage || IsMCWrite)
                {
                    int nheadsize = IsMCWrite ? 0 : 4;
                    if (valuesegment is IMonitorImmeDataSegment)
                        return nheadsize + ((IMonitorImmeDataSegment)valuesegment).Data.Length;
                    else if (bas.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                        return nheadsize + ((valuesegment.Length - 1) >> 3) + 1;
                    else if (bas.Bas.E == Enum_IValBaseType.D && bas.Idx >= 200)
                        return nheadsize + valuesegment.Length * 4;
                    else if (bas.Bas.DefaultDataType.E == Enum_IValDataType.FLOAT)
                        return nheadsize + valuesegment.Length * 4;
                    else
                        return nheadsize + valuesegment.Length * 2;
                }
                return 0;
            }
        }
        /// <summary>
        /// Response size, built like SizeOfWrite but with a 2-byte header (handle code and count),
        /// and only when Parent is a ReadPackage or IsMCRead is set; any other case yields 0.
        /// </summary>
        public virtual int SizeOfRead  { get {
                if (valuesegment == null)
                    return 0;
                IValInfo bas = valuesegment.Base;
                if (parent is ReadPackage || IsMCRead)
                {
                    int nheadsize = IsMCRead ? 0 : 2;
                    if (valuesegment is IMonitorImmeDataSegment)
                        return nheadsize + ((IMonitorImmeDataSegment)valuesegment).Data.Length;
                    else if (bas.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                        return nheadsize + ((valuesegment.Length - 1) >> 3) + 1;
                    else if (bas.Bas.E == Enum_IValBaseType.D && bas.Idx >= 200)
                        return nheadsize + valuesegment.Length * 4;
                    else if (bas.Bas.DefaultDataType.E == Enum_IValDataType.FLOAT)
                        return nheadsize + valuesegment.Length * 4;
                    else
                        return nheadsize + valuesegment.Length * 2;
                }
                return 0;
            }
        }

        /// <summary>
        /// Fills the request at start. Count is not consulted, so the caller must supply
        /// SizeOfWrite bytes. The header is written first unless in MC mode, and values follow only
        /// for a WritePackage parent or in MC mode. The count byte keeps only the low 8 bits of
        /// Length.
        /// </summary>
        public virtual ICommError Write(byte[] data, int start, int count)
        {
            if (valuesegment == null)
                return new CommError(Enum_CommError.NullRef);
            if (valuesegment.Base == null)
                return new CommError(Enum_CommError.VarNoRegister);

            IValInfo bas = valuesegment.Base;
            IValSystem vs = App.VS;

            if (!IsMCWrite)
            {
                data[start] = bas.GetHandleCode();
                data[start + 1] = (byte)valuesegment.Length;

                CommByteWriter.WriteShort(data, start + 2, (short)bas.GetHandleIndex());
            }
            if (parent is WritePackage || IsMCWrite)
            {
                int nstart = IsMCWrite ? start : start + 4;
                if (valuesegment is IMonitorImmeDataSegment)
                {
                    IMonitorImmeDataSegment _segment = (IMonitorImmeDataSegment)valuesegment;
                    Array.Copy(_segment.Data, 0, data, nstart, _segment.Data.Length);

                    nstart += _segment.Data.Length;
                }
                else if (bas.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                {
                    // Bits are packed least significant first; bget marks the next bit and becomes
                    // 0 after the eighth shift, which flushes the byte.
                    byte btmp = 0, bget = 1;
                    IValInfo info_w = bas;
                    for (int i = 0; i < valuesegment.Length; ++i)
                    {
                        // Each value is looked up by index from the base; a missing one is treated
                        // as a cleared bit here and as a zero value in the word branches, so
                        // the written size always matches SizeOfWrite.
                        info_w = vs.TryInfo(bas.Bas, bas.Idx + i);
                        if (info_w != null && info_w.BinaryWrite > 0)
                            btmp |= bget;

                        if ((bget = (byte)(bget << 1)) == 0)
                        {
                            data[nstart++] = btmp;
                            btmp = 0;
                            bget = 1;
                        }
                    }
                    // Flushes a partly filled last byte. Length 10 flushes one byte inside the
                    // loop and leaves bget at 4 here, giving 2 bytes, while Length 8 leaves bget
                    // at 1 and adds nothing.
                    if (bget > 1)
                        data[nstart++] = btmp;
                }
                else if ((bas.Bas.E == Enum_IValBaseType.D && bas.Idx >= 200) ||
                         bas.Bas.DefaultDataType.E == Enum_IValDataType.FLOAT)
                {
                    IValInfo info_w = bas;
                    for (int i = 0; i < valuesegment.Length; ++i)
                    {
                        info_w = vs.TryInfo(bas.Bas, bas.Idx + i);
                        if (info_w != null)
                        {
                            // Each 32-bit value is sent as two 16-bit halves, low half first, each
                            // with its high byte first: 0x12345678 becomes 56 78 12 34.
                            data[nstart++] = (byte)(info_w.BinaryWrite >> 8);
                            data[nstart++] = (byte)(info_w.BinaryWrite);
                            data[nstart++] = (byte)(info_w.BinaryWrite >> 24);
                            data[nstart++] = (byte)(info_w.BinaryWrite >> 16);
                        }
                        else
                        {
                            Array.Clear(data, nstart, 4);
                            nstart += 4;
                        }
                    }
                }
                else
                {
                    IValInfo info_w = bas;
                    for (int i = 0; i < valuesegment.Length; ++i)
                    {
                        info_w = vs.TryInfo(bas.Bas, bas.Idx + i);
                        if (info_w != null)
                        {
                            // 16-bit values go high byte first.
                            data[nstart++] = (byte)(info_w.BinaryWrite >> 8);
                            data[nstart++] = (byte)(info_w.BinaryWrite);
                        }
                        else
                        {
                            Array.Clear(data, nstart, 2);
                            nstart += 2;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Parses a response segment and stores its values into App.VS. The length must equal
        /// SizeOfRead exactly, and outside MC mode the first two bytes must echo this segment's
        /// handle code and Length; either mismatch returns IllegalLength.
        /// </summary>
        public virtual ICommError Read(byte[] data, int start, int count)
        {
            if (valuesegment == null)
                return new CommError(Enum_CommError.NullRef);
            if (count != SizeOfRead)
                return new CommError(Enum_CommError.IllegalLength);

            IValInfo bas = valuesegment.Base;
            IValSystem vs = App.VS;

            if (!IsMCRead)
            {
                if (data[start]     != bas.GetHandleCode())
                    return new CommError(Enum_CommError.IllegalLength);
                if (data[start + 1] != valuesegment.Length)
                    return new CommError(Enum_CommError.IllegalLength);
            }
            if (parent is ReadPackage || IsMCRead)
            {
                int nstart = IsMCRead ? start : start + 2;
                // The timestamp is set before any value is stored, even for a segment with no
                // values.
                vs.WriteTime = DateTime.Now;
                if (valuesegment is IMonitorImmeDataSegment)
                {
                    IMonitorImmeDataSegment _segment = (IMonitorImmeDataSegment)valuesegment;
                    // Immediate data is copied into the segment's own Data array, so that array's
                    // length fixes how many bytes are taken.
                    Array.Copy(data, nstart, _segment.Data, 0, _segment.Data.Length);

                    nstart += _segment.Data.Length;
                }
                else if (bas.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                {
                    // The first byte is loaded up front, and a new byte only when another bit
                    // remains, so at most ceil(Length/8) bytes are read: Length 8 reads one byte,
                    // Length 9 reads two.
                    byte btmp = data[nstart++], bget = 0x01;
                    for (int i = 0; i < valuesegment.Length; ++i)
                    {
                        bool _b = (btmp & bget) > 0;

                        if (i + 1 < valuesegment.Length)
                        {
                            if ((bget = (byte)(bget << 1)) == 0)
                            {
                                btmp = data[nstart++];
                                bget = 1;
                            }
                        }
                        // Each bit is stored at offset i from the base value.
                        vs.Write<bool>(bas, _b, i);
                    }
                }
                else if ((bas.Bas.E == Enum_IValBaseType.D && bas.Idx >= 200) ||
                         bas.Bas.DefaultDataType.E == Enum_IValDataType.FLOAT)
                {
                    for (int i = 0; i < valuesegment.Length; ++i)
                    {
                        // Reverses the write order: bytes 56 78 12 34 give 0x78 + 0x5600 +
                        // 0x340000 + 0x12000000 = 0x12345678.
                        uint btmp = data[nstart + 1] + ((uint)data[nstart] << 8) +
                                                          ((uint)data[nstart + 3] << 16) + ((uint)data[nstart + 2] << 24);
                        nstart += 4;
                        vs.Write<uint>(bas, btmp, i);
                    }
                }
                else
                {
                    for (int i = 0; i < valuesegment.Length; ++i)
                    {
                        ushort _b = (ushort)(data[nstart + 1] + (data[nstart + 0] << 8));
                        nstart += 2;
                        vs.Write<ushort>(bas, _b, i);
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Segment that also names a VZ value, sent as its handle code plus the low byte of its index.
    /// Only the request side changes; SizeOfRead and Read are inherited.
    /// </summary>
    public class MonitorSegmentVZ : MonitorSegment
    {
        private IValInfo      vz;

        public MonitorSegmentVZ(IValInfo _bas, IValInfo _vz) : base(new MonitorValueSegment(_bas))
        {
            vz      = _vz;
        }

        public IValInfo VZ { get { return vz; } set { vz = value; } }

        /// <summary>
        /// ReadPackageVZ derives from ReadPackage, so the base size is the 4-byte header, and 6 is
        /// that plus the 2 VZ bytes. A WritePackageVZ adds the same 2 bytes to the header and
        /// values.
        /// </summary>
        public override int SizeOfWrite { get {
                if (Parent is ReadPackageVZ)
                    return 6;
                if (Parent is WritePackageVZ)
                    return base.SizeOfWrite + 2;
                return base.SizeOfWrite;
            } }

        /// <summary>
        /// For a ReadPackageVZ parent the VZ pair goes after the header. For a WritePackageVZ
        /// parent it goes before the header, and the base segment is shifted by 2 bytes. Under any
        /// other parent nothing is written and null is returned.
        /// </summary>
        public override ICommError Write(byte[] data, int start, int count)
        {
            ICommError err = null;
            if (Parent is ReadPackageVZ)
            {
                if ((err = base.Write(data, start, count - 2)) != null)
                    return err;

                data[start + count - 2] = vz.GetHandleCode();
                data[start + count - 1] = (byte)vz.Idx;
            }
            if (Parent is WritePackageVZ)
            {
                if ((err = base.Write(data, start + 2, count - 2)) != null)
                    return err;

                data[start]     = vz.GetHandleCode();
                data[start + 1] = (byte)vz.Idx;
            }

            return null;
        }
    }

    /// <summary>
    /// These two types add no members; they only select the VZ layout through the type checks in
    /// MonitorSegmentVZ.
    /// </summary>
    public class ReadPackageVZ : ReadPackage
    {
        
    }
    public class WritePackageVZ : WritePackage
    {

    }

    /// <summary>
    /// Adds a LadExRead reference and a ByteStart value to a plain segment; sizing and byte layout
    /// are inherited unchanged.
    /// </summary>
    public class MonitorSegment_ForILadExRead : MonitorSegment
    {
        private ILadExRead    ladexread;

        private int    bytestart;

        public MonitorSegment_ForILadExRead(IMonitorValueSegment _valuesegment) : base(_valuesegment) { }

        public ILadExRead LadExRead { get { return ladexread; } set { ladexread = value; } }

        public int ByteStart { get { return bytestart; } set { bytestart = value; } }
    }
}
