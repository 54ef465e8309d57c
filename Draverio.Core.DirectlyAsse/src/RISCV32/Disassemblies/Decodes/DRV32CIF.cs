/*
 * Decodes the 16-bit stack-pointer-relative float loads FLW and FLD into a DARV32Inst. The
 * constructor picks the op and funct3 codes for the requested kind. DecodeBranchs publishes those
 * codes as fixed bit-range values, and Valid reports whether the kind is handled at all. Decode
 * then rebuilds the unsigned offset from scattered immediate bits and emits the destination float
 * register followed by a "[sp, #offset]" operand.
 */
using Draverio.Core.DirectlyAsse;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    /// <summary>
    /// Decode CIF
    /// </summary>
    public class DRV32CIF : RV32DecodeBase
    {
        /// <summary>
        /// Stays false unless the constructor recognises the kind, and in that case op and funct3
        /// also stay 0.
        /// </summary>
        private bool valid;
        private int op;
        private int funct3;

        /// <summary>
        /// Float loads relative to the stack pointer. Kinds other than FLW and FLD stay invalid.
        /// </summary>
        public DRV32CIF(Enum_DARV32Inst _einst)
            : base(_einst)
        {

            switch (EInst)
            {
                case Enum_DARV32Inst.FLW:
                    valid = true;
                    op = 0b10;
                    funct3 = 0b011;
                    break;
                case Enum_DARV32Inst.FLD:
                    valid = true;
                    op = 0b10;
                    funct3 = 0b001;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Compressed encodings take two bytes, whatever the kind.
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
                // One branch object is filled and yielded per field. The first pins the two low
                // bits to op, which is 0b10 for both handled kinds.
                var branch = new RV32DecodeBranch();

                {
                    branch.Bit0 = 0;
                    branch.Bit1 = 1;
                    branch.Binary = (UInt32)op;

                    yield return branch;
                }
                // EInst is never ADD here, so the funct3 branch is always yielded.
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
        /// No check is made here beyond the fields that DecodeBranchs publishes.
        /// </summary>
        public override bool Support(UInt32 data)
        {
            return true;
        }

        public override DARV32Inst Decode(UInt32 data)
        {
            // Stays null for any kind other than FLW or FLD, and that null is returned.
            DARV32Inst inst = null;
            switch (EInst)
            {
                case Enum_DARV32Inst.FLW:
                case Enum_DARV32Inst.FLD:
                    {
                        UInt32 offset = 0;

                        // FLW uses the same scaled-by-4 layout as the integer stack-pointer load,
                        // zero-extended, with offsets 0 to 252; FLD scales by 8, with offsets 0 to 504.
                        if (EInst == Enum_DARV32Inst.FLD)
                        {
                            // For FLD, bit 12 becomes offset bit 5, bits 5-6 become bits 3-4, and
                            // bits 2-4 become bits 6-8. For example, bit 12 and bit 2 set give 32
                            // + 64 = 96.
                            offset = RV32EncodeBase.FillImme(offset, data, 12, 12, 5, 5);
                            offset = RV32EncodeBase.FillImme(offset, data, 5, 6, 3, 4);
                            offset = RV32EncodeBase.FillImme(offset, data, 2, 4, 6, 8);
                        }
                        else
                        {
                            offset = RV32EncodeBase.FillImme(offset, data, 12, 12, 5, 5);
                            // For FLW, bits 4-6 land in offset bits 2-4 and bits 2-3 land in bits
                            // 6-7. For example, bit 4 and bit 3 set give 4 + 128 = 132.
                            offset = RV32EncodeBase.FillImme(offset, data, 4, 6, 2, 4);
                            offset = RV32EncodeBase.FillImme(offset, data, 2, 3, 6, 7);
                        }

                        inst = new DARV32Inst(EInst);
                        // Adding 32 selects the floating-point register bank in RegOfId.
                        inst.Operands.Add(RegOfId((int)Belt(data, 7, 11) + 32));
                        // The offset is printed in decimal, so an FLD with offset 96 shows as
                        // "[sp, #96]".
                        inst.Operands.Add(string.Format("[sp, #{0}]", offset));
                    }
                    break;
                default:
                    break;
            }
            return inst;
        }
    }
}
