/*
 * Decodes the 32-bit JAL jump form. The decode tree routes words by the 7-bit opcode in bits 0–6.
 * Decode then rebuilds the scattered jump offset and emits the destination register and a signed
 * '#offset' operand. RV32DecodeDMT builds one instance per instruction value and keeps only
 * instances whose Valid() is true.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32J : RV32DecodeBase
    {
        bool valid;
        int opcode;

        /// <summary>
        /// Only JAL sets valid and the opcode. Any other value leaves valid false, so the registry
        /// discards that instance.
        /// </summary>
        public DRV32J(Enum_DARV32Inst _einst) : base(_einst)
        {
            if (EInst == Enum_DARV32Inst.JAL)
            {
                valid = true;
                opcode = 0b1101111;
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
            }
        }

        public override bool Valid() { return valid; }

        /// <summary>
        /// For J, a word whose bits 7–11 are nonzero is rejected. Every other case accepts the
        /// word.
        /// </summary>
        public override bool Support(uint data)
        {
            if (EInst == Enum_DARV32Inst.J &&
                0 != Belt(data, 7, 11))
            {
                return false;
            }

            return true;
        }

        public override DARV32Inst Decode(uint data)
        {
            uint v_imm;

            v_imm = 0;
            // Bits 31, 21–30, 20 and 12–19 land in offset bits 20, 1–10, 11 and 12–19. Bit 0 stays
            // zero, so the offset is always even. Example: 0x0080006F has 4 in bits 21–30, which
            // gives 8 and '#8'.
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 31, 31, 20, 20);
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 21, 30, 1, 10);
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 20, 20, 11, 11);
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 12, 19, 12, 19);
            // Bit 20 is the sign bit, so the offset ranges from -1048576 to 1048574.
            v_imm = Signed(v_imm, 1, 20);
            DARV32Inst i_i;

            i_i = new DARV32Inst(EInst);
            if (EInst == Enum_DARV32Inst.JAL)
            {
                i_i.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
            }
            i_i.Operands.Add("#" + ((int)v_imm).ToString());
            return i_i;
        }
    }
}
