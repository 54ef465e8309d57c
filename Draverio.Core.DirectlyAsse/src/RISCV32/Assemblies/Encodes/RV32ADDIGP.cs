/*
 * Encodes a 32-bit ADD whose source register is x3 and whose last operand is an immediate, using
 * the custom opcode 0x0b with funct3 1. Support checks the operand shape and the immediate's
 * range. Write packs the destination register and the scattered immediate into one word, stores it
 * in inst.Data and writes it low byte first when a stream is given. Write casts the details
 * without checking them, so it relies on Support having accepted the instruction.
 */
using System;
using System.IO;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// ADDIGP指令——【操作码：opcode = 0001011】
    /// </summary>
    public class RV32ADDIGP : RV32EncodeBase
    {
        bool valid = false;
        int funct3 = 0;
        int opcode = 0;
        public RV32ADDIGP(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0x0b;
            // Only ADD maps to this encoding; any other opcode leaves valid false, so Support
            // rejects every instruction.
            if (EInst == Enum_DARV32Inst.ADD)
            {
                valid = true;
                funct3 = 1;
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
        /// 判定是否支持！
        /// </summary>
        /// <param name="inst"></param>
        /// <returns></returns>
        public override bool Support(DARV32Inst inst)
        {
            if (!valid)
                return false;
            // A null instruction yields null here, which never equals EInst, so it is rejected
            // before Details is touched.
            if (inst?.E != EInst)
                return false;
            if (inst.Details.Count != 3)
                return false;
            if (!(inst.Details[0] is DARV32Reg))
                return false;
            if (!(inst.Details[1] is DARV32Reg))
                return false;
            if (!(inst.Details[2] is DARV32Imm))
                return false;
            var rd = (DARV32Reg)inst.Details[0];
            var rs1 = (DARV32Reg)inst.Details[1];
            var imme = (DARV32Imm)inst.Details[2];
            if (rd.E != Enum_RV32Register.X)
                return false;
            if (rs1.E != Enum_RV32Register.X)
                return false;
            // The source is fixed to x3, so rs1 has no field in the encoded word.
            if (rs1.Index != 3)
                return false;
            // Immediate bounds as CheckImme applies them for bits 1 to 17.
            if (!CheckImme(imme.Value, 1, 17))
                return false;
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
            var rrd = (DARV32Reg)inst.Details[0];
            var imme = (DARV32Imm)inst.Details[2];
            UInt32 data = 0u;
            data = Fill(data, opcode, 0, 6);
            data = Fill(data, funct3, 12, 14);
            var imme17 = (uint)imme.Value;
            // Bit 0 of the immediate has no field. Bit 17 goes to 31, bits 1-10 to 21-30, bit 11
            // to 20, bits 12-14 to 17-19 and bits 15-16 to 15-16; for example, an immediate of
            // 0x800 sets only bit 20.
            data = FillImme(data, imme17, 17, 17, 31, 31);
            data = FillImme(data, imme17, 1, 10, 21, 30);
            data = FillImme(data, imme17, 11, 11, 20, 20);
            data = FillImme(data, imme17, 12, 14, 17, 19);
            data = FillImme(data, imme17, 15, 16, 15, 16);
            data = Fill(data, rrd.Index, 7, 11);
            inst.Data = data;
            // With a null stream only inst.Data is set.
            if (s != null)
                for (int i = 0; i < 4; i++)
                    s.WriteByte((byte)(data >> (i * 8)));
            return true;
        }
    }
}
