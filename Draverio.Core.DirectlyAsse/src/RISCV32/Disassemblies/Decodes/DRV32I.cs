/*
 * Decodes the 4-byte integer instructions that take a 12-bit immediate: register-immediate
 * arithmetic and shifts, integer loads, and JALR. The constructor gives each valid kind its opcode
 * and funct3, keeping the register-immediate opcode unless a load or JALR overrides it. Shifts
 * also get an imme_flag, which Support checks against bits 26..31. DecodeBranchs emits the opcode
 * and funct3 branches. Decode prints loads and JALR as a register plus a bracketed address, and
 * every other kind as two registers and an immediate.
 */
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32I : RV32DecodeBase
    {
        private bool valid;
        private int funct3;
        private int opcode;
        /// <summary>
        /// This is set only for the shifts. When it is non-null, Support compares bits 26..31 with
        /// it, and Decode reads an unsigned shift amount from bits 20..25 instead of a signed
        /// 12-bit immediate.
        /// </summary>
        private int? imme_flag;
        public DRV32I(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0b10011;
            switch (EInst)
            {
                case Enum_DARV32Inst.ADD:
                    valid = true;
                    funct3 = 0b000;
                    break;
                case Enum_DARV32Inst.XOR:
                    valid = true;
                    funct3 = 0b100;
                    break;
                case Enum_DARV32Inst.OR:
                    valid = true;
                    funct3 = 0b110;
                    break;
                case Enum_DARV32Inst.AND:
                    valid = true;
                    funct3 = 0b111;
                    break;
                case Enum_DARV32Inst.SLL:
                    valid = true;
                    funct3 = 0b001;
                    this.imme_flag = 0b000000;
                    break;
                // SRL and SRA share funct3 0b101, so they differ only in the imme_flag value that
                // Support requires in bits 26..31: 0 for SRL and 0b010000 for SRA.
                case Enum_DARV32Inst.SRL:
                    valid = true;
                    funct3 = 0b101;
                    this.imme_flag = 0b000000;
                    break;
                case Enum_DARV32Inst.SRA:
                    valid = true;
                    funct3 = 0b101;
                    this.imme_flag = 0b010000;
                    break;
                case Enum_DARV32Inst.SLT:
                    valid = true;
                    funct3 = 0b010;
                    break;
                case Enum_DARV32Inst.SLTU:
                    valid = true;
                    funct3 = 0b011;
                    break;
                case Enum_DARV32Inst.LB:
                    valid = true;
                    opcode = 0b0000011;
                    funct3 = 0b000;
                    break;
                case Enum_DARV32Inst.LH:
                    valid = true;
                    opcode = 0b0000011;
                    funct3 = 0b001;
                    break;
                case Enum_DARV32Inst.LW:
                    valid = true;
                    opcode = 0b0000011;
                    funct3 = 0b010;
                    break;
                case Enum_DARV32Inst.LBU:
                    valid = true;
                    opcode = 0b0000011;
                    funct3 = 0b100;
                    break;
                case Enum_DARV32Inst.LHU:
                    valid = true;
                    opcode = 0b0000011;
                    funct3 = 0b101;
                    break;
                case Enum_DARV32Inst.JALR:
                    valid = true;
                    opcode = 0b1100111;
                    funct3 = 0b000;
                    break;
                // These kinds fall through without setting valid, which leaves the decoder
                // invalid. Their opcode stays at the register-immediate value set above.
                case Enum_DARV32Inst.FADDD:
                case Enum_DARV32Inst.SUB:
                case Enum_DARV32Inst.FSUBD:
                case Enum_DARV32Inst.MUL:
                case Enum_DARV32Inst.FMULD:
                case Enum_DARV32Inst.DIV:
                case Enum_DARV32Inst.FDIVD:
                case Enum_DARV32Inst.DIVU:
                case Enum_DARV32Inst.REM:
                case Enum_DARV32Inst.LUI:
                case Enum_DARV32Inst.AUIPC:
                    break;
            }
        }
        public override int BytesCount => 4;
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                // Only opcode and funct3 become branches, so the shifts rely on Support to tell
                // SRL from SRA.
                var b = new RV32DecodeBranch();
                b.Bit0 = 0;
                b.Bit1 = 6;
                b.Binary = (uint)opcode;
                yield return b;
                b.Bit0 = 12;
                b.Bit1 = 14;
                b.Binary = (uint)funct3;
                yield return b;
            }
        }
        public override bool Valid()
        {
            return valid;
        }
        public override bool Support(uint data)
        {
            // Kinds without imme_flag accept every word. For SRA, a word whose bits 26..31 equal 0
            // fails here, because that pattern belongs to SRL.
            if (imme_flag.HasValue && Belt(data, 26, 31) != imme_flag.Value)
            {
                return false;
            }

            return true;
        }
        public override DARV32Inst Decode(uint data)
        {
            // The default branch covers every kind not listed, so ret is always assigned before
            // the method returns.
            DARV32Inst ret = null;
            switch (EInst)
            {
                // Loads and JALR print the destination from bits 7..11 and an address built from
                // base bits 15..19 and the signed 12-bit offset in bits 20..31. An offset field of
                // 16 with base 2 gives [RegOfId(2), #16].
                case Enum_DARV32Inst.LB:
                case Enum_DARV32Inst.LH:
                case Enum_DARV32Inst.LW:
                case Enum_DARV32Inst.LBU:
                case Enum_DARV32Inst.LHU:
                case Enum_DARV32Inst.JALR:

                    {
                        uint offset = 0;
                        offset = RV32EncodeBase.FillImme(offset, data, 20, 31, 0, 11);
                        offset = Signed(offset, 0, 11);
                        ret = new DARV32Inst(EInst);
                        ret.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                        ret.Operands.Add($"[{RegOfId((int)Belt(data, 15, 19))}, #{(int)offset}]");
                    }
                    break;
                default:
                    {
                        // Shifts take bits 20..25 as an amount from 0 to 63 with no sign. All
                        // other kinds take bits 20..31, made signed over bits 0..11.
                        uint imme = 0;
                        if (this.imme_flag.HasValue)
                        {
                            imme = RV32EncodeBase.FillImme(imme, data, 20, 25, 0, 5);
                        }
                        else
                        {
                            imme = RV32EncodeBase.FillImme(imme, data, 20, 31, 0, 11);
                            imme = Signed(imme, 0, 11);
                        }
                        ret = new DARV32Inst(EInst);
                        ret.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                        ret.Operands.Add(RegOfId((int)Belt(data, 15, 19)));
                        // The shift amount is printed as a uint, and the other immediates go
                        // through an int cast, so only the latter can show a minus sign.
                        if (this.imme_flag.HasValue)
                        {
                            ret.Operands.Add("#" + imme);
                        }
                        else
                        {
                            ret.Operands.Add("#" + (int)imme);
                        }
                        break;
                    }
            }
            return ret;
        }
    }
}
