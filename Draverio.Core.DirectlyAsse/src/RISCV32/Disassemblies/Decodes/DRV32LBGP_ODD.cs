/*
 * Decodes gp-relative byte loads whose offset is odd. The tree matches words with opcode 0b0001011
 * and funct3 0b100 (LB) or 0b110 (LBU). Decode rebuilds an 18-bit offset, adds one, and prints rd
 * plus '[gp, #offset]'. DRV32LWGP registers LB and LBU under the same opcode with funct3 0b000 and
 * 0b010, so instances of the two classes end up in separate leaves.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32LBGP_ODD : RV32DecodeBase
    {
        bool valid;
        int funct3;
        int opcode;

        /// <summary>
        /// Only LB and LBU set valid. Every other value keeps the opcode but leaves funct3 zero and
        /// valid false, so the registry drops it.
        /// </summary>
        public DRV32LBGP_ODD(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0b0001011;
            switch (EInst)
            {
                case Enum_DARV32Inst.LB:
                    valid = true;
                    funct3 = 0b100;
                    break;
                case Enum_DARV32Inst.LBU:
                    valid = true;
                    funct3 = 0b110;
                    break;
            }
        }

        public override int BytesCount { get { return 4; } }

        /// <summary>
        /// Yields two levels, opcode first and then funct3. InsertDecoding nests the tree nodes in
        /// this order.
        /// </summary>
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
            // Bits 31, 21–30, 20, 17–19 and 15–16 fill offset bits 17, 1–10, 11, 12–14 and 15–16.
            // Bit 0 is left zero.
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 31, 31, 17, 17);
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 21, 30, 1, 10);
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 20, 20, 11, 11);
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 17, 19, 12, 14);
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 15, 16, 15, 16);
            // The sign comes from bit 17, so the range is -131072 to 131070 before the increment.
            v_imm = Signed(v_imm, 1, 17);
            // Bit 0 was zero, so adding one makes every offset odd. All offset bits clear gives
            // '#1', and bit 31 alone gives -131071.
            v_imm++;
            DARV32Inst i_i;

            i_i = new DARV32Inst(EInst);
            i_i.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
            i_i.Operands.Add(string.Format("[gp, #{0}]", (int)v_imm));
            return i_i;
        }
    }
}
