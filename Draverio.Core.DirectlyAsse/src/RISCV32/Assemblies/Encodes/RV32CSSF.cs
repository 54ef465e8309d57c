/*
 * Builds a 16-bit store of a float register to an sp-based address, with one instance per
 * instruction kind. Only FSW and FSD set valid, so the base registry keeps those two. Both share
 * op = 2 and differ in funct3 and in how their offset is scaled. Support requires a float register
 * followed by a base-plus-offset operand whose base prints as "sp" and whose offset passes the
 * width check. Write relies on those checks and casts the operands directly.
 */
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// Encodes the stack-relative compressed float stores FSW and FSD into 16 bits, FSW with the
    /// same layout as the integer SW form.
    /// </summary>
    public class RV32CSSF : RV32EncodeBase
    {
        private bool valid;
        private int op;
        private int funct3;

        public RV32CSSF (
            Enum_DARV32Inst _einst
        ) : base(_einst)
        {
            switch (EInst) {
                case Enum_DARV32Inst.FSW:
                    {
                        valid = true;
                        op = 2;
                        funct3 = 7;
                        break;
                    }
                case Enum_DARV32Inst.FSD:
                    {
                        valid = true;
                        op = 2;
                        funct3 = 5;
                        break;
                    }
            }
        }
        public override int BytesCount {
            get {
                return 2;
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
                case Enum_DARV32Inst.FSW:
                case Enum_DARV32Inst.FSD:
                    {
                        if (inst.Details.Count != 2) {
                            return false;
                        }
                        if (!(inst.Details[0] is DARV32Reg)) {
                            return false;
                        }
                        if (!(inst.Details[1] is DARV32AAO)) {
                            return false;
                        }
                        var reg = (DARV32Reg)inst.Details[0];
                        var aao = (DARV32AAO)inst.Details[1];
                        // Only F registers are taken here; a source in an X register is left for
                        // other encoders such as the integer SW form.
                        if (reg.E != Enum_RV32Register.F) {
                            return false;
                        }
                        if (!(aao.Bas is DARV32Reg)) {
                            return false;
                        }
                        if ((aao.Bas.ToString() != "sp")) {
                            return false;
                        }
                        if (!(aao.Ofs is DARV32Imm)) {
                            return false;
                        }
                        // FSW takes a multiple of 4 in 0..252; FSD takes a multiple of 8 in
                        // 0..504, since doubles are 8 bytes wide.
                        var isDouble = EInst == Enum_DARV32Inst.FSD;
                        // Example: FSD with offset 72 passes because it is a multiple of 8 below
                        // 512, while FSD with offset 4 fails because bit 2 lies outside 3..8. FSW
                        // with offset 4 passes.
                        if (!CheckUImme((uint)(((DARV32Imm)aao.Ofs).Value), isDouble ? 3 : 2, isDouble ? 8 : 7)) {
                            return false;
                        }
                        return true;
                    }
            }
            return base.Support(inst);
        }
        public override bool Write(DARV32Inst inst, System.IO.Stream s)
        {
            uint bin = 0;
            bin = Fill(bin, this.op, 0, 1);
            bin = Fill(bin, this.funct3, 13, 15);
            switch (EInst) {
                case Enum_DARV32Inst.FSW:
                case Enum_DARV32Inst.FSD:
                    {
                        var reg = (DARV32Reg)inst.Details[0];
                        var imme = (uint)(((DARV32Imm)((DARV32AAO)inst.Details[1]).Ofs).Value);
                        // The source register index fills bits 6:2 unchanged, since this form
                        // allows all 32 float registers.
                        bin = Fill(bin, reg.Index, 2, 6);
                        // FSW splits the offset the same way as the SW form: bits 5:2 go to 12:9 and
                        // bits 7:6 go to 8:7. FSD puts bits 5:3 in 12:10 and bits 8:6 in 9:7.
                        if (EInst == Enum_DARV32Inst.FSD) {
                            bin = FillImme(bin, imme, 3, 5, 10, 12);
                            bin = FillImme(bin, imme, 6, 8, 7, 9);
                        } else {
                            bin = FillImme(bin, imme, 2, 5, 9, 12);
                            bin = FillImme(bin, imme, 6, 7, 7, 8);
                        }
                        break;
                    }
            }
            inst.Data = bin;
            // A null stream only sets inst.Data; otherwise the low byte is written first.
            if (s != null) {
                for (var i = 0; i < 2; i++) {
                    s.WriteByte((byte)(bin >> i * 8));
                }
            }
            return true;
        }
    }
}
