/*
 * Decodes the 4-byte float loads FLW and FLD, which share opcode and differ only in funct3. Only
 * those two kinds make the decoder valid. DecodeBranchs matches bits 0..6 against opcode and bits
 * 12..14 against funct3, and Support accepts every word. Decode prints a float destination and a
 * base-plus-offset address.
 */
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32FI : RV32DecodeBase
    {
        private bool valid;
        private int funct3;
        private int opcode;
        public DRV32FI(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 7;
            switch (EInst)
            {
                case Enum_DARV32Inst.FLW:
                    valid = true;
                    funct3 = 2;
                    break;
                case Enum_DARV32Inst.FLD:
                    valid = true;
                    funct3 = 3;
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
                b.Bit0 = 12;
                b.Bit1 = 14;
                b.Binary = (uint)funct3;
                yield return b;
            }
        }
        public override DARV32Inst Decode(uint data)
        {
            // The 12-bit offset sits whole in bits 20..31 and is made signed over bits 0..11
            // before being printed as an int. The destination adds 32 to select a float register,
            // while the base is printed as x followed by the raw number in bits 15..19.
            uint offset = 0;
            {
                offset = RV32EncodeBase.FillImme(offset, data, 20, 31, 0, 11);
                offset = Signed(offset, 0, 11);
            }
            var ret = new DARV32Inst(EInst)
            {
                Operands = { RegOfId((int)(Belt(data, 7, 11) + 32)),$"[x{Belt(data,15,19)}, #{(int)offset}]" }
            };
            return ret;
        }
    }
}
