/*
 * Decodes 16-bit compressed words with op 1 in bits 0-1 and funct3 in bits 13-15. These are BEQ
 * and BNE against zero with funct3 6 and 7, and SRL, SRA and AND with an immediate, all three
 * sharing funct3 4. Because DecodeBranchs pins only op and funct3, the three funct3 4 decoders
 * match the same words, and Support then keeps only the one whose imme_flag equals bits 10-11.
 * Decode reads a 3-bit register field at bits 7-9 in every case.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    using System.Collections.Generic;
    using Assemblies;
    using Assemblies.Encodes;
    public class DRV32CB : RV32DecodeBase
    {
        private bool valid = false;
        private int op;
        private int funct3;
        /// <summary>
        /// Expected value of bits 10-11: 0 for SRL, 1 for SRA, 2 for AND. It is null for BEQ and
        /// BNE, which need no extra check.
        /// </summary>
        private int? imme_flag;
        public DRV32CB(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (EInst)
            {
                case Enum_DARV32Inst.BEQ:
                    valid = true;
                    funct3 = 0x6;
                    op = 0x1;
                    break;
                case Enum_DARV32Inst.BNE:
                    valid = true;
                    funct3 = 0x7;
                    op = 0x1;
                    break;
                case Enum_DARV32Inst.SRL:
                    valid = true;
                    funct3 = 0x4;
                    op = 0x1;
                    imme_flag = 0;
                    break;
                case Enum_DARV32Inst.SRA:
                    valid = true;
                    funct3 = 0x4;
                    op = 0x1;
                    imme_flag = 1;
                    break;
                case Enum_DARV32Inst.AND:
                    valid = true;
                    funct3 = 0x4;
                    op = 0x1;
                    imme_flag = 2;
                    break;
            }
        }
        public override int BytesCount
        {
            get { return 2; }
        }
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                RV32DecodeBranch _b;
                _b.Bit0 = 0;
                _b.Bit1 = 1;
                _b.Binary = (uint)op;
                yield return _b;
                _b.Bit0 = 13;
                _b.Bit1 = 15;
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
            if (imme_flag != null)
            {
                // A word with bits 10-11 equal to 3 fails SRL, SRA and AND alike.
                if (Belt(data, 10, 11) != imme_flag)
                    return false;
            }
            return true;
        }
        public override DARV32Inst Decode(uint data)
        {
            DARV32Inst _r = null;
            switch (EInst)
            {
                case Enum_DARV32Inst.BEQ:
                case Enum_DARV32Inst.BNE:
                    {
                        uint _v = 0;
                        // Offset bits 1..8 come from five fields and bit 0 stays clear. Signed at
                        // bit 8, this gives an even value in -256..254.
                        _v = RV32EncodeBase.FillImme(_v, data, 12, 12, 8, 8);
                        _v = RV32EncodeBase.FillImme(_v, data, 10, 11, 3, 4);
                        _v = RV32EncodeBase.FillImme(_v, data, 5, 6, 6, 7);
                        _v = RV32EncodeBase.FillImme(_v, data, 3, 4, 1, 2);
                        _v = RV32EncodeBase.FillImme(_v, data, 2, 2, 5, 5);
                        _v = Signed(_v, 0, 8);
                        _r = new DARV32Inst(EInst);
                        // Adding 8 maps the 3-bit field 0..7 to register ids 8..15; for example, a
                        // field of 3 becomes 11.
                        _r.Operands.Add(RegOfId((int)Belt(data, 7, 9) + 8));
                        _r.Operands.Add($"#{(int)_v}");
                    }
                    break;
                default:
                    {
                        uint _v = 0;
                        // Six-bit immediate: bit 5 comes from bit 12 and bits 4..0 from bits 6..2.
                        // Only AND sign-extends it, to -32..31. For SRL and SRA it stays 0..63;
                        // for example, bit 12 set with bits 6..2 clear gives 32.
                        _v = RV32EncodeBase.FillImme(_v, data, 12, 12, 5, 5);
                        _v = RV32EncodeBase.FillImme(_v, data, 2, 6, 0, 4);
                        if (EInst == Enum_DARV32Inst.AND)
                        {
                            _v = Signed(_v, 0, 5);
                        }
                        _r = new DARV32Inst(EInst);
                        _r.Operands.Add(RegOfId((int)Belt(data, 7, 9) + 8));
                        _r.Operands.Add($"#{(int)_v}");
                    }
                    break;
            }
            return _r;
        }
    }
}
