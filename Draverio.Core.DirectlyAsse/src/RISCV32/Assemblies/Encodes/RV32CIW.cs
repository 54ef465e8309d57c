/*
 * Encodes ADD in the form "rd, sp, imm" as a 16-bit instruction that adds a non-zero unsigned
 * immediate to sp and writes the result to a register numbered 8-15. The constructor sets op 00
 * and funct3 000, Support checks the three operands position by position, and Write packs them and
 * emits two bytes low byte first. Write casts without checking, so it relies on Support having
 * accepted the instruction.
 */
using Draverio.Common;
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// 常规型-短型
    /// </summary>
    public class RV32CIW : RV32EncodeBase
    {
        /// <summary>
        /// valid is true only for ADD; any other kind makes Valid report false and Support reject
        /// everything.
        /// </summary>
        private bool valid;
        private int op;
        private int funct3;

        public RV32CIW(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (this.EInst)
            {
                case Enum_DARV32Inst.ADD:
                    valid = true;
                    op = 0b00;
                    funct3 = 0b000;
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
                case Enum_DARV32Inst.ADD:
                    {
                        // Exactly three operands are required: rd, then sp, then the immediate.
                        if (inst.Details.Count != 3) { return false; }

                        for (int i = 0; i < 3; i++)
                        {
                            DARV32DetailItem item = inst.Details[i];
                            switch (i)
                            {
                                case 0:
                                    {
                                        if (item is DARV32Reg) { }
                                        else { return false; }
                                        DARV32Reg rx = (DARV32Reg)item;
                                        if (rx.E == Enum_RV32Register.X) { }
                                        else { return false; }
                                        // The destination field holds only three bits, so only
                                        // register indices 8 through 15 are accepted, and Write
                                        // stores Index - 8.
                                        if (rx.Index >= 8) { }
                                        else { return false; }
                                        if (rx.Index < 16) { }
                                        else { return false; }
                                        break;
                                    }
                                case 1:
                                    {
                                        // sp is matched only by its text form, with no
                                        // register-type check.
                                        if (item.ToString() == "sp") { }
                                        else { return false; }
                                        break;
                                    }
                                case 2:
                                    {
                                        if (item is DARV32Imm) { }
                                        else { return false; }
                                        DARV32Imm ii = (DARV32Imm)item;
                                        // Zero is rejected before the range check.
                                        if (ii.Value == 0) { return false; }
                                        if (RV32EncodeBase.CheckUImme((uint)ii.Value, 2, 9)) { }
                                        else { return false; }
                                        break;
                                    }
                            }
                        }

                        return true;
                    }
                default:
                    return base.Support(inst);
            }
        }
        public override bool Write(DARV32Inst inst, System.IO.Stream s)
        {
            uint source = 0;
            source = RV32EncodeBase.Fill(source, this.op, 0, 1);
            source = RV32EncodeBase.Fill(source, this.funct3, 13, 15);
            switch (this.EInst)
            {
                case Enum_DARV32Inst.ADD:
                    {
                        DARV32Reg rx = (DARV32Reg)inst.Details[0];
                        DARV32Imm ii = (DARV32Imm)inst.Details[2];
                        uint imme = (uint)ii.Value;
                        // Example: rd index 9 and immediate 16 store rd' = 1 in bits 2-4 (0x4),
                        // and immediate bit 4 lands in bit 11 (0x800), so the halfword is 0x0804.
                        source = RV32EncodeBase.Fill(source, rx.Index - 8, 2, 4);
                        // Immediate bits 5:4 go to 12:11, 9:6 to 10:7, bit 2 to 6, and bit 3 to 5;
                        // bits 1:0 are not stored.
                        source = RV32EncodeBase.FillImme(source, imme, 4, 5, 11, 12);
                        source = RV32EncodeBase.FillImme(source, imme, 6, 9, 7, 10);
                        source = RV32EncodeBase.FillImme(source, imme, 2, 2, 6, 6);
                        source = RV32EncodeBase.FillImme(source, imme, 3, 3, 5, 5);
                        break;
                    }
            }
            // Data is set even when the stream is null, which only skips the byte output.
            inst.Data = source;
            if (s != null)
            {
                for (int i = 0; i < this.BytesCount; i++) { s.WriteByte((byte)(source >> i * 8)); }
            }
            return true;
        }
    }
}
