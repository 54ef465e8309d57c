/*
 * Encodes five compressed 16-bit forms with op 1. BEQ and BNE compare a register x8-x15 with x0
 * (funct3 6 and 7). SRL, SRA and AND take an immediate (funct3 4) and are told apart by a two-bit
 * selector in bits 10-11. Support has one set of checks for the branches and another for the
 * immediate forms, where a three-operand instruction must name the same register twice because
 * only one register field exists. Write builds the 16-bit pattern, stores it in inst.Data and
 * emits two bytes.
 */
using System;
using System.IO;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// CB*系列指令《op = 01》
    /// </summary>
    public class RV32CB : RV32EncodeBase
    {
        bool valid = false;
        int op = 0;
        int funct3 = 0;
        /// <summary>
        /// Selector written to bits 10-11: 0 for SRL, 1 for SRA and 2 for AND; it stays null for
        /// the branches.
        /// </summary>
        int? imme_flag;

        public RV32CB(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (EInst)
            {
                case Enum_DARV32Inst.BEQ: valid = true; funct3 = 6; op = 1; break;
                case Enum_DARV32Inst.BNE: valid = true; funct3 = 7; op = 1; break;
                case Enum_DARV32Inst.SRL: valid = true; funct3 = 4; op = 1; imme_flag = 0; break;
                case Enum_DARV32Inst.SRA: valid = true; funct3 = 4; op = 1; imme_flag = 1; break;
                case Enum_DARV32Inst.AND: valid = true; funct3 = 4; op = 1; imme_flag = 2; break;
            }
        }

        /// <summary>
        /// 判定指令所占字节数
        /// </summary>
        public override int BytesCount
        {
            get
            {
                return 2;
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
            switch (EInst) // 特殊情况需要特殊分析
            {
                case Enum_DARV32Inst.BEQ:
                case Enum_DARV32Inst.BNE:
                    {
                        if (inst.Details.Count != 3)
                            return false;
                        if (!(inst.Details[0] is DARV32Reg))
                            return false;
                        if (!(inst.Details[1] is DARV32Reg))
                            return false;
                        if (!(inst.Details[2] is DARV32Imm))
                            return false;
                        var rrrsp = (DARV32Reg)inst.Details[0];
                        var rrspr = (DARV32Reg)inst.Details[1];
                        var imme = (DARV32Imm)inst.Details[2];
                        if (rrrsp.E != Enum_RV32Register.X)
                            return false;
                        if (rrspr.E != Enum_RV32Register.X)
                            return false;
                        // Only x8 to x15 fit the three-bit register field, which holds the index
                        // minus 8.
                        if (rrrsp.Index < 8) return false;
                        if (rrrsp.Index >= 16) return false;
                        // The second register must be x0, so only comparisons with zero compress.
                        if (rrspr.Index != 0) return false;
                        // Offset bounds as CheckImme applies them for bits 1 to 8, much narrower
                        // than for the 32-bit branch.
                        if (!CheckImme(imme.Value, 1, 8))
                            return false;
                        return true;
                    }
                default:
                    {
                        // Accepts rd, imm or rd, rs, imm; the last detail is the immediate and the
                        // rest are X registers.
                        if (inst.Details.Count < 2)
                            return false;
                        if (inst.Details.Count > 3)
                            return false;
                        for (int i = 0; i < inst.Details.Count; i++)
                        {
                            var item = inst.Details[i];
                            if (i == inst.Details.Count - 1)
                            {
                                if (!(item is DARV32Imm))
                                    return false;
                                var imme = (DARV32Imm)item;
                                // AND goes through CheckImme and the shifts through CheckUImme on
                                // the value cast to uint, both with bounds 0 and 5.
                                if (EInst == Enum_DARV32Inst.AND)
                                {
                                    if (imme_flag != default(int?))
                                    {
                                        if (!CheckImme(imme.Value, 0, 5))
                                            return false;
                                    }
                                    else
                                    {
                                        if (!CheckImme(imme.Value, 0, 7))
                                            return false;
                                    }
                                }
                                else
                                {
                                    if (imme_flag != default(int?))
                                    {
                                        if (!CheckUImme((uint)imme.Value, 0, 5))
                                            return false;
                                    }
                                    else
                                    {
                                        if (!CheckUImme((uint)imme.Value, 0, 7))
                                            return false;
                                    }
                                }
                            }
                            else
                            {
                                if (!(item is DARV32Reg))
                                    return false;
                                var reg = (DARV32Reg)item;
                                if (reg.E != Enum_RV32Register.X)
                                    return false;
                                // In the three-operand form the second register must equal the
                                // first. For example, SRA x10, x10, 3 passes but SRA x10, x11, 3
                                // is rejected.
                                if (i == 1 && inst.Details.Count == 3)
                                {
                                    if (!reg.Equals(inst.Details[0]))
                                        return false;
                                }
                            }
                        }
                        return true;
                    }
            }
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
            data = Fill(data, op, 0, 1);
            data = Fill(data, funct3, 13, 15);
            switch (EInst)
            {
                case Enum_DARV32Inst.BEQ:
                case Enum_DARV32Inst.BNE:
                    {
                        var rrrsp = (DARV32Reg)inst.Details[0];
                        var imme = (DARV32Imm)inst.Details[2];
                        var imme8 = (uint)imme.Value;
                        // The register is stored as index minus 8, so x9 is written as 1 in bits
                        // 7-9.
                        data = Fill(data, rrrsp.Index - 8, 7, 9);
                        // Bit 8 of the offset goes to 12, bits 3-4 to 10-11, bits 6-7 to 5-6, bits
                        // 1-2 to 3-4 and bit 5 to 2; bit 0 is dropped.
                        data = FillImme(data, imme8, 8, 8, 12, 12);
                        data = FillImme(data, imme8, 3, 4, 10, 11);
                        data = FillImme(data, imme8, 6, 7, 5, 6);
                        data = FillImme(data, imme8, 1, 2, 3, 4);
                        data = FillImme(data, imme8, 5, 5, 2, 2);
                        break;
                    }
                default:
                    {
                        // Taking the first and last details covers both the two-operand and the
                        // three-operand forms.
                        var rrrd = (DARV32Reg)inst.Details.FirstOrDefault();
                        var imme = (uint)((DARV32Imm)inst.Details.LastOrDefault()).Value;
                        data = Fill(data, rrrd.Index - 8, 7, 9);
                        if (imme_flag != default(int?))
                        {
                            data = Fill(data, imme_flag.Value, 10, 11);
                            // Immediate bit 5 goes to bit 12 and bits 0-4 to bits 2-6. For
                            // example, SRA x10, x10, 3 gives op 1, funct3 4 (0x8000), register 2
                            // (0x100), selector 1 (0x400) and 3 in bits 2-6 (0xC), for a total of
                            // 0x850D.
                            data = FillImme(data, imme, 5, 5, 12, 12);
                            data = FillImme(data, imme, 0, 4, 2, 6);
                        }
                        break;
                    }
            }
            inst.Data = data;
            // Only two bytes are written, low byte first, because the encoding is 16 bits wide.
            if (s != null)
                for (int i = 0; i < 2; i++)
                    s.WriteByte((byte)(data >> (i * 8)));
            return true;
        }
    }
}
