/*
 * Decodes the immediate forms of CSRRW, CSRRS and CSRRC, which use opcode 0b1110011 with funct3 5,
 * 6 or 7. It differs from DRV32SYS only in funct3 and in printing bits 15–19 as a number rather
 * than a register name. The funct3 level of the tree tells the shared mnemonic values apart.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32SYSI : RV32DecodeBase
    {
        bool valid;
        int funct3;
        int opcode;

        public DRV32SYSI(Enum_DARV32Inst _einst) : base(_einst)
        {
            // Uses the same opcode as DRV32SYS; only the funct3 values below differ.
            opcode = 0b1110011;
            switch (EInst)
            {
                case Enum_DARV32Inst.CSRRW:
                    valid = true;
                    funct3 = 0b101;
                    break;
                case Enum_DARV32Inst.CSRRS:
                    valid = true;
                    funct3 = 0b110;
                    break;
                case Enum_DARV32Inst.CSRRC:
                    valid = true;
                    funct3 = 0b111;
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
            // The CSR number comes from bits 20–31 and is left unsigned, so it ranges from 0 to
            // 4095.
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 20, 31, 0, 11);
            DARV32Inst i_i;

            i_i = new DARV32Inst(EInst);
            i_i.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
            i_i.Operands.Add(string.Format("0x{0:X3}", (int)v_imm));
            // Bits 15–19 are printed as an unsigned immediate from 0 to 31, such as '#5', and are
            // not passed through RegOfId.
            i_i.Operands.Add("#" + Belt(data, 15, 19).ToString());
            return i_i;
        }
    }
}
