/*
 * Decodes gp-relative stores: SW (opcode 0x2b, funct3 4), SH (0x2b, funct3 0) and the even-offset
 * SB (0xb, funct3 3). The constructor sets the opcode first and SB overrides it, and DecodeBranchs
 * pins opcode and funct3. Decode then picks the offset layout by store width and prints the source
 * register and a [gp, #offset] operand.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    using System.Collections.Generic;
    using Assemblies;
    using Assemblies.Encodes;
    public class DRV32SWGP : RV32DecodeBase
    {
        private bool valid = false;
        private int funct3;
        private int opcode;
        public DRV32SWGP(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0x2b;
            switch (EInst)
            {
                case Enum_DARV32Inst.SW:
                    valid = true;
                    funct3 = 0x4;
                    break;
                case Enum_DARV32Inst.SH:
                    valid = true;
                    funct3 = 0x0;
                    break;
                case Enum_DARV32Inst.SB:
                    valid = true;
                    // SB alone overrides the default opcode; its odd-offset counterpart in
                    // DRV32SBGP_ODD uses funct3 7.
                    opcode = 0xb;
                    funct3 = 0x3;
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
            if (EInst == Enum_DARV32Inst.SW)
            {
                // Word offset: bit 8 becomes offset bit 17 and bits 11..9 become bits 4..2, so
                // bits 0 and 1 stay clear. With the sign at bit 18, the result is a multiple of 4
                // in -262144..262140.
                _v = RV32EncodeBase.FillImme(_v, data, 31, 31, 18, 18);
                _v = RV32EncodeBase.FillImme(_v, data, 25, 30, 5, 10);
                _v = RV32EncodeBase.FillImme(_v, data, 17, 19, 12, 14);
                _v = RV32EncodeBase.FillImme(_v, data, 15, 16, 15, 16);
                _v = RV32EncodeBase.FillImme(_v, data, 9, 11, 2, 4);
                _v = RV32EncodeBase.FillImme(_v, data, 8, 8, 17, 17);
                _v = RV32EncodeBase.FillImme(_v, data, 7, 7, 11, 11);
                _v = Signed(_v, 2, 18);
            }
            else
            {
                // SH and SB share this layout, where bit 8 becomes offset bit 1 instead. The
                // result is even and, signed at bit 17, falls in -131072..131070.
                _v = RV32EncodeBase.FillImme(_v, data, 31, 31, 17, 17);
                _v = RV32EncodeBase.FillImme(_v, data, 25, 30, 5, 10);
                _v = RV32EncodeBase.FillImme(_v, data, 17, 19, 12, 14);
                _v = RV32EncodeBase.FillImme(_v, data, 15, 16, 15, 16);
                _v = RV32EncodeBase.FillImme(_v, data, 8, 11, 1, 4);
                _v = RV32EncodeBase.FillImme(_v, data, 7, 7, 11, 11);
                _v = Signed(_v, 1, 17);
            }
            DARV32Inst _r = new DARV32Inst(EInst);
            _r.Operands.Add(RegOfId((int)Belt(data, 20, 24)));
            _r.Operands.Add($"[gp, #{(int)_v}]");
            return _r;
        }
    }
}
