/*
 * Decodes opcode 0x5b branches that take a register, a 5-bit constant from bits 20-24 and a byte
 * offset. DecodeBranchs pins opcode and funct3, and for funct3 7 only it also pins bit 30. That
 * gives BBC and BBS distinct match patterns, while BEQC and BNEC keep bit 30 as offset bit 10.
 * Decode builds the offset the same way for all four and changes only which bit carries the sign.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    using System.Collections.Generic;
    using Assemblies;
    using Assemblies.Encodes;
    /// <summary>
    /// Decodes branches that compare a register with a constant; BBC and BBS share funct3 7 and are
    /// told apart by bit 30.
    /// </summary>
    public class DRV32BI : RV32DecodeBase
    {
        /// <summary>
        /// Stays false for any EInst other than the four listed. funct3 then stays 0, so none of
        /// the funct3 7 checks apply.
        /// </summary>
        private bool valid = false;
        private int funct3;
        private int opcode;
        public DRV32BI(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0x5b;
            switch (EInst)
            {
                case Enum_DARV32Inst.BBC:
                case Enum_DARV32Inst.BBS:
                    valid = true;
                    funct3 = 0x7;
                    break;
                case Enum_DARV32Inst.BEQC:
                    valid = true;
                    funct3 = 0x5;
                    break;
                case Enum_DARV32Inst.BNEC:
                    valid = true;
                    funct3 = 0x6;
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
                RV32DecodeBranch _b;
                _b.Bit0 = 0;
                _b.Bit1 = 6;
                _b.Binary = (uint)opcode;
                yield return _b;
                _b.Bit0 = 12;
                _b.Bit1 = 14;
                _b.Binary = (uint)funct3;
                yield return _b;
                if (funct3 == 0x7)
                {
                    _b.Bit0 = 30;
                    _b.Bit1 = 30;
                    // A third match entry, so a word with bit 30 set reaches only the BBS decoder
                    // and one with it clear reaches only BBC.
                    _b.Binary = EInst == Enum_DARV32Inst.BBS ? 1u : 0u;
                    yield return _b;
                }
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
            _v = RV32EncodeBase.FillImme(_v, data, 31, 31, 12, 12);
            _v = RV32EncodeBase.FillImme(_v, data, 25, 30, 5, 10);
            _v = RV32EncodeBase.FillImme(_v, data, 8, 11, 1, 4);
            _v = RV32EncodeBase.FillImme(_v, data, 7, 7, 11, 11);
            // Same scattered B-type offset as the ordinary branches, even and within -4096..4094;
            // BBC and BBS keep bit 30 for the test, so theirs is signed at bit 31 and within
            // -1024..1022.
            if (funct3 == 0x7)
                _v = RV32EncodeBase.FillImme(_v, data, 31, 31, 10, 10);
            _v = Signed(_v, 1, funct3 == 0x7 ? 10 : 12);
            DARV32Inst _r = new DARV32Inst(EInst);
            _r.Operands.Add(RegOfId((int)Belt(data, 15, 19)));
            // The constant is printed unsigned as the raw field, 0..31, with no sign extension,
            // while the offset below is printed as a signed int.
            _r.Operands.Add($"#{Belt(data, 20, 24)}");
            _r.Operands.Add($"#{(int)_v}");
            return _r;
        }
    }
}
