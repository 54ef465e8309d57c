/*
 * Encodes the six standard conditional branches BEQ, BNE, BLT, BGE, BLTU and BGEU as 32-bit words
 * with opcode 0x63, and the constructor picks funct3 by opcode. Support accepts two X registers
 * followed by an immediate offset that CheckImme passes for bits 1 to 12. Write scatters that
 * offset across the B-type fields, stores the word in inst.Data and writes it low byte first.
 */
using System;
using System.IO;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// B*系列指令《B扩展：opcode = 11 000 11》
    /// </summary>
    public class RV32B : RV32EncodeBase
    {
        bool valid = false;
        int funct3 = 0;
        int opcode = 0;

        public RV32B(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0x63;
            // Opcodes not listed leave valid false, and Support then rejects every instruction.
            switch (EInst)
            {
                case Enum_DARV32Inst.BEQ: valid = true; funct3 = 0; break;
                case Enum_DARV32Inst.BNE: valid = true; funct3 = 1; break;
                case Enum_DARV32Inst.BLT: valid = true; funct3 = 4; break;
                case Enum_DARV32Inst.BGE: valid = true; funct3 = 5; break;
                case Enum_DARV32Inst.BLTU: valid = true; funct3 = 6; break;
                case Enum_DARV32Inst.BGEU: valid = true; funct3 = 7; break;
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
            if (inst.Details.Count != 3)
                return false;
            foreach (var item in inst.Details)
            {
                // Compares by reference against the last detail; that one is checked as the offset
                // and every other detail as an X register.
                if (item == inst.Details.LastOrDefault())
                {
                    if (!(item is DARV32Imm))
                        return false;
                    if (!CheckImme(((DARV32Imm)item).Value, 1, 12))
                        return false;
                }
                else
                {
                    if (!(item is DARV32Reg))
                        return false;
                    if (((DARV32Reg)item).E != Enum_RV32Register.X)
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
            // Detail order is rs1, rs2, offset: rs1 goes to bits 15-19 and rs2 to bits 20-24.
            for (int i = 0; i < 3; i++)
            {
                if (i == 2)
                {
                    var imme13 = (uint)((DARV32Imm)inst.Details[i]).Value;
                    // Bit 12 of the offset goes to 31, bits 5-10 to 25-30, bits 1-4 to 8-11 and
                    // bit 11 to 7, and bit 0 is dropped. For example, offset 8 has only bit 3 set,
                    // which lands in bit 10, while a negative offset sets bit 31 through bit 12.
                    data = FillImme(data, imme13, 12, 12, 31, 31);
                    data = FillImme(data, imme13, 5, 10, 25, 30);
                    data = FillImme(data, imme13, 1, 4, 8, 11);
                    data = FillImme(data, imme13, 11, 11, 7, 7);
                }
                else if (i == 1)
                {
                    var rrs2 = (DARV32Reg)inst.Details[i];
                    data = Fill(data, rrs2.Index, 20, 24);
                }
                else
                {
                    var rrs1 = (DARV32Reg)inst.Details[i];
                    data = Fill(data, rrs1.Index, 15, 19);
                }
            }
            inst.Data = data;
            // Writes four bytes, low byte first.
            if (s != null)
                for (int i = 0; i < 4; i++)
                    s.WriteByte((byte)(data >> (i * 8)));
            return true;
        }
    }
}
