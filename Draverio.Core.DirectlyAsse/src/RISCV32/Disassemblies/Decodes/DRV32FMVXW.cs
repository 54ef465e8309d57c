/*
 * Decodes the 4-byte move in the other direction, with an integer destination and a float source,
 * also reported as MOV. Only MOV makes the decoder valid. DecodeBranchs checks opcode, funct7 and
 * funct3 in bits 0..6, 25..31 and 12..14, and Support accepts every word.
 */
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32FMVXW : RV32DecodeBase
    {
        private bool valid;
        private int funct7;
        private int funct3;
        private int opcode;
        public DRV32FMVXW(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 83;
            switch (EInst)
            {
                case Enum_DARV32Inst.MOV:
                    valid = true;
                    funct3 = 0;
                    // DRV32FR sets the same funct7 of 112 for FCLASS, so only funct3, 0 here
                    // versus 1 there, separates the two decoders.
                    funct7 = 112;
                    break;
            }
        }
        public override int BytesCount => 4;
        public override bool Valid()
        {
            return valid;
        }
        public override bool Support(uint data)
        {
            return true;
        }
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                var b = new RV32DecodeBranch();
                b.Bit0 = 0;
                b.Bit1 = 6;
                b.Binary = (uint)opcode;
                yield return b;
                b.Bit0 = 25;
                b.Bit1 = 31;
                b.Binary = (uint)funct7;
                yield return b;
                b.Bit0 = 12;
                b.Bit1 = 14;
                b.Binary = (uint)funct3;
                yield return b;
            }
        }
        public override DARV32Inst Decode(uint data)
        {
            // The destination comes from bits 7..11 as an integer register. The source comes from
            // bits 15..19 plus 32, so field 4 becomes RegOfId(36).
            var ret = new DARV32Inst(EInst)
            {
                Operands = { RegOfId((int)Belt(data, 7, 11)),RegOfId((int)(Belt(data, 15, 19) + 32)) }
            };
            return ret;
        }
    }
}
