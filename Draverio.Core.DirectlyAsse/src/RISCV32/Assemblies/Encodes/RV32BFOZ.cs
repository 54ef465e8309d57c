/*
 * Encodes BFOZ and BFOS as 32-bit words with opcode 0x5b and funct3 2 or 3. The operands are a
 * destination register, a source register and two unsigned immediates. Support checks their types
 * and keeps both immediates within 0 to 63. Write packs rd into bits 7-11, rs1 into 15-19, the
 * first immediate into 20-25 and the second into 26-31, stores the word in inst.Data and writes it
 * low byte first.
 */
using System;
using System.IO;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// BFO*系列指令《B扩展：opcode = 10 110 11》
    /// </summary>
    public class RV32BFOZ : RV32EncodeBase
    {
        bool valid = false;
        int opcode = 0;
        int funct3 = 0;

        public RV32BFOZ(Enum_DARV32Inst _einst) : base(_einst)
        {
            // Any other opcode leaves valid false and opcode 0, so Support rejects every
            // instruction.
            switch (EInst)
            {
                case Enum_DARV32Inst.BFOZ: valid = true; opcode = 0x5b; funct3 = 2; break;
                case Enum_DARV32Inst.BFOS: valid = true; opcode = 0x5b; funct3 = 3; break;
            }
        }

        /// <summary>
        /// 判定指令所占字节数
        /// </summary>
        public override int BytesCount
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// 判定本编码是否有效？
        /// </summary>
        /// <returns></returns>
        public override bool Valid()
        {
            return valid;
        }

        /// <summary>
        /// 判定是否符合
        /// </summary>
        /// <param name="inst"></param>
        /// <returns></returns>
        public override bool Support(DARV32Inst inst)
        {
            if (!valid)
                return false;
            if (inst?.E != EInst)
                return false;
            if (inst.Details.Count != 4)
                return false;
            for (int i = 0; i < 4; i++)
            {
                // The first two details must be X registers and the last two immediates.
                if (i < 2)
                {
                    if (!(inst.Details[i] is DARV32Reg))
                        return false;
                    if (((DARV32Reg)inst.Details[i]).E != Enum_RV32Register.X)
                        return false;
                }
                else
                {
                    if (!(inst.Details[i] is DARV32Imm))
                        return false;
                    var imme = (DARV32Imm)inst.Details[i];
                    // Each immediate field below is six bits wide, so values outside 0 to 63 are
                    // refused.
                    if (imme.Value < 0)
                        return false;
                    if (imme.Value > 0b111111)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 把指令对应的数据输出到输出流中，并存储为编译结果
        /// </summary>
        /// <param name="inst"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public override bool Write(DARV32Inst inst, Stream s)
        {
            UInt32 data = 0u;
            data = Fill(data, opcode, 0, 6);
            data = Fill(data, funct3, 12, 14);
            // Example: BFOZ x10, x11, 7, 3 puts 10 in bits 7-11, 11 in bits 15-19, 7 in bits 20-25
            // and 3 in bits 26-31.
            for (int i = 0; i < 4; i++)
            {
                if (i < 2)
                {
                    var rrd = (DARV32Reg)inst.Details[i];
                    switch (i)
                    {
                        case 0: data = Fill(data, rrd.Index, 7, 11); break;
                        case 1: data = Fill(data, rrd.Index, 15, 19); break;
                    }
                    continue;
                }
                else
                {
                    var rel = (DARV32Imm)inst.Details[i];
                    switch (i)
                    {
                        case 2: data = Fill(data, rel.Value, 20, 25); break;
                        case 3: data = Fill(data, rel.Value, 26, 31); break;
                    }
                    continue;
                }
            }
            inst.Data = data;
            // With a null stream only inst.Data is set.
            if (s != null)
                for (int i = 0; i < 4; i++)
                    s.WriteByte((byte)(data >> (i * 8)));
            return true;
        }
    }
}
