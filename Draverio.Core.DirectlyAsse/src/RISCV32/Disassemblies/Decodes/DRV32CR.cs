/*
 * Decodes the CR-layout compressed instructions in quadrant op 10: the register jumps JR and JALR
 * and the register moves and adds MOV and ADD. Only two funct4 values exist for four kinds, so the
 * constructor pairs JR with MOV (1000) and JALR with ADD (1001). DecodeBranchs offers op and
 * funct4 as bit ranges 1:0 and 15:12, and Support separates each pair by the second register
 * field. Decode then reads full 5-bit register numbers.
 */
using Draverio.Core.DirectlyAsse;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    /// <summary>
    /// Decode CR
    /// </summary>
    public class DRV32CR : RV32DecodeBase
    {
        private bool valid;
        private int op;
        /// <summary>
        /// Value of bits 15:12; its low bit separates JR and MOV from JALR and ADD.
        /// </summary>
        private int funct4;

        public DRV32CR(Enum_DARV32Inst _einst)
            : base(_einst)
        {
            switch (EInst)
            {
                case Enum_DARV32Inst.JR:
                    valid = true;
                    op = 0b10;
                    funct4 = 0b1000;
                    break;
                case Enum_DARV32Inst.JALR:
                    valid = true;
                    op = 0b10;
                    funct4 = 0b1001;
                    break;
                case Enum_DARV32Inst.MOV:
                    valid = true;
                    op = 0b10;
                    funct4 = 0b1000;
                    break;
                case Enum_DARV32Inst.ADD:
                    valid = true;
                    op = 0b10;
                    funct4 = 0b1001;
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

                RV32DecodeBranch branch = new RV32DecodeBranch();

                {
                    branch.Bit0 = 0;
                    branch.Bit1 = 1;
                    branch.Binary = (UInt32)op;

                    yield return branch;
                }
                {
                    branch.Bit0 = 12;
                    branch.Bit1 = 15;
                    branch.Binary = (UInt32)funct4;

                    yield return branch;
                }
            }
        }

        public override bool Valid()
        {
            return valid;
        }

        /// <summary>
        /// Bits 6:2 hold the second register. Zero means a register jump, and nonzero means a
        /// register-to-register MOV or ADD; e.g. funct4 1001 with register 5 there is ADD, and with
        /// 0 it is JALR.
        /// </summary>
        public override bool Support(UInt32 data)
        {

            switch (EInst)
            {
                case Enum_DARV32Inst.JR:
                case Enum_DARV32Inst.JALR:
                    {
                        UInt32 belt = Belt(data, 2, 6);
                        if (belt != 0)
                        {
                            return false;
                        }
                    }
                    break;
                case Enum_DARV32Inst.MOV:
                case Enum_DARV32Inst.ADD:
                    {
                        UInt32 belt = Belt(data, 2, 6);
                        if (belt == 0)
                        {
                            return false;
                        }
                    }
                    break;
                default:
                    break;
            }
            return true;
        }

        public override DARV32Inst Decode(UInt32 data)
        {
            DARV32Inst inst = null;
            switch (EInst)
            {
                case Enum_DARV32Inst.JR:
                case Enum_DARV32Inst.JALR:
                    {
                        inst = new DARV32Inst(EInst);
                        // The jump target register is bits 11:7.
                        inst.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                    }
                    break;
                case Enum_DARV32Inst.MOV:
                case Enum_DARV32Inst.ADD:
                    {
                        inst = new DARV32Inst(EInst);
                        // The destination, which ADD also reads as its first source, is bits 11:7,
                        // and the source is bits 6:2. Both are full register numbers, without the
                        // +8 used by the 3-bit forms.
                        inst.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                        inst.Operands.Add(RegOfId((int)Belt(data, 2, 6)));
                    }
                    break;
                default:
                    break;
            }
            // Null for kinds the constructor does not set up.
            return inst;
        }
    }
}
