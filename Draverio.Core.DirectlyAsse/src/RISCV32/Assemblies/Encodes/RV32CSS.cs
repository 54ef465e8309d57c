/*
 * Encodes SW with a stack-pointer base as a 16-bit store that keeps the full 5-bit source register
 * index and a scaled unsigned offset. Only SW makes the constructor set valid, so the base
 * registry keeps just that instance. Support checks the operand shapes and the offset range. Write
 * then builds the halfword into inst.Data and, when a stream is given, writes it out.
 */
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    public class RV32CSS : RV32EncodeBase
    {
        private bool valid;
        private int op;
        private int funct3;

        public RV32CSS (
            Enum_DARV32Inst _einst
        ) : base(_einst)
        {
            switch (EInst) {
                case Enum_DARV32Inst.SW:
                    {
                        valid = true;
                        op = 2;
                        funct3 = 6;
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
            if (EInst == Enum_DARV32Inst.SW) {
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
                if (reg.E != Enum_RV32Register.X) {
                    return false;
                }
                if (!(aao.Bas is DARV32Reg)) {
                    return false;
                }
                // The base register is matched by its text, so only a register that prints as "sp"
                // qualifies.
                if ((aao.Bas.ToString() != "sp")) {
                    return false;
                }
                if (!(aao.Ofs is DARV32Imm)) {
                    return false;
                }
                // The offset may have no bits set outside 2..7, which means a multiple of 4 from 0
                // to 252. A negative offset turns into a large uint and fails. 20 passes; 22 and
                // 256 do not.
                if (!CheckUImme((uint)(((DARV32Imm)aao.Ofs).Value), 2, 7)) {
                    return false;
                }
                return true;
            }
            return base.Support(inst);
        }
        public override bool Write(DARV32Inst inst, System.IO.Stream s)
        {
            uint bin = 0;
            bin = Fill(bin, this.op, 0, 1);
            bin = Fill(bin, this.funct3, 13, 15);
            if (EInst == Enum_DARV32Inst.SW) {
                var reg = (DARV32Reg)inst.Details[0];
                var imme = (uint)(((DARV32Imm)((DARV32AAO)inst.Details[1]).Ofs).Value);
                bin = Fill(bin, reg.Index, 2, 6);
                // Offset bits 5:2 go to 12:9 and bits 7:6 go to 8:7. For "sw x10, 20(sp)" this
                // gives 0xC000 (funct3 6) | 0xA00 (20 >> 2 = 5) | 0x28 (10 in bits 6:2) | 0x2 (op)
                // = 0xCA2A.
                bin = FillImme(bin, imme, 2, 5, 9, 12);
                bin = FillImme(bin, imme, 6, 7, 7, 8);
            }
            inst.Data = bin;
            if (s != null) {
                for (var i = 0; i < 2; i++) {
                    s.WriteByte((byte)(bin >> i * 8));
                }
            }
            return true;
        }
    }
}
