/*
 * Encodes the 32-bit conversions from a single or double float register to an integer register,
 * signed or unsigned. It uses funct7 96 or 97 where RV32FCVTSW uses 104 or 105, and the register
 * kinds are swapped. For the same instruction kind, the two classes therefore accept disjoint
 * operand lists, and the registry ends up with whichever one matches. Write uses the same field
 * positions as that class.
 */
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    public class RV32FCVTWS : RV32EncodeBase
    {
        private bool valid;
        private int funct7;
        private int funct5;
        private int funct3;
        private bool funct3_rm;
        private int opcode;
        public RV32FCVTWS (
            Enum_DARV32Inst _einst
        ) : base(_einst)
        {
            this.opcode = 83;
            switch (EInst) {
                case Enum_DARV32Inst.FCVT:
                    { //FCVT.W.S - 浮点数[1100 00 0000 (00000) (rm) src dest 1010 011]
                        valid = true;
                        funct3 = 7;
                        funct3_rm = true;
                        funct5 = 0;
                        funct7 = 96;
                        break;
                    }
                // funct7 97 selects a double source and 96 a single; funct5 1 in the next two
                // cases asks for an unsigned result.
                case Enum_DARV32Inst.FCVTD:
                    { //FCVT.W.D - 浮点数[1100 01 0000 (00000) (rm) src dest 1010 011]
                        valid = true;
                        funct3 = 7;
                        funct3_rm = true;
                        funct5 = 0;
                        funct7 = 97;
                        break;
                    }
                case Enum_DARV32Inst.FCVTU:
                    { //FCVT.WU.S - 浮点数[1100 00 0000 (00001) (rm) src dest 1010 011]
                        valid = true;
                        funct3 = 7;
                        funct3_rm = true;
                        funct5 = 1;
                        funct7 = 96;
                        break;
                    }
                case Enum_DARV32Inst.FCVTUD:
                    { //FCVT.WU.D - 浮点数[1100 01 0000 (00001) (rm) src dest 1010 011]
                        valid = true;
                        funct3 = 7;
                        funct3_rm = true;
                        funct5 = 1;
                        funct7 = 97;
                        break;
                    }
            }
        }
        public override int BytesCount {
            get {
                return 4;
            }
        }
        public override bool Valid()
        {
            return valid;
        }
        public override bool Support(DARV32Inst inst)
        {
            if (!valid) {
                return false;
            }
            if (!((inst?.E) == (Enum_DARV32Inst?)EInst)) {
                return false;
            }
            if (inst.Details.Count != 2) {
                return false;
            }
            if (!(inst.Details[0] is DARV32Reg)) {
                return false;
            }
            if (!(inst.Details[1] is DARV32Reg)) {
                return false;
            }
            var reg1 = (DARV32Reg)inst.Details[0];
            var reg2 = (DARV32Reg)inst.Details[1];
            
            // The destination must be an X register and the source an F register, the reverse of
            // the integer-to-float form.
            if (reg1.E != Enum_RV32Register.X) {
                return false;
            }

            if (reg2.E != Enum_RV32Register.F) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// The casts assume Support has already passed. Example "fcvt x3, f4": 0xC0000000 (funct7
        /// 96) | 0x20000 (f4 in 19:15) | 0x7000 (funct3) | 0x180 (x3 in 11:7) | 0x53 = 0xC00271D3.
        /// </summary>
        public override bool Write(DARV32Inst inst, System.IO.Stream s)
        {
            uint bin = 0;
            bin = Fill(bin, this.opcode, 0, 6);
            bin = Fill(bin, this.funct3, 12, 14);
            bin = Fill(bin, this.funct5, 20, 24);
            bin = Fill(bin, this.funct7, 25, 31);
            var reg1 = (DARV32Reg)inst.Details[0];
            var reg2 = (DARV32Reg)inst.Details[1];
            bin = Fill(bin, reg1.Index, 7, 11);
            bin = Fill(bin, reg2.Index, 15, 19);
            inst.Data = bin;
            // With a stream the word is emitted low byte first, D3 71 02 C0 for that example;
            // without one, only inst.Data is set.
            if (s != null) {
                for (var i = 0; i < 4; i++) {
                    s.WriteByte((byte)(bin >> i * 8));
                }
            }
            return true;
        }
    }
}
