/*
 * Builds the frame for the retentive-range command from an IHoldParams object. The caller assigns
 * Para first, and then the frame writer calls _Write to fill the payload. Only the write side is
 * defined here; no reply fields are parsed.
 */
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Params;

namespace Draverio.Comm.Commands.Downloads
{
    /// <summary>
    /// Sets the retentive ranges as thirteen 16-bit words, each start paired with its count, ending
    /// with the no-clear flag. That is 26 payload bytes in a 34-byte frame.
    /// </summary>
    public class HoldingSectionPackage : F0F1F2Package
    {
        /// <summary>
        /// Para must be set before writing, because _Write reads every member of it with no null
        /// check.
        /// </summary>
        private IHoldParams para;

        public override byte HandleCode
        {
            get { return 0x8; }
        }

        public override int SizeOfWrite
        {
            get { return 34; }
        }

        #region 属性

        public IHoldParams Para
        {
            get { return para; }
            set { para = value; }
        }

        #endregion

        protected override void _Write(byte[] data, int start, int count)
        {
            // The base write runs first, so the words below overwrite anything it placed at the
            // start of the payload.
            base._Write(data, start, count);
            // Each value is truncated to 16 bits.
            CommByteWriter.WriteShort(data, start, (short)para.M0);
            // The offsets step by 2, so word k sits at start + 2k; the flag is the thirteenth
            // word, at start + 24, filling the last two of the 26 payload bytes.
            CommByteWriter.WriteShort(data, start + 2, (short)para.NM);
            CommByteWriter.WriteShort(data, start + 4, (short)para.D0);
            CommByteWriter.WriteShort(data, start + 6, (short)para.ND);
            CommByteWriter.WriteShort(data, start + 8, (short)para.S0);
            CommByteWriter.WriteShort(data, start + 10, (short)para.NS);
            CommByteWriter.WriteShort(data, start + 12, (short)para.CV0);
            CommByteWriter.WriteShort(data, start + 14, (short)para.NCV0);
            CommByteWriter.WriteShort(data, start + 16, (short)para.CV200);
            CommByteWriter.WriteShort(data, start + 18, (short)para.NCV200);
            CommByteWriter.WriteShort(data, start + 20, (short)para.CV235);
            CommByteWriter.WriteShort(data, start + 22, (short)para.NCV235);
            // The flag is reduced to exactly 1 or 0 rather than passing any other value.
            CommByteWriter.WriteShort(data, start + 24, para.NotClear ? (short)1 : (short)0);
        }
    }
}
