/*
 * Encodes the 32-bit float loads FLW and FLD, which differ only in funct3, from a float
 * destination register and a base-plus-offset operand. Support walks the two operands, treating
 * the last as the address and the other as the destination. Write fills the destination, the base
 * register and the 12-bit signed offset into fields around opcode 7. The result always lands in
 * inst.Data and, when a stream is given, is also written as four bytes, low byte first.
 */
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    public class RV32FI : RV32EncodeBase
    {
        private bool valid;
        private int funct3;
        private int opcode;

        public RV32FI (
            Enum_DARV32Inst _einst
        ) : base(_einst)
        {
            this.opcode = 7;
            switch (EInst) {
                case Enum_DARV32Inst.FLW:
                    { // [iii iiii 0010] imme rs1 0010 rd 0000 111
                        this.valid = true;
                        this.funct3 = 2;
                        break;
                    }
                case Enum_DARV32Inst.FLD:
                    { // [iii iiii 0011] imme rs1 0011 rd 0000 111
                        this.valid = true;
                        this.funct3 = 3;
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
            switch (EInst) {
                case Enum_DARV32Inst.FLW:
                case Enum_DARV32Inst.FLD:
                    {
                        if (inst.Details.Count != 2) {
                            return false;
                        }
                        foreach (var d in inst.Details) {
                            // With exactly two operands, element 1 is checked as the address
                            // operand and element 0 as the destination register.
                            if (d == inst.Details.LastOrDefault()) {
                                if (!(d is DARV32AAO)) {
                                    return false;
                                }
                                var aao = (DARV32AAO)d;
                                if (!(aao.Bas is DARV32Reg)) {
                                    return false;
                                }
                                if (!(aao.Ofs is DARV32Imm)) {
                                    return false;
                                }
                                var reg = (DARV32Reg)aao.Bas;
                                var imme = (DARV32Imm)aao.Ofs;
                                // The base must be an integer register, and the offset must fit a
                                // signed 12-bit field of -2048..2047: 2047 passes and 2048 fails.
                                if (reg.E != Enum_RV32Register.X) {
                                    return false;
                                }
                                if (!CheckImme(imme.Value, 0, 11)) {
                                    return false;
                                }
                            } else {
                                if (!(d is DARV32Reg)) {
                                    return false;
                                }
                                // The destination must be a float register, so "flw x1, 0(x2)" is
                                // refused.
                                if (((DARV32Reg)d).E != Enum_RV32Register.F) {
                                    return false;
                                }
                            }
                        }
                        return true;
                    }
            }
            return false;
        }
        public override bool Write(DARV32Inst inst, System.IO.Stream s)
        {
            uint bin = 0;
            bin = Fill(bin, this.opcode, 0, 6);
            bin = Fill(bin, this.funct3, 12, 14);
            switch (EInst) {
                case Enum_DARV32Inst.FLW:
                case Enum_DARV32Inst.FLD:
                    {
                        // Index 0 gives the destination in bits 11:7; index 1 gives the base in
                        // 19:15 and the offset in 31:20.
                        for (var i = 0; i < 2; i++) {
                            if (i == 1) {
                                var aao = (DARV32AAO)inst.Details[i];
                                var reg = (DARV32Reg)aao.Bas;
                                var imme = (DARV32Imm)aao.Ofs;
                                bin = Fill(bin, reg.Index, 15, 19);
                                // Only the low 12 bits of the offset are kept, so a negative
                                // offset is stored in two's complement. "flw f1, -4(x2)" gives
                                // 0xFFC00000 | 0x10000 | 0x2000 | 0x80 | 0x07 = 0xFFC12087.
                                bin = FillImme(bin, (uint)imme.Value, 0, 11, 20, 31);
                            } else {
                                var reg = (DARV32Reg)inst.Details[i];
                                bin = Fill(bin, reg.Index, 7, 11);
                            }
                        }
                        break;
                    }
            }
            inst.Data = bin;
            if (s != null) {
                for (var i = 0; i < 4; i++) {
                    s.WriteByte((byte)(bin >> i * 8));
                }
            }
            return true;
        }
    }
}
