/*
 * Decodes the six 32-bit conditional branches under opcode 0x63, the standard RISC-V branch
 * opcode; funct3 in bits 12-14 tells them apart. The constructor maps EInst to funct3, and
 * DecodeBranchs hands those two fixed fields to the caller as bit ranges to match. Support accepts
 * every word that matches them, and Decode prints rs1, rs2 and the byte offset.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    using System.Collections.Generic;
    using Assemblies;
    using Assemblies.Encodes;
    public class DRV32B : RV32DecodeBase
    {
        private bool valid = false;
        private int funct3;
        private int opcode;
        public DRV32B(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0x63;
            switch (EInst)
            {
                case Enum_DARV32Inst.BEQ:
                    valid = true;
                    funct3 = 0x0;
                    break;
                case Enum_DARV32Inst.BNE:
                    valid = true;
                    funct3 = 0x1;
                    break;
                case Enum_DARV32Inst.BLT:
                    valid = true;
                    funct3 = 0x4;
                    break;
                case Enum_DARV32Inst.BGE:
                    valid = true;
                    funct3 = 0x5;
                    break;
                case Enum_DARV32Inst.BLTU:
                    valid = true;
                    funct3 = 0x6;
                    break;
                case Enum_DARV32Inst.BGEU:
                    valid = true;
                    funct3 = 0x7;
                    break;
            }
        }
        public override int BytesCount
        {
            get { return 4; }
        }
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                // RV32DecodeBranch is a value type, so each yield return hands out a copy. Reusing
                // _b for the second field therefore leaves the first entry intact.
                RV32DecodeBranch _b;
                _b.Bit0 = 0;
                _b.Bit1 = 6;
                _b.Binary = (uint)opcode;
                yield return _b;
                _b.Bit0 = 12;
                _b.Bit1 = 14;
                _b.Binary = (uint)funct3;
                yield return _b;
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
            uint _v = 0;
            // B-type offset: bits 12, 10..5, 4..1 and 11 come from bits 31, 30..25, 11..8 and 7,
            // and bit 0 stays clear. For example, with all of those source bits set the value is
            // 0x1FFE, which the sign at bit 12 turns into -2.
            _v = RV32EncodeBase.FillImme(_v, data, 31, 31, 12, 12);
            _v = RV32EncodeBase.FillImme(_v, data, 25, 30, 5, 10);
            _v = RV32EncodeBase.FillImme(_v, data, 8, 11, 1, 4);
            _v = RV32EncodeBase.FillImme(_v, data, 7, 7, 11, 11);
            _v = Signed(_v, 1, 12);
            DARV32Inst _r = new DARV32Inst(EInst);
            _r.Operands.Add(RegOfId((int)Belt(data, 15, 19)));
            _r.Operands.Add(RegOfId((int)Belt(data, 20, 24)));
            _r.Operands.Add($"#{(int)_v}");
            return _r;
        }
    }
}
