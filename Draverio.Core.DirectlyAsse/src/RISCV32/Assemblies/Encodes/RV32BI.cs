using System;
using System.IO;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// B*I*系列指令《B扩展：opcode = 10 110 11》
    /// </summary>
    public class RV32BI : RV32EncodeBase
    {
        bool valid = false;
        int funct3 = 0;
        int opcode = 0;
        /// <summary>
        /// BBC and BBS share funct3 7; bit 30 tells them apart (0 for BBC, 1 for BBS).
        /// </summary>
        public RV32BI(Enum_DARV32Inst _einst) : base(_einst)
        {
            opcode = 0x5b;
            switch (EInst)
            {
                case Enum_DARV32Inst.BEQC: valid = true; funct3 = 5; break;
                case Enum_DARV32Inst.BNEC: valid = true; funct3 = 6; break;
                case Enum_DARV32Inst.BBC: case Enum_DARV32Inst.BBS: valid = true; funct3 = 7; break;
            }
        }

        /// <summary>
        /// 判定本编码是否有效？
        /// </summary>
        /// <returns></returns>
        public override bool Valid()
        {
            return valid;
        }

        /// <summary>
        /// 判定指令所占字节数
        /// </summary>
        public override int BytesCount
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// 判定是否符合
        /// </summary>
        /// <param name="inst"></param>
        /// <returns></returns>
        public override bool Support(DARV32Inst inst)
        {
            if (!valid)
                return false;
            if (inst?.E != EInst)
                return false;
            if (inst.Details.Count != 3)
                return false;
            if (!(inst.Details[0] is DARV32Reg))
                return false;
            if (!(inst.Details[1] is DARV32Imm))
                return false;
            if (!(inst.Details[2] is DARV32Imm))
                return false;
            var rrs1 = (DARV32Reg)inst.Details[0];
            var imrrs = (DARV32Imm)inst.Details[1];
            // The offset uses the same 13-bit even range as ordinary branches, save BBC and BBS,
            // whose bit 30 holds the test, so theirs is 11-bit; the middle immediate is an
            // unsigned 5-bit field.
            if (!CheckImme(((DARV32Imm)inst.Details[2]).Value, 1, funct3 == 7 ? 10 : 12))
                return false;
            if (!CheckUImme((uint)imrrs.Value, 0, 4))
                return false;
            if (rrs1.E != Enum_RV32Register.X)
                return false;
            return true;
        }

        /// <summary>
        /// 把指令对应的数据输出到输出流中，并存储为编译结果
        /// </summary>
        /// <param name="inst"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public override bool Write(DARV32Inst inst, Stream s)
        {
            UInt32 data = 0u;
            data = Fill(data, opcode, 0, 6);
            data = Fill(data, funct3, 12, 14);
            var rregs = (DARV32Reg)inst.Details[0];
            var imrs = (DARV32Imm)inst.Details[1];
            var imme = (DARV32Imm)inst.Details[2];
            var imme13 = (uint)imme.Value;
            data = FillImme(data, imme13, 12, 12, 31, 31);
            data = FillImme(data, imme13, 5, 10, 25, 30);
            data = FillImme(data, imme13, 1, 4, 8, 11);
            data = FillImme(data, imme13, 11, 11, 7, 7);
            // BBC and BBS: bit 30 is the test (1 for BBS), bit 7 is bit 5 of the bit number.
            if (funct3 == 7)
            {
                data = Fill(data, EInst == Enum_DARV32Inst.BBS ? 1 : 0, 30, 30);
                data = FillImme(data, (uint)imrs.Value, 5, 5, 7, 7);
            }
            data = Fill(data, rregs.Index, 15, 19);
            // The middle immediate takes the place of the rs2 field, bits 20..24.
            data = Fill(data, imrs.Value, 20, 24);
            inst.Data = data;
            if (s != null)
                for (int i = 0; i < 4; i++)
                    s.WriteByte((byte)(data >> (i * 8)));
            return true;
        }
    }
}
