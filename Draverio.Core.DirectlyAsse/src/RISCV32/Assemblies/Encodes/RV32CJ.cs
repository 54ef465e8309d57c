/*
 * Encodes J and JAL with a single immediate offset into a 16-bit jump. The constructor chooses op
 * 01 with funct3 101 or 001, Support accepts one immediate passing CheckImme(offset, 1, 11), and
 * Write scatters the offset bits and emits two bytes low byte first. Write casts without checking,
 * so it relies on Support having accepted the instruction.
 */
using Draverio.Common;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// 常规型-被动转移型
    /// </summary>
    public class RV32CJ : RV32EncodeBase
    {
        /// <summary>
        /// Any kind other than J or JAL leaves valid false, so Valid reports false and Support
        /// rejects everything.
        /// </summary>
        private bool valid;
        private int op;
        private int funct3;

        public RV32CJ(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (this.EInst)
            {
                case Enum_DARV32Inst.JAL:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b001;
                    break;
                case Enum_DARV32Inst.J:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b101;
                    break;
            }
        }
        public override int BytesCount { get { return 2; } }

        public override bool Valid() { return valid; }
        public override bool Support(DARV32Inst inst)
        {
            if (!valid) { return false; }

            if (inst?.E != this.EInst) { return false; }

            switch (this.EInst)
            {
                case Enum_DARV32Inst.J:
                case Enum_DARV32Inst.JAL:
                    {
                        // Only a bare offset is accepted; a register or any second operand fails
                        // here.
                        if (inst.Details.Count != 1) { return false; }

                        if (inst.Details[0] is DARV32Imm) { }
                        else { return false; }

                        DARV32Imm imme = (DARV32Imm)inst.Details[0];
                        if (RV32EncodeBase.CheckImme(imme.Value, 1, 11)) { }
                        else { return false; }

                        return true;
                    }
                default:
                    {
                        return base.Support(inst);
                    }
            }
        }
        public override bool Write(DARV32Inst inst, System.IO.Stream s)
        {
            uint source = 0;
            source = RV32EncodeBase.Fill(source, this.op, 0, 1);
            source = RV32EncodeBase.Fill(source, this.funct3, 13, 15);
            switch (this.EInst)
            {
                case Enum_DARV32Inst.J:
                case Enum_DARV32Inst.JAL:
                    {
                        DARV32Imm imme = (DARV32Imm)inst.Details[0];
                        // Casting to uint keeps the two's-complement bits, so a negative offset
                        // still has bit 11 set and places it in bit 12.
                        uint imme2 = (uint)imme.Value;
                        // Offset bits land as 11→12, 4→11, 9:8→10:9, 10→8, 6→7, 7→6, 3:1→5:3 and
                        // 5→2; bit 0 is dropped. Example: J with offset 8 puts offset bit 3 in bit
                        // 5, giving 0xA000 | 0x20 | 0x1 = 0xA021.
                        source = RV32EncodeBase.FillImme(source, imme2, 11, 11, 12, 12);
                        source = RV32EncodeBase.FillImme(source, imme2, 4, 4, 11, 11);
                        source = RV32EncodeBase.FillImme(source, imme2, 8, 9, 9, 10);
                        source = RV32EncodeBase.FillImme(source, imme2, 10, 10, 8, 8);
                        source = RV32EncodeBase.FillImme(source, imme2, 6, 6, 7, 7);
                        source = RV32EncodeBase.FillImme(source, imme2, 7, 7, 6, 6);
                        source = RV32EncodeBase.FillImme(source, imme2, 1, 3, 3, 5);
                        source = RV32EncodeBase.FillImme(source, imme2, 5, 5, 2, 2);
                        break;
                    }
            }
            // Data is always set; a null stream only skips writing the two bytes.
            inst.Data = source;
            if (s != null) { for (int i = 0; i < this.BytesCount; i++) { s.WriteByte((byte)(source >> i * 8)); } }
            return true;
        }
    }
}
