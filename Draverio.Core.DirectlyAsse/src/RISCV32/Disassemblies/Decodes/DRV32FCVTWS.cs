/*
 * Decodes conversions from floating-point to integer registers under opcode 0x53. Following the
 * standard RISC-V encoding, funct7 in bits 25-31 selects a single (0x60) or double (0x61) source,
 * and bits 20-24 select a signed (0) or unsigned (1) result. DecodeBranchs pins those three
 * fields, and Decode prints the integer destination and the floating-point source.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    using System.Collections.Generic;
    using Assemblies;
    public class DRV32FCVTWS : RV32DecodeBase
    {
        private bool valid = false;
        private int funct7;
        private int funct5;
        private int funct3;
        /// <summary>
        /// When true, bits 12-14 hold a rounding mode and are left unmatched. Every case here sets
        /// it, so funct3 is never compared and every rounding mode decodes to the same instruction.
        /// </summary>
        private bool funct3_rm;
        private int opcode;
        public DRV32FCVTWS(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0x53;
            switch (EInst)
            {
                case Enum_DARV32Inst.FCVT:
                    valid = true;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct5 = 0x0;
                    funct7 = 0x60;
                    break;
                case Enum_DARV32Inst.FCVTD:
                    valid = true;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct5 = 0x0;
                    funct7 = 0x61;
                    break;
                case Enum_DARV32Inst.FCVTU:
                    valid = true;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct5 = 0x1;
                    funct7 = 0x60;
                    break;
                case Enum_DARV32Inst.FCVTUD:
                    valid = true;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct5 = 0x1;
                    funct7 = 0x61;
                    break;
            }
        }
        public override int BytesCount
        {
            get { return 4; }
        }
        public override bool Valid() { return valid; }
        public override bool Support(uint data) { return true; }
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                RV32DecodeBranch _b;
                _b.Bit0 = 0;
                _b.Bit1 = 6;
                _b.Binary = (uint)opcode;
                yield return _b;
                _b.Bit0 = 25;
                _b.Bit1 = 31;
                _b.Binary = (uint)funct7;
                yield return _b;
                _b.Bit0 = 20;
                _b.Bit1 = 24;
                _b.Binary = (uint)funct5;
                yield return _b;
                if (!funct3_rm)
                {
                    _b.Bit0 = 12;
                    _b.Bit1 = 14;
                    _b.Binary = (uint)funct3;
                    yield return _b;
                }
            }
        }
        public override DARV32Inst Decode(uint data)
        {
            // rd from bits 7-11 is used as is. rs1 from bits 15-19 is offset by 32 to pick from
            // the second bank of register ids, so a field of 5 becomes id 37. The rounding mode is
            // not printed.
            DARV32Inst _r = new DARV32Inst(EInst);
            _r.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
            _r.Operands.Add(RegOfId((int)Belt(data, 15, 19) + 32));
            return _r;
        }
    }
}
