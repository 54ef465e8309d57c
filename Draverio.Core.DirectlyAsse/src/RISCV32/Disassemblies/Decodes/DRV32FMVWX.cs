/*
 * Decodes one 4-byte move whose destination is a float register and whose source is an integer
 * register, and reports it as MOV. Only MOV makes the decoder valid, with funct3 0 and funct7 120.
 * DecodeBranchs checks opcode in bits 0..6, funct7 in bits 25..31 and funct3 in bits 12..14, and
 * Support accepts every word.
 */
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32FMVWX : RV32DecodeBase
    {
        private bool valid;
        private int funct7;
        private int funct3;
        private int opcode;
        public DRV32FMVWX(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 83;
            switch (EInst)
            {
                case Enum_DARV32Inst.MOV:
                    valid = true;
                    funct3 = 0;
                    funct7 = 120;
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
            // Bits 7..11 plus 32 name the float destination, and bits 15..19 name the integer
            // source as they are. A word with fields 3 and 10 yields RegOfId(35), then
            // RegOfId(10).
            var ret = new DARV32Inst(EInst)
            {
                Operands = { RegOfId((int)(Belt(data, 7, 11) + 32)),RegOfId((int)Belt(data, 15, 19)) }
            };
            return ret;
        }
    }
}
