/*
 * Decodes the CIW-layout compressed instruction that adds a scaled unsigned immediate to sp and
 * writes one of registers x8 to x15; ADD is the only kind given an encoding. The constructor sets
 * op 00 and funct3 000, and DecodeBranchs offers them as bit ranges 1:0 and 15:13. Support rejects
 * an all-zero immediate field, and Decode builds a three-operand DARV32Inst.
 */
using Draverio.Core.DirectlyAsse;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    /// <summary>
    /// Decode CIW
    /// </summary>
    public class DRV32CIW : RV32DecodeBase
    {
        /// <summary>
        /// True only for ADD.
        /// </summary>
        private bool valid;
        private int op;
        private int funct3;

        public DRV32CIW(Enum_DARV32Inst _einst)
            : base(_einst)
        {

            if (EInst.Equals(Enum_DARV32Inst.ADD))
            {
                valid = true;
                op = 0b00;
                funct3 = 0b000;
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
            // Bits 12:5 hold the whole immediate, and zero is not an ADD encoding, so the all-zero
            // halfword is rejected as well.
            var belt = Belt(data, 5, 12);
            if (belt == 0)
            {
                return false;
            }
            return true;
        }

        public override DARV32Inst Decode(UInt32 data)
        {
            DARV32Inst inst = null;
            switch (EInst)
            {
                case Enum_DARV32Inst.ADD:
                    {
                        // Bits 12:11 give immediate bits 5:4, bits 10:7 give 9:6, bit 6 gives 2
                        // and bit 5 gives 3. The value is unsigned and a multiple of 4, from 4 to
                        // 1020.
                        UInt32 nzuimm = 0;

                        nzuimm = RV32EncodeBase.FillImme(nzuimm, data, 11, 12, 4, 5);
                        nzuimm = RV32EncodeBase.FillImme(nzuimm, data, 7, 10, 6, 9);
                        nzuimm = RV32EncodeBase.FillImme(nzuimm, data, 6, 6, 2, 2);
                        nzuimm = RV32EncodeBase.FillImme(nzuimm, data, 5, 5, 3, 3);

                        inst = new DARV32Inst(EInst);
                        // The 3-bit field in bits 4:2 indexes x8 to x15, so 8 is added; e.g. 0b001
                        // gives register 9.
                        inst.Operands.Add(RegOfId((int)Belt(data, 2, 4) + 8));
                        inst.Operands.Add("sp");
                        inst.Operands.Add("#" + (int)nzuimm);
                    }
                    break;
                default:
                    break;
            }
            // Null for any kind other than ADD.
            return inst;
        }
    }
}
