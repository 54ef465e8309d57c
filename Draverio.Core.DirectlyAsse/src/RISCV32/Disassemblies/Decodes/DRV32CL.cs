/*
 * Decodes the 16-bit register-relative loads and stores LW, SW, FLW, FLD, FSW and FSD into a
 * DARV32Inst. The constructor records the op and funct3 codes for the requested kind.
 * DecodeBranchs exposes those codes as fixed values for bits 0-1 and 13-15, and Valid reports
 * whether the kind is handled. Decode extracts the data register and the base register from 3-bit
 * fields, each offset by 8. It rebuilds a zero-extended offset whose scale depends on the access
 * width and prints the address as "[xN, #offset]".
 */
using Draverio.Core.DirectlyAsse;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    /// <summary>
    /// Decode CL
    /// </summary>
    public class DRV32CL : RV32DecodeBase
    {
        /// <summary>
        /// Set only for the six handled kinds. Every other kind stays invalid, with op and funct3
        /// left at 0.
        /// </summary>
        private bool valid;
        private int op;
        private int funct3;

        /// <summary>
        /// LBU, LHU, SB and SH are left invalid, so this class never decodes them.
        /// </summary>
        public DRV32CL(Enum_DARV32Inst _einst)
            : base(_einst)
        {
            // All six handled kinds share op 0b00, so only funct3 tells them apart.
            switch (EInst)
            {
                case Enum_DARV32Inst.LW:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b010;
                    break;
                case Enum_DARV32Inst.SW:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b110;
                    break;
                case Enum_DARV32Inst.FLW:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b011;
                    break;
                case Enum_DARV32Inst.FLD:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b001;
                    break;
                case Enum_DARV32Inst.FSW:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b111;
                    break;
                case Enum_DARV32Inst.FSD:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b101;
                    break;
                case Enum_DARV32Inst.LBU:
                case Enum_DARV32Inst.LHU:
                case Enum_DARV32Inst.SB:
                case Enum_DARV32Inst.SH:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every kind here is a two-byte compressed encoding.
        /// </summary>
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
                // Both the op field at bits 0-1 and the funct3 field at bits 13-15 are yielded for
                // every kind.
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

        /// <summary>
        /// Performs no test of its own beyond the fields listed in DecodeBranchs.
        /// </summary>
        public override bool Support(UInt32 data)
        {
            return true;
        }

        public override DARV32Inst Decode(UInt32 data)
        {
            // Stays null for kinds that the switch does not handle.
            DARV32Inst inst = null;
            switch (EInst)
            {
                case Enum_DARV32Inst.LW:
                // For SW, the register at bits 2-4 is the value being stored, but it is still
                // listed first, ahead of the address operand.
                case Enum_DARV32Inst.SW:
                    {
                        UInt32 offset = 0;

                        // The offset is zero-extended and scaled by 4. For example, bits 10-12 = 1
                        // together with bit 5 set gives 8 + 64 = 72.
                        offset = RV32EncodeBase.FillImme(offset, data, 10, 12, 3, 5);
                        offset = RV32EncodeBase.FillImme(offset, data, 6, 6, 2, 2);
                        offset = RV32EncodeBase.FillImme(offset, data, 5, 5, 6, 6);

                        inst = new DARV32Inst(EInst);
                        // Bits 2-4 give a 3-bit register number, and adding 8 maps it onto x8 to
                        // x15 before RegOfId resolves its name.
                        inst.Operands.Add(RegOfId((int)Belt(data, 2, 4) + 8));
                        // The base register is printed as a raw x number: 3-bit field plus 8, so
                        // x8 to x15.
                        inst.Operands.Add(string.Format("[x{0}, #{1}]", Belt(data, 7, 9) + 8, offset));
                    }
                    break;
                case Enum_DARV32Inst.FLW:
                case Enum_DARV32Inst.FLD:
                case Enum_DARV32Inst.FSW:
                case Enum_DARV32Inst.FSD:
                    {
                        UInt32 offset = 0;

                        // For all four float kinds, bits 10-12 fill offset bits 3-5.
                        offset = RV32EncodeBase.FillImme(offset, data, 10, 12, 3, 5);
                        if (EInst == Enum_DARV32Inst.FLD || EInst == Enum_DARV32Inst.FSD)
                        {
                            // For the 8-byte kinds, bits 5-6 become offset bits 6-7, so offsets
                            // are multiples of 8 from 0 to 248. For example, bits 10 and 6 set
                            // give 8 + 128 = 136.
                            offset = RV32EncodeBase.FillImme(offset, data, 5, 6, 6, 7);
                        }
                        else
                        {
                            // The 4-byte float kinds reuse the LW and SW layout, giving multiples
                            // of 4 from 0 to 124.
                            offset = RV32EncodeBase.FillImme(offset, data, 6, 6, 2, 2);
                            offset = RV32EncodeBase.FillImme(offset, data, 5, 5, 6, 6);
                        }

                        inst = new DARV32Inst(EInst);
                        // Adding 8 maps the short field to the x8 to x15 range, and adding 32
                        // moves it into the floating-point bank.
                        inst.Operands.Add(RegOfId((int)Belt(data, 2, 4) + 8 + 32));
                        // Uses the same base register and decimal offset format as the integer
                        // case, for example "[x9, #136]".
                        inst.Operands.Add(string.Format("[x{0}, #{1}]", Belt(data, 7, 9) + 8, offset));
                    }
                    break;
                default:
                    break;
            }
            // Returns null for any kind outside the two handled groups.
            return inst;
        }
    }
}
