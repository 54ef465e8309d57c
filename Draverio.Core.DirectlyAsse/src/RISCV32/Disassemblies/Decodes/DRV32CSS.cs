/*
 * Decodes the 2-byte compressed stack-relative SW into a register operand and an sp-based address.
 * The constructor sets op and funct3 and marks the decoder valid only for SW. DecodeBranchs
 * exposes these fields as bits 0..1 and 13..15, and Support accepts every word. Decode builds the
 * operands and returns null for any other kind.
 */
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32CSS : RV32DecodeBase
    {
        private bool valid;
        private int op;
        private int funct3;
        public DRV32CSS(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (EInst)
            {
                case Enum_DARV32Inst.SW:
                    valid = true;
                    op = 2;
                    funct3 = 6;
                    break;
            }
        }
        public override int BytesCount => 2;
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                var b = new RV32DecodeBranch();
                b.Bit0 = 0;
                b.Bit1 = 1;
                b.Binary = (uint)op;
                yield return b;
                b.Bit0 = 13;
                b.Bit1 = 15;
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
            return true;
        }
        public override DARV32Inst Decode(uint data)
        {
            DARV32Inst ret = null;
            if (EInst == Enum_DARV32Inst.SW)
            {
                // Bits 9..12 go to offset bits 2..5 and bits 7..8 go to 6..7, so the offset is a
                // multiple of 4 up to 252. Fields 3 and 1 give 12 + 64 = 76, printed as [sp, #76].
                uint imme = 0;
                imme = RV32EncodeBase.FillImme(imme, data, 9, 12, 2, 5);
                imme = RV32EncodeBase.FillImme(imme, data, 7, 8, 6, 7);
                ret = new DARV32Inst(EInst);
                ret.Operands.Add(RegOfId((int)Belt(data, 2, 6)));
                ret.Operands.Add($"[sp, #{imme}]");
            }
            return ret;
        }
    }
}
