/*
 * Encodes the two-byte load and store forms written as "reg, offset(base)", where both registers
 * must have index 8-15. The constructor picks op and funct3 per mnemonic and sets valid. Support
 * checks the operand shape, register kinds and ranges, and the offset. Write assumes Support
 * already passed: it packs op, funct3, both register fields and the scattered offset bits into a
 * 16-bit word, stores the word in inst.Data and, when given a stream, writes it there. Write casts
 * operands without checking, so callers must call Support first.
 */
using Draverio.Common;
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// 常规型-载入存储型
    /// </summary>
    public class RV32CL : RV32EncodeBase
    {
        /// <summary>
        /// LBU, LHU, SB and SH leave this false, so they are never encoded here.
        /// </summary>
        private bool valid;
        /// <summary>
        /// op is 0b00 for every mnemonic accepted here, so funct3 alone tells the six apart.
        /// </summary>
        private int op;
        private int funct3;

        public RV32CL(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (this.EInst)
            {
                // LW here takes any base register with index 8-15; the sp-relative LW is encoded
                // by RV32CI instead.
                case Enum_DARV32Inst.LW:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b010;
                    break;
                case Enum_DARV32Inst.SW:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b110;
                    break;
                case Enum_DARV32Inst.FLD:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b001;
                    break;
                case Enum_DARV32Inst.FLW:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b011;
                    break;
                case Enum_DARV32Inst.FSD:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b101;
                    break;
                case Enum_DARV32Inst.FSW:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b111;
                    break;
                case Enum_DARV32Inst.LBU:
                case Enum_DARV32Inst.LHU:
                case Enum_DARV32Inst.SB:
                case Enum_DARV32Inst.SH:
                    break;
            }
        }

        public override int BytesCount { get { return 2; } }

        public override bool Valid() { return valid; }
        /// <summary>
        /// Accepts "reg, offset(base)" where both registers are x8-x15 (or f8-f15 for the float
        /// forms) and the offset is unsigned, checked as CheckUImme(offset, 2, 6), or
        /// CheckUImme(offset, 3, 7) for FLD and FSD.
        /// </summary>
        public override bool Support(DARV32Inst inst)
        {
            if (!valid) { return false; }

            // A null inst makes inst?.E null, which never equals EInst, so null is rejected before
            // Details is read.
            if (inst?.E != this.EInst) { return false; }

            switch (this.EInst)
            {
                case Enum_DARV32Inst.LW:
                case Enum_DARV32Inst.FLW:
                case Enum_DARV32Inst.FLD:
                case Enum_DARV32Inst.SW:
                case Enum_DARV32Inst.FSW:
                case Enum_DARV32Inst.FSD:
                    {
                        // Exactly two operands: the data register first, then the address operand.
                        if (inst.Details.Count != 2) { return false; }

                        if (inst.Details[0] is DARV32Reg) { }
                        else { return false; }
                        if (inst.Details[1] is DARV32AAO) { }
                        else { return false; }

                        DARV32Reg rx = (DARV32Reg)inst.Details[0];
                        DARV32AAO aa = (DARV32AAO)inst.Details[1];
                        // The data register must be an X register for LW and SW and an F register
                        // for the four float forms.
                        switch (this.EInst)
                        {
                            case Enum_DARV32Inst.LW:
                            case Enum_DARV32Inst.SW:
                                {
                                    if (rx.E == Enum_RV32Register.X) { }
                                    else { return false; }
                                    break;
                                }
                            case Enum_DARV32Inst.FLW:
                            case Enum_DARV32Inst.FLD:
                            case Enum_DARV32Inst.FSW:
                            case Enum_DARV32Inst.FSD:
                                {
                                    if (rx.E == Enum_RV32Register.F) { }
                                    else { return false; }
                                    break;
                                }
                        }
                        // Both register fields are three bits wide, so only indexes 8-15 fit;
                        // Write subtracts 8.
                        if (rx.Index >= 8) { }
                        else { return false; }
                        if (rx.Index < 16) { }
                        else { return false; }

                        if (aa.Bas is DARV32Reg) { }
                        else { return false; }

                        if (aa.Ofs is DARV32Imm) { }
                        else { return false; }
                        DARV32Reg rb = (DARV32Reg)aa.Bas;
                        DARV32Imm imme = (DARV32Imm)aa.Ofs;
                        // The base register must be an X register even for the float forms.
                        if (rb.E == Enum_RV32Register.X) { }
                        else { return false; }
                        if (rb.Index >= 8) { }
                        else { return false; }
                        if (rb.Index < 16) { }
                        else { return false; }

                        // FLD and FSD take 8-byte scaled offsets; the word forms take 4-byte ones.
                        bool dbl = this.EInst == Enum_DARV32Inst.FLD || this.EInst == Enum_DARV32Inst.FSD;
                        // The bit ranges passed to CheckUImme are the offset bits Write copies:
                        // bits 2-6 for the word forms and bits 3-7 for FLD and FSD.
                        if (dbl ? RV32EncodeBase.CheckUImme((uint)imme.Value, 3, 7) : RV32EncodeBase.CheckUImme((uint)imme.Value, 2, 6)) { }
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
                case Enum_DARV32Inst.LW:
                case Enum_DARV32Inst.FLW:
                case Enum_DARV32Inst.FLD:
                case Enum_DARV32Inst.SW:
                case Enum_DARV32Inst.FSW:
                case Enum_DARV32Inst.FSD:
                    {
                        // Worked example: LW with data register index 9, base index 10 and offset
                        // 4 gives 0x4000 (funct3) + 0x100 (base 2 in bits 7-9) + 0x40 (offset bit
                        // 2) + 0x4 (data 1 in bits 2-4) = 0x4144.
                        DARV32Reg rx = (DARV32Reg)inst.Details[0];
                        DARV32AAO aa = (DARV32AAO)inst.Details[1];
                        DARV32Reg rb = (DARV32Reg)aa.Bas;
                        DARV32Imm imme = (DARV32Imm)aa.Ofs;

                        uint imme2 = (uint)imme.Value;
                        // Base register index minus 8 goes to bits 7-9, data register index minus
                        // 8 to bits 2-4.
                        source = RV32EncodeBase.Fill(source, rb.Index - 8, 7, 9);
                        // The -8 maps indexes 8-15 onto 0-7; for example, index 15 becomes 7,
                        // which fills all three bits.
                        source = RV32EncodeBase.Fill(source, rx.Index - 8, 2, 4);
                        // Offset bits 5:3 go to 12:10, bit 2 to 6, bit 6 to 5. Example: offset 4
                        // sets only bit 6. For FLD and FSD, bits 7:6 go to 6:5 instead.
                        source = RV32EncodeBase.FillImme(source, imme2, 3, 5, 10, 12);
                        if (this.EInst == Enum_DARV32Inst.FLD || this.EInst == Enum_DARV32Inst.FSD)
                        {
                            // Example: offset 64 sets word bit 5, and offset 128 sets word bit 6.
                            source = RV32EncodeBase.FillImme(source, imme2, 6, 7, 5, 6);
                        }
                        else
                        {
                            // Example: offset 68 (0b1000100) sets word bits 6 and 5 here and
                            // leaves bits 12-10 clear, because its bits 5:3 are zero.
                            source = RV32EncodeBase.FillImme(source, imme2, 2, 2, 6, 6);
                            source = RV32EncodeBase.FillImme(source, imme2, 6, 6, 5, 5);
                        }
                    }
                    break;
            }
            // inst.Data is set even when no stream is given, so a null stream can be passed just
            // to compute the encoding.
            inst.Data = source;
            if (s != null)
            {
                // Shifting by 0 and then by 8 writes the low byte first and the high byte second.
                for (int i = 0; i < this.BytesCount; i++) { s.WriteByte((byte)(source >> i * 8)); }
            }
            // This method has no failure path, so it always returns true.
            return true;
        }

    }
}
