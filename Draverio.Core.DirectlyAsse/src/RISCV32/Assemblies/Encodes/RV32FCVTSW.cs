/*
 * Encodes the 32-bit conversions from an integer register to a single or double float register,
 * signed or unsigned. The constructor sets funct7 for the target format, and funct5, written into
 * the rs2 slot, selects signed or unsigned. Opcode 83 and funct3 7 are the same for all four.
 * Support accepts only a float destination followed by an integer source. That keeps it apart from
 * RV32FCVTWS, which is registered under the same instruction kinds, and Write places both register
 * indices in 5-bit fields.
 */
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    public class RV32FCVTSW : RV32EncodeBase
    {
        private bool valid;
        private int funct7;
        private int funct5;
        private int funct3;
        private bool funct3_fm;
        private int opcode;

        public RV32FCVTSW (
            Enum_DARV32Inst _einst
        ) : base(_einst)
        {
            // Opcode 83 fills bits 6:0 for all four variants, and funct3 7 goes into bits 14:12.
            this.opcode = 83;
            switch (EInst) {
                case Enum_DARV32Inst.FCVT:
                    { //FCVT.S.W - 浮点数[1110 10 0000 (00000) src (rm) dest 1010 011]
                        valid = true;
                        funct3 = 7;
                        funct3_fm = true;
                        funct5 = 0;
                        funct7 = 104;
                        break;
                    }
                case Enum_DARV32Inst.FCVTD:
                    { //FCVT.D.W - 浮点数[1110 10 0001 (00000) src (rm) dest 1010 011]
                        valid = true;
                        funct3 = 7;
                        funct3_fm = true;
                        funct5 = 0;
                        funct7 = 105;
                        break;
                    }
                case Enum_DARV32Inst.FCVTU:
                    { //FCVT.S.WU - 浮点数[1110 10 0000 (00001) src (rm) dest 1010 011]
                        valid = true;
                        funct3 = 7;
                        funct3_fm = true;
                        funct5 = 1;
                        funct7 = 104;
                        break;
                    }
                case Enum_DARV32Inst.FCVTUD:
                    { //FCVT.D.WU - 浮点数[1110 10 0001 (00001) src (rm) dest 1010 011]
                        valid = true;
                        funct3 = 7;
                        funct3_fm = true;
                        funct5 = 1;
                        funct7 = 105;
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
            
            // Operands run destination then source, so "fcvt f1, x2" passes here, while "fcvt x1,
            // f2" is left for the float-to-integer class.
            if (reg1.E != Enum_RV32Register.F) {
                return false;
            }

            if (reg2.E != Enum_RV32Register.X) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// The casts assume Support has already passed. Example "fcvt f1, x2": 0xD0000000 (funct7
        /// 104) | 0x10000 (x2 in 19:15) | 0x7000 (funct3) | 0x80 (f1 in 11:7) | 0x53 = 0xD00170D3.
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
            // A null stream only sets inst.Data; otherwise four bytes go out low byte first, D3 70
            // 01 D0 for the example.
            if (s != null) {
                for (var i = 0; i < 4; i++) {
                    s.WriteByte((byte)(bin >> i * 8));
                }
            }
            return true;
        }
    }
}
