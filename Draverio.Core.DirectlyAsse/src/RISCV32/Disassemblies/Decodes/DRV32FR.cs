/*
 * Decodes the 4-byte register-to-register float operations that share one opcode and are told
 * apart by funct7 and, for some, by funct3. The constructor picks funct7 and funct3 for each
 * instruction kind. For the arithmetic and square-root kinds it also sets funct3_rm, which leaves
 * bits 12..14 unmatched. DecodeBranchs turns these fields into bit-range checks, and Support adds
 * the square-root check on bits 20..24. Decode then chooses which of the three register fields to
 * print and whether each is an integer or a float register.
 */
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32FR : RV32DecodeBase
    {
        private bool valid;
        private int funct7;
        private int funct3;
        /// <summary>
        /// When this is true, DecodeBranchs omits the funct3 branch, so every value of bits 12..14
        /// matches. The funct3 of 7 stored alongside it is then never emitted.
        /// </summary>
        private bool funct3_rm;
        private int opcode;
        public DRV32FR(Enum_DARV32Inst _einst) : base(_einst)
        {
            // Every kind in this decoder shares this opcode in bits 0..6.
            opcode = 83;

            // Each matched kind sets valid. The single- and double-precision forms of one
            // operation differ by one in funct7: 0/1, 4/5, 8/9, 12/13, 44/45, 80/81, 16/17, 20/21
            // and 112/113.
            switch (EInst)
            {
                case Enum_DARV32Inst.ADD:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 0;
                    break;
                case Enum_DARV32Inst.FADDD:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 1;
                    break;
                case Enum_DARV32Inst.SUB:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 4;
                    break;
                case Enum_DARV32Inst.FSUBD:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 5;
                    break;
                case Enum_DARV32Inst.MUL:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 8;
                    break;
                case Enum_DARV32Inst.FMULD:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 9;
                    break;
                case Enum_DARV32Inst.DIV:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 12;
                    break;
                // FSQRT uses funct7 44 and FSQRTD uses 45. Support requires bits 20..24 to be zero
                // for both.
                case Enum_DARV32Inst.FSQRT:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 44;
                    break;
                case Enum_DARV32Inst.FDIVD:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 13;
                    break;
                case Enum_DARV32Inst.FSQRTD:
                    valid = true;
                    funct3 = 7;
                    funct3_rm = true;
                    funct7 = 45;
                    break;
                // Comparisons keep funct3 as a selector. With funct7 80, or 81 for double, funct3
                // values 2, 1 and 0 pick EQ, LT and LE.
                case Enum_DARV32Inst.EQ:
                    valid = true;
                    funct3 = 2;
                    funct7 = 80;
                    break;
                case Enum_DARV32Inst.LT:
                    valid = true;
                    funct3 = 1;
                    funct7 = 80;
                    break;
                case Enum_DARV32Inst.LE:
                    valid = true;
                    funct3 = 0;
                    funct7 = 80;
                    break;
                case Enum_DARV32Inst.FEQD:
                    valid = true;
                    funct3 = 2;
                    funct7 = 81;
                    break;
                case Enum_DARV32Inst.FLTD:
                    valid = true;
                    funct3 = 1;
                    funct7 = 81;
                    break;
                case Enum_DARV32Inst.FLED:
                    valid = true;
                    funct3 = 0;
                    funct7 = 81;
                    break;
                // The sign injections share funct7 16, or 17 for double, and are told apart by
                // funct3 0, 1 and 2.
                case Enum_DARV32Inst.FSGNJ:
                    valid = true;
                    funct3 = 0;
                    funct7 = 16;
                    break;
                case Enum_DARV32Inst.FSGNJN:
                    valid = true;
                    funct3 = 1;
                    funct7 = 16;
                    break;
                case Enum_DARV32Inst.FSGNJX:
                    valid = true;
                    funct3 = 2;
                    funct7 = 16;
                    break;
                case Enum_DARV32Inst.FSGNJD:
                    valid = true;
                    funct3 = 0;
                    funct7 = 17;
                    break;
                case Enum_DARV32Inst.FSGNJND:
                    valid = true;
                    funct3 = 1;
                    funct7 = 17;
                    break;
                case Enum_DARV32Inst.FSGNJXD:
                    valid = true;
                    funct3 = 2;
                    funct7 = 17;
                    break;
                // FMIN and FMAX share funct7 20, or 21 for double, and differ only by funct3 0
                // versus 1.
                case Enum_DARV32Inst.FMIN:
                    valid = true;
                    funct3 = 0;
                    funct7 = 20;
                    break;
                case Enum_DARV32Inst.FMIND:
                    valid = true;
                    funct3 = 0;
                    funct7 = 21;
                    break;
                case Enum_DARV32Inst.FMAX:
                    valid = true;
                    funct3 = 1;
                    funct7 = 20;
                    break;
                case Enum_DARV32Inst.FMAXD:
                    valid = true;
                    funct3 = 1;
                    funct7 = 21;
                    break;
                // FCLASS uses funct7 112 with funct3 1, while DRV32FMVXW uses the same funct7 with
                // funct3 0.
                case Enum_DARV32Inst.FCLASS:
                    valid = true;
                    funct3 = 1;
                    funct7 = 112;
                    break;
                case Enum_DARV32Inst.FCLASSD:
                    valid = true;
                    funct3 = 1;
                    funct7 = 113;
                    break;
                // These kinds match no case that sets valid, so the decoder keeps zero fields and
                // Valid returns false.
                case Enum_DARV32Inst.FMADD:
                case Enum_DARV32Inst.FMADDD:
                case Enum_DARV32Inst.FMSUB:
                case Enum_DARV32Inst.FMSUBD:
                case Enum_DARV32Inst.FNMADD:
                case Enum_DARV32Inst.FNMADDD:
                case Enum_DARV32Inst.FNMSUB:
                case Enum_DARV32Inst.FNMSUBD:
                case Enum_DARV32Inst.FCVT:
                case Enum_DARV32Inst.FCVTD:
                case Enum_DARV32Inst.FCVTU:
                case Enum_DARV32Inst.FCVTUD:
                    break;
            }
        }
        public override int BytesCount => 4;
        public override bool Valid()
        {
            return valid;
        }
        public override bool Support(uint data)
        {
            // Square roots accept only words whose bits 20..24 are zero. Any other value is not
            // a square-root word.
            if (EInst == Enum_DARV32Inst.FSQRT || EInst == Enum_DARV32Inst.FSQRTD)
            {
                if (Belt(data, 20, 24) != 0)
                {
                    return false;
                }
            }
            return true;
        }
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                // The same branch object is refilled and yielded up to three times. It carries
                // opcode in bits 0..6, then funct7 in bits 25..31, then funct3 in bits 12..14 only
                // when funct3_rm is false.
                var b = new RV32DecodeBranch();
                b.Bit0 = 0;
                b.Bit1 = 6;
                b.Binary = (uint)opcode;
                yield return b;
                b.Bit0 = 25;
                b.Bit1 = 31;
                b.Binary = (uint)funct7;
                yield return b;
                if (!funct3_rm)
                {
                    b.Bit0 = 12;
                    b.Bit1 = 14;
                    b.Binary = (uint)funct3;
                    yield return b;
                }
            }
        }
        public override DARV32Inst Decode(uint data)
        {
            // Operands are chosen per kind. RegOfId gets the raw field for an integer register and
            // the field plus 32 for a float register.
            var ret = new DARV32Inst(EInst);
            switch (EInst)
            {
                // Comparisons write an integer result register from bits 7..11 and read two float
                // sources from bits 15..19 and 20..24. Fields 5, 1 and 2 give RegOfId(5),
                // RegOfId(33) and RegOfId(34).
                case Enum_DARV32Inst.EQ:
                case Enum_DARV32Inst.LT:
                case Enum_DARV32Inst.LE:
                case Enum_DARV32Inst.FEQD:
                case Enum_DARV32Inst.FLTD:
                case Enum_DARV32Inst.FLED:
                    ret.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                    ret.Operands.Add(RegOfId((int)(Belt(data, 15, 19) + 32)));
                    ret.Operands.Add(RegOfId((int)(Belt(data, 20, 24) + 32)));
                    break;
                // Square roots print only the destination and one source, both float registers.
                // Bits 20..24 are left out, and Support has already required them to be zero.
                case Enum_DARV32Inst.FSQRT:
                case Enum_DARV32Inst.FSQRTD:
                    ret.Operands.Add(RegOfId((int)(Belt(data, 7, 11) + 32)));
                    ret.Operands.Add(RegOfId((int)(Belt(data, 15, 19) + 32)));
                    break;
                // Classification writes an integer register (no +32) and reads one float source.
                case Enum_DARV32Inst.FCLASS:
                case Enum_DARV32Inst.FCLASSD:
                    ret.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
                    ret.Operands.Add(RegOfId((int)(Belt(data, 15, 19) + 32)));
                    break;
                // Every other valid kind, including arithmetic, sign injection and min/max, prints
                // three float registers taken from bits 7..11, 15..19 and 20..24.
                default:
                    ret.Operands.Add(RegOfId((int)(Belt(data, 7, 11) + 32)));
                    ret.Operands.Add(RegOfId((int)(Belt(data, 15, 19) + 32)));
                    ret.Operands.Add(RegOfId((int)(Belt(data, 20, 24) + 32)));
                    break;
            }
            return ret;
        }
    }
}
