using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    /// <summary>
    /// Compressed stack-relative float stores. FSW and FSD differ in the funct3 value they emit as
    /// a branch and in the offset layout.
    /// </summary>
    public class DRV32CSSF : RV32DecodeBase
    {
        private bool valid;
        private int op;
        private int funct3;
        public DRV32CSSF(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (EInst)
            {
                case Enum_DARV32Inst.FSW:
                    valid = true;
                    op = 2;
                    funct3 = 7;
                    break;
                case Enum_DARV32Inst.FSD:
                    valid = true;
                    op = 2;
                    funct3 = 5;
                    break;
            }
        }
        public override int BytesCount => 2;
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                var b = new RV32DecodeBranch();
                b.Bit0 = 0;
                b.Bit1 = 1;
                b.Binary = (uint)op;
                yield return b;
                b.Bit0 = 13;
                b.Bit1 = 15;
                b.Binary = (uint)funct3;
                yield return b;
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
            DARV32Inst ret = null;
            switch (EInst)
            {
                case Enum_DARV32Inst.FSW:
                case Enum_DARV32Inst.FSD:
                    {
                        uint imme = 0;
                        // For FSW this is the same scaled offset as the compressed SW: bits 9..12 go to
                        // 2..5 and bits 7..8 go to 6..7. The result is always a multiple of 4 up
                        // to 252. For FSD bits 10..12 go to 3..5 and bits 7..9 go to 6..8, a
                        // multiple of 8 up to 504.
                        if (EInst == Enum_DARV32Inst.FSD)
                        {
                            imme = RV32EncodeBase.FillImme(imme, data, 10, 12, 3, 5);
                            imme = RV32EncodeBase.FillImme(imme, data, 7, 9, 6, 8);
                        }
                        else
                        {
                            imme = RV32EncodeBase.FillImme(imme, data, 9, 12, 2, 5);
                            imme = RV32EncodeBase.FillImme(imme, data, 7, 8, 6, 7);
                        }
                        ret = new DARV32Inst(EInst);
                        // Every decoder here adds 32 to mark a float register. Integer fields go
                        // to RegOfId unchanged.
                        ret.Operands.Add(RegOfId((int)(Belt(data, 2, 6) + 32)));
                        ret.Operands.Add($"[sp, #{imme}]");


                        break;
                    }
            }
            return ret;
        }
    }
}
