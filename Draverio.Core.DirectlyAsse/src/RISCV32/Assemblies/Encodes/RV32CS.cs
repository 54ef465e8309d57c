/*
 * Encodes the register-to-register compressed AND, OR, XOR and SUB into one 16-bit halfword, for
 * operands in x8 through x15 only. The constructor sets the funct2 value for each instruction, and
 * Valid reports whether the instruction was one of the four, so the base registry keeps only those
 * instances. Support accepts two operands, or three whose first two are the same register. Write
 * then packs the destination and the last operand into 3-bit fields and stores the result in
 * inst.Data.
 */
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    public class RV32CS : RV32EncodeBase
    {
        private bool valid;
        private int op;
        private int funct6;
        private int funct2;

        public RV32CS (
            Enum_DARV32Inst _einst
        ) : base(_einst)
        {
            // op = 1 in bits 1:0 and funct6 = 35 in bits 15:10 are the same for all four
            // instructions; only funct2 tells them apart.
            op = 1;
            switch (EInst) {
                case Enum_DARV32Inst.AND:
                    {
                        valid = true;
                        funct6 = 35;
                        funct2 = 3;
                        break;
                    }
                case Enum_DARV32Inst.OR:
                    {
                        valid = true;
                        funct6 = 35;
                        funct2 = 2;
                        break;
                    }
                case Enum_DARV32Inst.XOR:
                    {
                        valid = true;
                        funct6 = 35;
                        funct2 = 1;
                        break;
                    }
                case Enum_DARV32Inst.SUB:
                    {
                        valid = true;
                        funct6 = 35;
                        funct2 = 0;
                        break;
                    }
            }
        }
        public override bool Valid()
        {
            return valid;
        }
        public override int BytesCount {
            get {
                return 2;
            }
        }
        public override bool Support(DARV32Inst inst)
        {
            if (!valid) {
                return false;
            }
            if (!((inst?.E) == (Enum_DARV32Inst?)EInst)) {
                return false;
            }
            if (inst.Details.Count < 2) {
                return false;
            }
            if (inst.Details.Count > 3) {
                return false;
            }
            // The 16-bit form has one field for both the destination and the first source, so they
            // must be equal: "and x9, x9, x10" passes, while "and x9, x11, x10" is rejected.
            if (inst.Details.Count == 3) {
                if (!(inst.Details[0] is DARV32Reg)) {
                    return false;
                }

                if (!(inst.Details[1] is DARV32Reg)) {
                    return false;
                }

                if (!inst.Details[0].Equals(inst.Details[1])) {
                    return false;
                }
            }
            
            if (!(inst.Details.FirstOrDefault() is DARV32Reg)) {
                return false;
            }

            if (!(inst.Details.LastOrDefault() is DARV32Reg)) {
                return false;
            }

            var reg1 = (DARV32Reg)inst.Details.FirstOrDefault();
            var reg2 = (DARV32Reg)inst.Details.LastOrDefault();
            
            if (reg1.E != Enum_RV32Register.X) {
                return false;
            }

            if (reg2.E != Enum_RV32Register.X) {
                return false;
            }

            // A 3-bit field can only name x8..x15 (stored as index minus 8), so any index outside
            // 8..15 rules this form out and leaves the caller to try other encoders.
            if (reg1.Index < 8) {
                return false;
            }

            if (reg1.Index >= 16) {
                return false;
            }

            if (reg2.Index < 8) {
                return false;
            }

            if (reg2.Index >= 16) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Operands are cast without checks, so this relies on Support having accepted inst.
        /// Example "and x9, x9, x10": 0x8C00 (funct6) | 0x80 (9 - 8 = 1 in bits 9:7) | 0x60 (funct2
        /// 3) | 0x08 (10 - 8 = 2 in bits 4:2) | 0x01 (op) = 0x8CE9.
        /// </summary>
        public override bool Write(DARV32Inst inst, System.IO.Stream s)
        {
            uint bin = 0;
            bin = Fill(bin, this.op, 0, 1);
            bin = Fill(bin, this.funct6, 10, 15);
            bin = Fill(bin, this.funct2, 5, 6);
            var reg1 = (DARV32Reg)inst.Details.FirstOrDefault();
            var reg2 = (DARV32Reg)inst.Details.LastOrDefault();
            bin = Fill(bin, (reg1.Index - 8), 7, 9);
            bin = Fill(bin, (reg2.Index - 8), 2, 4);
            inst.Data = bin;
            // Without a stream only inst.Data is set; with one, the halfword goes out low byte
            // first, 0xE9 then 0x8C for that example.
            if (s != null) {
                for (var i = 0; i < 2; i++) {
                    s.WriteByte((byte)(bin >> i * 8));
                }
            }
            return true;
        }
    }
}
