/*
 * Decodes gp-relative loads. LW, LH and LHU use opcode 0b0101011, and the even-offset LB and LBU
 * use opcode 0b0001011; the tree picks each out by opcode and then funct3. Decode rebuilds the
 * offset in one of two bit layouts and prints rd with '[gp, #offset]'. LBU uses funct3 0b010 like
 * LW, but its different opcode keeps the two on separate tree paths.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32LWGP : RV32DecodeBase
    {
        bool valid;
        int funct3;
        int opcode;

        public DRV32LWGP(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0b0101011;
            switch (EInst)
            {
                case Enum_DARV32Inst.LW:
                    valid = true;
                    funct3 = 0b010;
                    break;
                case Enum_DARV32Inst.LH:
                    valid = true;
                    funct3 = 0b001;
                    break;
                case Enum_DARV32Inst.LB:
                    valid = true;
                    // LB and LBU move to the opcode shared with DRV32LBGP_ODD. Their funct3 values
                    // 0b000 and 0b010 keep them apart from that class's 0b100 and 0b110.
                    opcode = 0b0001011;
                    funct3 = 0b000;
                    break;
                case Enum_DARV32Inst.LHU:
                    valid = true;
                    funct3 = 0b101;
                    break;
                case Enum_DARV32Inst.LBU:
                    valid = true;
                    opcode = 0b0001011;
                    funct3 = 0b010;
                    break;
            }
        }

        public override int BytesCount { get { return 4; } }

        /// <summary>
        /// Opcode is yielded before funct3, so every decoder here sits two levels deep in the tree.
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
            // LW offsets are word-aligned. Bits 31, 22–30, 21, 20, 17–19 and 15–16 fill offset
            // bits 18, 2–10, 17, 11, 12–14 and 15–16, leaving bits 0 and 1 zero. Example: only bit
            // 22 set gives '#4'.
            if (EInst == Enum_DARV32Inst.LW)
            {
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 31, 31, 18, 18);
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 22, 30, 2, 10);
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 21, 21, 17, 17);
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 20, 20, 11, 11);
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 17, 19, 12, 14);
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 15, 16, 15, 16);
                // The sign comes from bit 18, so the range is -262144 to 262140 in steps of four.
                v_imm = Signed(v_imm, 2, 18);
            }
            else
            {
                // Halfword and byte forms use the even layout. It matches DRV32LBGP_ODD but has no
                // increment, so bit 0 stays zero and the range is -131072 to 131070 in steps of
                // two.
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 31, 31, 17, 17);
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 21, 30, 1, 10);
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 20, 20, 11, 11);
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 17, 19, 12, 14);
                v_imm = RV32EncodeBase.FillImme(v_imm, data, 15, 16, 15, 16);
                v_imm = Signed(v_imm, 1, 17);
            }
            DARV32Inst i_i;

            i_i = new DARV32Inst(EInst);
            // rd comes from bits 7–11. The base register is always printed as gp, whatever the
            // rest of the word holds.
            i_i.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
            i_i.Operands.Add(string.Format("[gp, #{0}]", (int)v_imm));
            return i_i;
        }
    }
}
