/*
 * Decodes 16-bit RISC-V compressed instructions in the CI layout, plus the CI-shaped
 * stack-relative word load, for one instruction kind chosen at construction. The constructor picks
 * the op and funct3 values. DecodeBranchs exposes them as bit-range/value pairs for matching a
 * word. Support rejects words whose fixed bits match but whose operand fields belong to another
 * form. Decode turns the word into a DARV32Inst with register names and '#'-prefixed immediates,
 * and Valid reports whether the kind has a CI encoding at all.
 */
using Draverio.Core.DirectlyAsse;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    /// <summary>
    /// Decode CI
    /// </summary>
    public class DRV32CI : RV32DecodeBase
    {
        /// <summary>
        /// Stays false for the address-move kinds and for every kind the constructor does not list.
        /// </summary>
        private bool valid;
        /// <summary>
        /// Quadrant value matched against bits 1:0.
        /// </summary>
        private int op;
        /// <summary>
        /// Value matched against bits 15:13, except for ADD, whose funct3 is never yielded.
        /// </summary>
        private int funct3;

        public DRV32CI(Enum_DARV32Inst _einst)
            : base(_einst)
        {

            switch (EInst)
            {
                // NOP shares op 01 and funct3 000 with the register form of ADD; Support tells
                // them apart by whether the immediate is zero.
                case Enum_DARV32Inst.NOP:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b000;
                    break;
                case Enum_DARV32Inst.MOV:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b010;
                    break;
                // These kinds keep valid false, so no CI encoding is offered for them.
                case Enum_DARV32Inst.MOV_CONST_ADDRESS:
                case Enum_DARV32Inst.MOV_STRING_ADDRESS:
                    break;
                // ADD has two encodings: funct3 000 adds an immediate to a register, and funct3
                // 011 adds a scaled immediate to sp. The funct3 set here is not matched; Support
                // accepts both values.
                case Enum_DARV32Inst.ADD:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b000;
                    break;
                // Shares funct3 011 with the sp form of ADD; Support rejects rd 2 so the two are
                // not confused.
                case Enum_DARV32Inst.LUI:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b011;
                    break;
                case Enum_DARV32Inst.SLL:
                    valid = true;
                    op = 0b10;
                    funct3 = 0b000;
                    break;
                case Enum_DARV32Inst.LW:
                    valid = true;
                    op = 0b10;
                    funct3 = 0b010;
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
                // ADD yields only the op branch, so both of its funct3 values pass the match and
                // are sorted out in Support.
                if (!EInst.Equals(Enum_DARV32Inst.ADD))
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

        /// <summary>
        /// Kinds with no extra rule fall through to true.
        /// </summary>
        public override bool Support(UInt32 data)
        {
            if (EInst.Equals(Enum_DARV32Inst.NOP))
            {
                // Builds the same 6-bit signed immediate as the register form of ADD; a NOP must
                // have it zero, otherwise the word is an immediate add.
                var imm = RV32EncodeBase.FillImme(RV32EncodeBase.FillImme(0, data, 12, 12, 5, 5), data, 2, 6, 0, 4);
                imm = Signed(imm, 0, 5);
                if (imm != 0)
                {
                    return false;
                }
            }
            if (EInst.Equals(Enum_DARV32Inst.ADD))
            {
                var belt = Belt(data, 13, 15);
                // Only funct3 0 (register plus immediate) and 3 (sp plus scaled immediate) are ADD
                // forms.
                if (belt == 0 || belt == 3)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (EInst.Equals(Enum_DARV32Inst.LUI))
            {
                // rd 2 (sp) under funct3 011 is the sp-adjust form of ADD, not LUI.
                var belt = Belt(data, 7, 11);
                if (belt == 2)
                {
                    return false;
                }
            }
            return true;
        }

        public override DARV32Inst Decode(UInt32 data)
        {
            DARV32Inst inst = null;
            if (EInst.Equals(Enum_DARV32Inst.ADD))
            {
                // In the sp form the immediate's bits are scattered: bit 12 gives bit 9, bit 6
                // gives 4, bit 5 gives 6, bits 4:3 give 8:7 and bit 2 gives 5. The result is a
                // multiple of 16, sign-extended from bit 9, from -512 to 496.
                if (Belt(data, 13, 15) == 3)
                {
                    UInt32 rd2 = 0;

                    rd2 = RV32EncodeBase.FillImme(rd2, data, 12, 12, 9, 9);
                    rd2 = RV32EncodeBase.FillImme(rd2, data, 6, 6, 4, 4);
                    rd2 = RV32EncodeBase.FillImme(rd2, data, 5, 5, 6, 6);
                    rd2 = RV32EncodeBase.FillImme(rd2, data, 3, 4, 7, 8);
                    rd2 = RV32EncodeBase.FillImme(rd2, data, 2, 2, 5, 5);
                    rd2 = Signed(rd2, 5, 9);

                    inst = new DARV32Inst(EInst);
                    inst.Operands.Add("sp");
                    inst.Operands.Add("#" + (int)rd2);
                }
                else
                {
                    // Bit 12 and bits 6:2 form a 6-bit immediate sign-extended from bit 5; e.g.
                    // bit 12 set and bits 6:2 all ones give 0b111111, printed as '#-1'.
                    UInt32 nzimm = 0;

                    nzimm = RV32EncodeBase.FillImme(nzimm, data, 12, 12, 5, 5);
                    nzimm = RV32EncodeBase.FillImme(nzimm, data, 2, 6, 0, 4);
                    nzimm = Signed(nzimm, 0, 5);

                    inst = new DARV32Inst(EInst);
                    // rd is bits 11:7, a full 5-bit register number.
                    inst.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                    inst.Operands.Add("#" + (int)nzimm);
                }
                return inst;
            }
            switch (EInst)
            {
                case Enum_DARV32Inst.NOP:
                    {
                        inst = new DARV32Inst(EInst);
                    }
                    break;
                case Enum_DARV32Inst.LUI:
                    {
                        UInt32 nzimm = 0;

                        nzimm = RV32EncodeBase.FillImme(nzimm, data, 12, 12, 5, 5);
                        nzimm = RV32EncodeBase.FillImme(nzimm, data, 2, 6, 0, 4);
                        nzimm = Signed(nzimm, 12, 5);

                        inst = new DARV32Inst(EInst);
                        inst.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                        if (!EInst.Equals(Enum_DARV32Inst.SLL))
                        {
                            inst.Operands.Add("#" + (int)nzimm);
                        }
                        else
                        {
                            inst.Operands.Add("#" + nzimm);
                        }
                    }
                    break;
                case Enum_DARV32Inst.LW:
                    {
                        // For the stack-relative load, bit 12 gives offset bit 5, bits 6:4 give
                        // bits 4:2 and bits 3:2 give bits 7:6. The offset is therefore unsigned
                        // and a multiple of 4, from 0 to 252.
                        UInt32 offset = 0;

                        offset = RV32EncodeBase.FillImme(offset, data, 12, 12, 5, 5);
                        offset = RV32EncodeBase.FillImme(offset, data, 4, 6, 2, 4);
                        offset = RV32EncodeBase.FillImme(offset, data, 2, 3, 6, 7);

                        inst = new DARV32Inst(EInst);
                        inst.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                        // Printed as an sp-based memory operand, e.g. '[sp, #8]'.
                        inst.Operands.Add(string.Format("[sp, #{0}]", offset));
                    }
                    break;
                // Reached by MOV and SLL.
                default:
                    {
                        UInt32 nzimm = 0;

                        nzimm = RV32EncodeBase.FillImme(nzimm, data, 12, 12, 5, 5);
                        nzimm = RV32EncodeBase.FillImme(nzimm, data, 2, 6, 0, 4);
                        // SLL keeps the 6-bit field unsigned as a shift amount, while MOV
                        // sign-extends it from bit 5.
                        if (!EInst.Equals(Enum_DARV32Inst.SLL))
                            nzimm = Signed(nzimm, 0, 5);

                        inst = new DARV32Inst(EInst);
                        inst.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                        // The int cast shows a sign-extended value as negative, while the unsigned
                        // SLL value prints unchanged. The field 0b111111 therefore reads '#-1' for
                        // MOV and '#63' for SLL.
                        if (!EInst.Equals(Enum_DARV32Inst.SLL))
                        {
                            inst.Operands.Add("#" + (int)nzimm);
                        }
                        else
                        {
                            inst.Operands.Add("#" + nzimm);
                        }
                    }
                    break;
            }
            return inst;
        }
    }
}
