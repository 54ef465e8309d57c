/*
 * Decodes LUI and AUIPC, routed on the opcode alone. Decode prints rd with the 20-bit upper
 * immediate as a decimal '#value'.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32U : RV32DecodeBase
    {
        bool valid;
        int opcode;

        public DRV32U(Enum_DARV32Inst _einst) : base(_einst)
        {
            // Each mnemonic gets its own opcode. Any other value leaves valid false and the opcode
            // zero, and the registry skips it.
            switch (EInst)
            {
                case Enum_DARV32Inst.LUI:
                    valid = true;
                    opcode = 0b0110111;
                    break;
                case Enum_DARV32Inst.AUIPC:
                    valid = true;
                    opcode = 0b0010111;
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
            // Bits 12–31 move down to bits 0–19 with no sign extension and no shift back by 12.
            // The printed number is therefore the raw field, from 0 to 1048575. Example:
            // 0x12345537 gives rd 10 and '#74565'.
            v_imm = RV32EncodeBase.FillImme(v_imm, data, 12, 31, 0, 19);
            DARV32Inst i_i;

            i_i = new DARV32Inst(EInst);
            i_i.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
            i_i.Operands.Add("#" + ((int)v_imm).ToString());
            return i_i;
        }
    }
}
