/*
 * Decodes SB words with opcode 0xb and funct3 7 as a gp-relative byte store with an odd offset.
 * The offset bits match those of the even SB form that DRV32SWGP decodes under funct3 3, and only
 * the final increment differs. Together, the two funct3 values cover both parities.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    using System.Collections.Generic;
    using Assemblies;
    using Assemblies.Encodes;
    public class DRV32SBGP_ODD : RV32DecodeBase
    {
        private bool valid = false;
        private int funct3;
        private int opcode;
        public DRV32SBGP_ODD(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0xb;
            switch (EInst)
            {
                case Enum_DARV32Inst.SB:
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
            // Builds bits 1..17 from six fields with bit 0 clear and the sign at bit 17, giving an
            // even value in -131072..131070.
            _v = RV32EncodeBase.FillImme(_v, data, 31, 31, 17, 17);
            _v = RV32EncodeBase.FillImme(_v, data, 25, 30, 5, 10);
            _v = RV32EncodeBase.FillImme(_v, data, 17, 19, 12, 14);
            _v = RV32EncodeBase.FillImme(_v, data, 15, 16, 15, 16);
            _v = RV32EncodeBase.FillImme(_v, data, 8, 11, 1, 4);
            _v = RV32EncodeBase.FillImme(_v, data, 7, 7, 11, 11);
            _v = Signed(_v, 1, 17);
            // Adding one makes the offset odd: a field value of -2 prints as -1, and 130 prints as
            // 131.
            _v++;
            DARV32Inst _r = new DARV32Inst(EInst);
            // The stored register comes from bits 20-24; gp is fixed text and is not read from the
            // word.
            _r.Operands.Add(RegOfId((int)Belt(data, 20, 24)));
            _r.Operands.Add($"[gp, #{(int)_v}]");
            return _r;
        }
    }
}
