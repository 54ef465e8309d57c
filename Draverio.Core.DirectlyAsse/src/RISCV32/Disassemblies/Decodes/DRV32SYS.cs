/*
 * Decodes the register forms of CSRRW, CSRRS and CSRRC, which use opcode 0b1110011 with funct3 1,
 * 2 or 3. Decode emits rd, the 12-bit CSR number in hex, and rs1 as a register name. DRV32SYSI
 * covers the same mnemonics with funct3 5, 6 and 7, so the funct3 level of the tree keeps the two
 * classes apart.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32SYS : RV32DecodeBase
    {
        bool valid;
        int funct3;
        int opcode;

        public DRV32SYS(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0b1110011;
            switch (EInst)
            {
                case Enum_DARV32Inst.CSRRW:
                    valid = true;
                    funct3 = 0b001;
                    break;
                case Enum_DARV32Inst.CSRRS:
                    valid = true;
                    funct3 = 0b010;
                    break;
                case Enum_DARV32Inst.CSRRC:
                    valid = true;
                    funct3 = 0b011;
                    break;
            }
        }

        public override int BytesCount { get { return 4; } }

        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                RV32DecodeBranch i_decbranch;

                i_decbranch = new RV32DecodeBranch();
                i_decbranch.Bit0 = 0;
                i_decbranch.Bit1 = 6;
                i_decbranch.Binary = (uint)opcode;
                yield return i_decbranch;

                i_decbranch = new RV32DecodeBranch();
                i_decbranch.Bit0 = 12;
                i_decbranch.Bit1 = 14;
                i_decbranch.Binary = (uint)funct3;
                yield return i_decbranch;
            }
        }

        public override bool Valid() { return valid; }

        public override bool Support(uint data)
        {
            return true;
        }

        public override DARV32Inst Decode(uint data)
        {
            uint v_imm;

            v_imm = 0;
            // Bits 20–31 are copied unsigned into bits 0–11. There is no sign extension, so the
            // CSR number stays between 0 and 4095.
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 20, 31, 0, 11);
            DARV32Inst i_i;

            i_i = new DARV32Inst(EInst);
            i_i.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
            // X3 pads to three hex digits, and 12 bits never need more, so 0x300 prints as '0x300'
            // and 5 prints as '0x005'.
            i_i.Operands.Add(string.Format("0x{0:X3}", (int)v_imm));
            // The third operand is the register named by bits 15–19.
            i_i.Operands.Add(RegOfId((int)Belt(data, 15, 19)));
            return i_i;
        }
    }
}
