/*
 * Decodes the compressed jumps J and JAL, which share op 01 and differ only in funct3 (101 and
 * 001). DecodeBranchs offers op and funct3 as bit ranges 1:0 and 15:13. Support accepts every word
 * because this layout has no reserved operand value, and Decode rebuilds the scattered 12-bit
 * offset and emits it as a single '#'-prefixed operand.
 */
using Draverio.Core.DirectlyAsse;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    /// <summary>
    /// Decode CJ
    /// </summary>
    public class DRV32CJ : RV32DecodeBase
    {
        private bool valid;
        private int op;
        private int funct3;

        public DRV32CJ(Enum_DARV32Inst _einst)
            : base(_einst)
        {
            switch (EInst)
            {
                case Enum_DARV32Inst.J:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b101;
                    break;
                case Enum_DARV32Inst.JAL:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b001;
                    break;
                default:
                    break;
            }
        }

        public override int BytesCount
        {
            get
            {
                return 2;
            }
        }

        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                var branch = new RV32DecodeBranch();

                {
                    branch.Bit0 = 0;
                    branch.Bit1 = 1;
                    branch.Binary = (UInt32)op;

                    yield return branch;
                }
                {
                    branch.Bit0 = 13;
                    branch.Bit1 = 15;
                    branch.Binary = (UInt32)funct3;

                    yield return branch;
                }
            }
        }

        public override bool Valid()
        {
            return valid;
        }

        public override bool Support(UInt32 data)
        {
            return true;
        }

        public override DARV32Inst Decode(UInt32 data)
        {
            DARV32Inst inst = null;
            switch (EInst)
            {
                case Enum_DARV32Inst.JAL:
                case Enum_DARV32Inst.J:
                    {
                        // The offset bits are spread over bits 12:2: bit 12 gives offset bit 11,
                        // bit 11 gives 4, bits 10:9 give 9:8, bit 8 gives 10, bit 7 gives 6, bit 6
                        // gives 7, bits 5:3 give 3:1 and bit 2 gives 5. Offset bit 0 is never set,
                        // so the offset is even.
                        UInt32 imm = 0;

                        imm = RV32EncodeBase.FillImme(imm, data, 12, 12, 11, 11);
                        imm = RV32EncodeBase.FillImme(imm, data, 11, 11, 4, 4);
                        imm = RV32EncodeBase.FillImme(imm, data, 9, 10, 8, 9);
                        imm = RV32EncodeBase.FillImme(imm, data, 8, 8, 10, 10);
                        imm = RV32EncodeBase.FillImme(imm, data, 7, 7, 6, 6);
                        imm = RV32EncodeBase.FillImme(imm, data, 6, 6, 7, 7);
                        imm = RV32EncodeBase.FillImme(imm, data, 3, 5, 1, 3);
                        imm = RV32EncodeBase.FillImme(imm, data, 2, 2, 5, 5);
                        // Sign-extends from bit 11, giving -2048 to 2046; e.g. a word with only
                        // bit 12 set in the field yields 0x800, printed as '#-2048'.
                        imm = Signed(imm, 1, 11);

                        inst = new DARV32Inst(EInst);
                        // The offset is emitted as is; no target address is computed from it.
                        inst.Operands.Add("#" + (int)imm);
                    }
                    break;
                default:
                    break;
            }
            // Null for kinds other than J and JAL.
            return inst;
        }
    }
}
