/*
 * Encodes JR, JALR, MOV and ADD as 16-bit register-register instructions, with a 4-bit funct4 in
 * bits 12-15 and two 5-bit register fields in bits 7-11 and 2-6. The constructor picks op 10 and
 * funct4, and Support accepts the operand shapes each kind allows. Write repeats the same shape
 * tests to decide which operands fill the register fields, then emits two bytes low byte first.
 * Write casts without checking, so it must only receive instructions Support accepted. An "add rd,
 * rs, 0" is emitted with MOV's funct4 1000.
 */
using Draverio.Common;
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// 常规型-寄存器型
    /// </summary>
    public class RV32CR : RV32EncodeBase
    {
        /// <summary>
        /// valid stays false for unlisted kinds, so Valid reports false and Support rejects
        /// everything.
        /// </summary>
        private bool valid;
        private int op;
        private int funct4;

        /// <summary>
        /// JR and MOV share funct4 1000, and JALR and ADD share 1001. Within each pair the
        /// encodings differ by bits 2-6, which JR and JALR leave zero and MOV and ADD fill with
        /// their source register.
        /// </summary>
        public RV32CR(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (this.EInst)
            {
                case Enum_DARV32Inst.JR:
                    valid = true;
                    op = 0b10;
                    funct4 = 0b1000;
                    break;
                case Enum_DARV32Inst.JALR:
                    valid = true;
                    op = 0b10;
                    funct4 = 0b1001;
                    break;
                case Enum_DARV32Inst.MOV:
                    valid = true;
                    op = 0b10;
                    funct4 = 0b1000;
                    break;
                case Enum_DARV32Inst.ADD:
                    valid = true;
                    op = 0b10;
                    funct4 = 0b1001;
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
                case Enum_DARV32Inst.JR:
                    {
                        // JR accepts "rs, 0": an X register with a non-zero index followed by a
                        // zero immediate. Nothing is encoded from the immediate.
                        if (inst.Details.Count != 2) { return false; }

                        if (inst.Details[0] is DARV32Reg) { }
                        else { return false; }
                        if (inst.Details[1] is DARV32Imm) { }
                        else { return false; }
                        
                        DARV32Reg rx = (DARV32Reg)inst.Details[0];
                        DARV32Imm imme = (DARV32Imm)inst.Details[1];
                        if (rx.E == Enum_RV32Register.X) { }
                        else { return false; }
                        if (rx.Index != 0) { }
                        else { return false; }
                        if (imme.Value == 0) { }
                        else { return false; }

                        return true;
                    }
                case Enum_DARV32Inst.JALR:
                    {
                        if (inst.Details.Count < 2) { return false; }
                        if (inst.Details.Count > 3) { return false; }

                        DARV32Reg rx; 
                        // Three operands must be "ra, rs, 0", with the first matched only by text;
                        // two operands are "rs, 0". Either way rs must be an X register with a
                        // non-zero index, and the last operand must be a zero immediate.
                        if (inst.Details.Count == 3)
                        {
                            if (inst.Details[0].ToString() == "ra") { }
                            else { return false; }
                            if (inst.Details[1] is DARV32Reg) { }
                            else { return false; }
                            rx = (DARV32Reg)inst.Details[1];
                            if (rx.E == Enum_RV32Register.X) { }
                            else { return false; }
                            if (rx.Index != 0) { }
                            else { return false; }
                        }
                        else
                        {
                            if (inst.Details[0] is DARV32Reg) { }
                            else { return false; }
                            DARV32Reg r1 = (DARV32Reg)inst.Details[0];
                            if (r1.E == Enum_RV32Register.X) { }
                            else { return false; }
                            if (r1.Index != 0) { }
                            else { return false; }
                        }
                        if (inst.Details.LastOrDefault() is DARV32Imm) { }
                        else { return false; }
                        if (((DARV32Imm)inst.Details.LastOrDefault()).Value == 0) { }
                        else { return false; }

                        return true;
                    }
                case Enum_DARV32Inst.MOV:
                case Enum_DARV32Inst.ADD:
                    {
                        // "add rd, rs, 0" with two X registers and a non-zero rs is accepted as a
                        // register copy before the general loop, which would reject the immediate.
                        if (inst.E == Enum_DARV32Inst.ADD && inst.Details.Count == 3
                            && inst.Details[0] is DARV32Reg && inst.Details[1] is DARV32Reg && inst.Details[2] is DARV32Imm)
                        {
                            DARV32Reg r0 = (DARV32Reg)inst.Details[0];
                            DARV32Reg r1 = (DARV32Reg)inst.Details[1];
                            DARV32Imm ii = (DARV32Imm)inst.Details[2];
                            if (r0.E == Enum_RV32Register.X && r1.E == Enum_RV32Register.X && ii.Value == 0 && r1.Index != 0)
                            {
                                return true;
                            }
                        }
                        // In the general form every operand must be an X register, and the last
                        // may not be named zero.
                        foreach (DARV32DetailItem item in inst.Details)
                        {
                            if (item is DARV32Reg) { }
                            else { return false; }
                            if (((DARV32Reg)item).E == Enum_RV32Register.X) { }
                            else { return false; }
                            if (item == inst.Details.LastOrDefault())
                            {
                                if (item.ToString() != "zero") { }
                                else { return false; }
                            }
                        }
                        // With three operands, MOV is refused, and ADD needs "rd, rd, rs" with the
                        // first two equal.
                        if (inst.Details.Count == 3)
                        {
                            if (this.EInst == Enum_DARV32Inst.MOV)
                            {
                                return false;
                            }
                            else
                            {
                                if (inst.Details[0].Equals(inst.Details[1])) { }
                                else { return false; }
                            }
                        }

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
            // funct4 fills bits 12-15 and op fills bits 0-1, leaving bits 2-11 for the two
            // register fields.
            source = RV32EncodeBase.Fill(source, this.funct4, 12, 15);
            switch (this.EInst)
            {
                case Enum_DARV32Inst.JR:
                    {
                        DARV32Reg rx = (DARV32Reg)inst.Details[0];
                        // JR puts its register in bits 7-11 and leaves bits 2-6 zero.
                        source = RV32EncodeBase.Fill(source, rx.Index, 7, 11);
                        break;
                    }
                case Enum_DARV32Inst.JALR:
                    {
                        // Three-operand JALR takes rs from the middle position, because the first
                        // operand is ra.
                        if (inst.Details.Count == 3)
                        {
                            DARV32Reg rx = (DARV32Reg)inst.Details[1];
                            source = RV32EncodeBase.Fill(source, rx.Index, 7, 11);
                        }
                        else
                        {
                            DARV32Reg rx = (DARV32Reg)inst.Details[0];
                            source = RV32EncodeBase.Fill(source, rx.Index, 7, 11);
                        }
                        break;
                    }
                case Enum_DARV32Inst.MOV:
                case Enum_DARV32Inst.ADD:
                    {
                        if (inst.E == Enum_DARV32Inst.ADD && inst.Details.Count == 3
                            && inst.Details[0] is DARV32Reg && inst.Details[1] is DARV32Reg && inst.Details[2] is DARV32Imm)
                        {
                            DARV32Reg r0 = (DARV32Reg)inst.Details[0];
                            DARV32Reg r1 = (DARV32Reg)inst.Details[1];
                            DARV32Imm ii = (DARV32Imm)inst.Details[2];
                            if (r0.E == Enum_RV32Register.X && r1.E == Enum_RV32Register.X && ii.Value == 0)
                            {
                                // The copy form starts over from zero and writes funct4 1000
                                // instead of this encoder's 1001. Example: rd index 10 and rs
                                // index 11 give 0x8000 | 0x500 | 0x2C | 0x2 = 0x852E.
                                source = 0;
                                source = RV32EncodeBase.Fill(source, this.op, 0, 1);
                                source = RV32EncodeBase.Fill(source, 0b1000, 12, 15);
                                source = RV32EncodeBase.Fill(source, r0.Index, 7, 11);
                                source = RV32EncodeBase.Fill(source, r1.Index, 2, 6);
                                break;
                            }
                        }
                        // The last two operands supply the registers, which covers both "mov rd,
                        // rs" and "add rd, rd, rs". Example: ADD with indices 10, 10, 11 gives
                        // 0x9000 | 0x500 | 0x2C | 0x2 = 0x952E.
                        DARV32Reg rx = (DARV32Reg)inst.Details[inst.Details.Count - 2];
                        DARV32Reg ry = (DARV32Reg)inst.Details[inst.Details.Count - 1];
                        source = RV32EncodeBase.Fill(source, rx.Index, 7, 11);
                        source = RV32EncodeBase.Fill(source, ry.Index, 2, 6);
                            break;
                    }
            }
            // Data is set even with a null stream, so the encoding can be computed without writing
            // bytes.
            inst.Data = source;
            if (s != null)
            {
                for (int j = 0; j < this.BytesCount; j++) { s.WriteByte((byte)(source >> j * 8)); }
            }
            return true;
        }

    }
}
