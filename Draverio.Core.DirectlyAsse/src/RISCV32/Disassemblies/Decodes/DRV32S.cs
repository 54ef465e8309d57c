/*
 * Decodes the store forms SB, SH and SW, routed by opcode 0b0100011 and then funct3. Decode prints
 * the source register followed by a '[base, #offset]' memory operand. The 12-bit offset is split
 * across two fields in the word and rejoined before sign extension.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32S : RV32DecodeBase
    {
        bool valid;
        int funct3;
        int opcode;

        /// <summary>
        /// Only the three store mnemonics set valid. Any other value leaves funct3 zero and valid
        /// false, so the registry drops it.
        /// </summary>
        public DRV32S(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0b0100011;
            switch (EInst)
            {
                case Enum_DARV32Inst.SB:
                    valid = true;
                    funct3 = 0b000;
                    break;
                case Enum_DARV32Inst.SH:
                    valid = true;
                    funct3 = 0b001;
                    break;
                case Enum_DARV32Inst.SW:
                    valid = true;
                    funct3 = 0b010;
                    break;
            }
        }

        public override int BytesCount { get { return 4; } }

        public override bool Valid() { return valid; }

        public override bool Support(uint data)
        {
            return true;
        }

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

        public override DARV32Inst Decode(uint data)
        {
            uint v_imm;

            v_imm = 0;
            // Bits 7–11 give offset bits 0–4, and bits 25–31 give offset bits 5–11.
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 7, 11, 0, 4);
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 25, 31, 5, 11);
            // The sign comes from bit 11, so the range is -2048 to 2047. Example: bits 25–31 all
            // set and bits 7–11 equal to 0x1C give 0xFFC, which becomes -4.
            v_imm = Signed(v_imm, 0, 11);
            DARV32Inst i_i;

            i_i = new DARV32Inst(EInst);
            // rs2 from bits 20–24 is the value stored and comes first. rs1 from bits 15–19 is the
            // base inside the brackets.
            i_i.Operands.Add(RegOfId((int)Belt(data, 20, 24)));
            i_i.Operands.Add(string.Format("[{0}, #{1}]", RegOfId((int)Belt(data, 15, 19)), (int)v_imm));
            return i_i;
        }
    }
}
