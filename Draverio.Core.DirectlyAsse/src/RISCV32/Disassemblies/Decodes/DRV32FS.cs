/*
 * Decodes the 4-byte float stores FSW and FSD, which share opcode and differ in funct3. Only those
 * two kinds make the decoder valid. DecodeBranchs matches bits 0..6 and 12..14, and Support
 * accepts every word. Decode prints the float source register and a base-plus-offset address.
 */
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32FS : RV32DecodeBase
    {
        private bool valid;
        private int funct3;
        private int opcode;
        public DRV32FS(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 39;
            switch (EInst)
            {
                case Enum_DARV32Inst.FSW:
                    valid = true;
                    funct3 = 2;
                    break;
                case Enum_DARV32Inst.FSD:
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
            // The 12-bit offset is split across the word. Bits 7..11 give offset bits 0..4 and
            // bits 25..31 give bits 5..11, and then Signed applies over bits 0..11. Fields 8 and 1
            // give 8 + 32 = 40.
            uint offset = 0;
            {
                offset = RV32EncodeBase.FillImme(offset, data, 7, 11, 0, 4);
                offset = RV32EncodeBase.FillImme(offset, data, 25, 31, 5, 11);
                offset = Signed(offset, 0, 11);
            }
            // The stored register comes from bits 20..24 plus 32. The base comes from bits 15..19
            // and is passed through RegOfId as an integer register.
            var ret = new DARV32Inst(EInst)
            {
                Operands = { RegOfId((int)(Belt(data, 20, 24) + 32)),$"[{RegOfId((int)Belt(data,15,19))}, #{(int)offset}]" }
            };
            return ret;
        }
    }
}
