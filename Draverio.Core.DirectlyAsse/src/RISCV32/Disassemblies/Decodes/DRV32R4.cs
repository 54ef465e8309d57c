/*
 * Decodes the four-operand fused multiply-add family. The opcode picks the operation (0x43 FMADD,
 * 0x47 FMSUB, 0x4b FNMSUB, 0x4f FNMADD, matching the standard RISC-V encoding), and funct2 in bits
 * 25-26 picks single (0) or double (1). DecodeBranchs pins only opcode and funct2, since every
 * case marks bits 12-14 as a rounding mode. Decode prints four registers.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    using System.Collections.Generic;
    using Assemblies;
    public class DRV32R4 : RV32DecodeBase
    {
        private bool valid = false;
        private int funct2;
        private int funct3;
        private bool funct3_rm;
        /// <summary>
        /// Set inside each case rather than before the switch, so for an unlisted EInst it stays 0
        /// while valid stays false.
        /// </summary>
        private int opcode;
        public DRV32R4(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (EInst)
            {
                case Enum_DARV32Inst.FMADD:
                    valid = true;
                    opcode = 0x43;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct2 = 0x0;
                    break;
                case Enum_DARV32Inst.FMADDD:
                    valid = true;
                    opcode = 0x43;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct2 = 0x1;
                    break;
                case Enum_DARV32Inst.FMSUB:
                    valid = true;
                    opcode = 0x47;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct2 = 0x0;
                    break;
                case Enum_DARV32Inst.FMSUBD:
                    valid = true;
                    opcode = 0x47;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct2 = 0x1;
                    break;
                case Enum_DARV32Inst.FNMADD:
                    valid = true;
                    opcode = 0x4f;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct2 = 0x0;
                    break;
                case Enum_DARV32Inst.FNMADDD:
                    valid = true;
                    opcode = 0x4f;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct2 = 0x1;
                    break;
                case Enum_DARV32Inst.FNMSUB:
                    valid = true;
                    opcode = 0x4b;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct2 = 0x0;
                    break;
                case Enum_DARV32Inst.FNMSUBD:
                    valid = true;
                    opcode = 0x4b;
                    funct3 = 0x7;
                    funct3_rm = true;
                    funct2 = 0x1;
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
                _b.Bit1 = 26;
                _b.Binary = (uint)funct2;
                yield return _b;
                // Every case sets funct3_rm, so this entry is never yielded and bits 12-14 match
                // any rounding mode.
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
            DARV32Inst _r = new DARV32Inst(EInst);
            // Operands come in the order rd (bits 7-11), rs1 (15-19), rs2 (20-24), rs3 (27-31);
            // bits 25-26, between rs2 and rs3, belong to funct2. Each field value 0..31 is shifted
            // by 32 into the second bank of register ids, so an rs3 field of 2 becomes id 34.
            _r.Operands.Add(RegOfId((int)Belt(data, 7, 11) + 32));
            _r.Operands.Add(RegOfId((int)Belt(data, 15, 19) + 32));
            _r.Operands.Add(RegOfId((int)Belt(data, 20, 24) + 32));
            _r.Operands.Add(RegOfId((int)Belt(data, 27, 31) + 32));
            return _r;
        }
    }
}
