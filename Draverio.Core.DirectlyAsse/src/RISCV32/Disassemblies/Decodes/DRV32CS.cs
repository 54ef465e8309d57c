/*
 * Decodes the compressed register-register SUB, XOR, OR and AND, whose two operands are 3-bit
 * fields limited to x8 to x15. All four share op 01 and funct6 100011 in bits 15:10 and differ
 * only in funct2, bits 6:5 (SUB 00, XOR 01, OR 10, AND 11). DecodeBranchs yields these three
 * ranges, Support accepts every word, and Decode reads the two register fields.
 */
using Draverio.Core.DirectlyAsse;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    /// <summary>
    /// Decode CS
    /// </summary>
    public class DRV32CS : RV32DecodeBase
    {
        private bool valid;
        private int op;
        private int funct6;
        private int funct2;

        public DRV32CS(Enum_DARV32Inst _einst)
            : base(_einst)
        {
            // Set before the switch, so an unlisted kind still reports op 01 while Valid stays
            // false.
            op = 0b01;
            switch (EInst)
            {
                case Enum_DARV32Inst.AND:
                    valid = true;
                    funct6 = 0b100011;
                    funct2 = 0b11;
                    break;
                case Enum_DARV32Inst.OR:
                    valid = true;
                    funct6 = 0b100011;
                    funct2 = 0b10;
                    break;
                case Enum_DARV32Inst.XOR:
                    valid = true;
                    funct6 = 0b100011;
                    funct2 = 0b01;
                    break;
                case Enum_DARV32Inst.SUB:
                    valid = true;
                    funct6 = 0b100011;
                    funct2 = 0b00;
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
                    branch.Bit0 = 5;
                    branch.Bit1 = 6;
                    branch.Binary = (UInt32)funct2;

                    yield return branch;
                }
                {
                    branch.Bit0 = 10;
                    branch.Bit1 = 15;
                    branch.Binary = (UInt32)funct6;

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
            // Bits 9:7 give the destination, which is also the first source, and bits 4:2 give the
            // second source. Each 3-bit value is offset by 8, e.g. 0b010 becomes register 10. An
            // instance is built for any kind, valid or not.
            var inst = new DARV32Inst(EInst)
            {
                Operands =
                {
                    RegOfId((int)Belt(data, 7,  9) + +8),
                    RegOfId((int)Belt(data, 2,  4) + +8),
                }
            };
            return inst;
        }
    }
}
