/*
 * Packs two 5-bit fields and a 22-bit value into one UInt32, with Bit0 in bits 27–31, Bit1 in bits
 * 22–26 and Binary in bits 0–21; FromUInt reverses ToUInt.
 */
using System;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public struct RV32DecodeBranch
    {
        public int Bit0;
        public int Bit1;
        public UInt32 Binary;
        public UInt32 ToUInt()
        {
            UInt32 ret = 0;
            // Extra high bits in each field are masked off. Bit0=1, Bit1=2, Binary=3 gives
            // 0x08800003.
            ret |= (UInt32)(((0
                | (Bit0 & 0x1f)) << 5)
                | (Bit1 & 0x1f)) << 22;
            ret |= (this.Binary & 0x3fffff);
            return ret;
        }

        public static RV32DecodeBranch FromUInt(UInt32 u32)
        {
            RV32DecodeBranch ret = new RV32DecodeBranch();
            ret.Binary = u32 & 0x003fffff;
            u32 >>= 22;
            ret.Bit1 = (Int32)u32 & 0x1f;
            u32 >>= 5;
            ret.Bit0 = (Int32)u32 & 0x1f;
            return ret;
        }
    }
}
