/*
 * Decodes one 32-bit word with opcode 0xb and funct3 1 as ADD with operands rd, gp and a signed
 * constant. The constructor fixes those fields for EInst ADD, and DecodeBranchs exposes them as
 * the bit ranges a word must match. Decode rebuilds the constant from scattered bits and prints it
 * after the rd and gp operands. Any other EInst leaves the decoder invalid.
 */
namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    using System.Collections.Generic;
    using Assemblies;
    using Assemblies.Encodes;
    public class DRV32ADDIGP : RV32DecodeBase
    {
        /// <summary>
        /// Set only when the constructor recognises EInst, and Valid reports it; for any other
        /// EInst, funct3 stays 0.
        /// </summary>
        private bool valid = false;
        private int funct3;
        private int opcode;
        public DRV32ADDIGP(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0xb;
            switch (EInst)
            {
                case Enum_DARV32Inst.ADD:
                    valid = true;
                    funct3 = 0x1;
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
            // Constant bits 1..17 are gathered from five fields, and bit 0 is never filled, so the
            // value is even. With the sign taken at bit 17, it falls in -131072..131070.
            _v = RV32EncodeBase.FillImme(_v, data, 31, 31, 17, 17);
            _v = RV32EncodeBase.FillImme(_v, data, 21, 30, 1, 10);
            _v = RV32EncodeBase.FillImme(_v, data, 20, 20, 11, 11);
            _v = RV32EncodeBase.FillImme(_v, data, 17, 19, 12, 14);
            _v = RV32EncodeBase.FillImme(_v, data, 15, 16, 15, 16);
            _v = Signed(_v, 2, 17);
            DARV32Inst _r = new DARV32Inst(EInst);
            _r.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
            _r.Operands.Add("gp");
            _r.Operands.Add($"#{(int)_v}");
            return _r;
        }
    }
}
