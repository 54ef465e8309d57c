/*
 * Encodes the 16-bit compressed forms of ADD, SLL, NOP, MOV, LUI and LW into one halfword. The
 * constructor fixes op and funct3 from the instruction kind. Support checks whether a parsed
 * instruction's operands fit this compact form. Write packs the operands and emits two bytes, low
 * byte first. Write casts operands without checking them, so it relies on Support having accepted
 * the same instruction; for ADD it also overwrites the funct3 field before packing, which makes
 * that field per-call state rather than fixed.
 */
using Draverio.Common;
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// 常规型-长度比例限制型
    /// </summary>
    public class RV32CI : RV32EncodeBase
    {
        /// <summary>
        /// valid stays false for any kind the constructor does not list, including
        /// MOV_CONST_ADDRESS and MOV_STRING_ADDRESS, so Valid reports false and Support rejects
        /// every instruction. op goes to bits 0-1 and funct3 to bits 13-15 of the halfword.
        /// </summary>
        private bool valid;
        private int op;
        private int funct3;

        public RV32CI(Enum_DARV32Inst _einst) : base(_einst)
        {
            // The op/funct3 pairs follow the RISC-V C extension: C.ADDI and C.NOP share 01/000,
            // C.SLLI is 10/000, C.LI (used for MOV) is 01/010, C.LUI is 01/011 and C.LWSP is
            // 10/010.
            switch (this.EInst)
            {
                case Enum_DARV32Inst.ADD:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b000;
                    break;
                case Enum_DARV32Inst.SLL:
                    valid = true;
                    op = 0b10;
                    funct3 = 0b000;
                    break;
                case Enum_DARV32Inst.NOP:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b000;
                    break;
                case Enum_DARV32Inst.MOV:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b010;
                    break;
                case Enum_DARV32Inst.MOV_CONST_ADDRESS:
                    break;
                case Enum_DARV32Inst.MOV_STRING_ADDRESS:
                    break;
                case Enum_DARV32Inst.LUI:
                    valid = true;
                    op = 0b01;
                    funct3 = 0b011;
                    break;
                case Enum_DARV32Inst.LW:
                    valid = true;
                    op = 0b10;
                    funct3 = 0b010;
                    break;
            }
        }

        /// <summary>
        /// Every form here is a single 16-bit parcel, so Write emits exactly two bytes.
        /// </summary>
        public override int BytesCount { get { return 2; } }

        public override bool Valid() { return valid; }
        public override bool Support(DARV32Inst inst)
        {
            if (!valid) { return false; }

            // The null-conditional makes a null instruction compare unequal, so it returns false
            // instead of throwing.
            if (inst?.E != this.EInst) { return false; }

            switch (this.EInst)
            {
                case Enum_DARV32Inst.ADD:
                    {
                        // ADD accepts "rd, imm" or "rd, rd, imm". With three operands, the middle
                        // one is checked only by equality with the first.
                        if (inst.Details.Count < 2) { return false; }
                        if (inst.Details.Count > 3) { return false; }

                        if (inst.Details.FirstOrDefault() is DARV32Reg) { }
                        else { return false; }
                        if (inst.Details.LastOrDefault() is DARV32Imm) { }
                        else { return false; }

                        if (inst.Details.Count == 3)
                        {
                            if (inst.Details[0].Equals(inst.Details[1])) { }
                            else { return false; }
                        }

                        DARV32Reg r0 = (DARV32Reg)inst.Details.FirstOrDefault();
                        DARV32Imm i0 = (DARV32Imm)inst.Details.LastOrDefault();
                        if (r0.E == Enum_RV32Register.X) { }
                        else { return false; }
                        uint imme = (uint)i0.Value;
                        // With sp as the destination, the immediate may also pass the CheckImme(…,
                        // 4, 9) test, which Write turns into the stack-adjust form with funct3
                        // 011. Any other register gets only the 0..5 check.
                        if (r0.ToString() == "sp")
                        {
                            if (RV32EncodeBase.CheckImme((int)imme, 0, 5)) { }
                            else if (RV32EncodeBase.CheckImme((int)imme, 4, 9)) { }
                            else { return false; }
                        }
                        else
                        {
                            if (RV32EncodeBase.CheckImme((int)imme, 0, 5)) { }
                            else { return false; }
                        }
                        return true;
                    }
                case Enum_DARV32Inst.NOP:
                    {
                        return true;
                    }
                case Enum_DARV32Inst.LW:
                    {
                        // LW takes exactly "rd, offset(sp)": an X destination, plus an address
                        // operand whose base is sp and whose offset is an immediate accepted by
                        // CheckUImme(offset, 2, 7).
                        if (inst.Details.Count != 2) { return false; }

                        if (inst.Details[0] is DARV32Reg) { }
                        else { return false; }
                        if (inst.Details[1] is DARV32AAO) { }
                        else { return false; }

                        DARV32Reg r0 = (DARV32Reg)inst.Details[0];
                        DARV32AAO aa0 = (DARV32AAO)inst.Details[1];
                        if (r0.E == Enum_RV32Register.X) { }
                        else { return false; }

                        if (aa0.Bas is DARV32Reg) { }
                        else { return false; }
                        if (aa0.Bas.ToString() != "sp") { return false; }

                        if (aa0.Ofs is DARV32Imm) { }
                        else { return false; }

                        DARV32Imm i0 = (DARV32Imm)aa0.Ofs;
                        if (RV32EncodeBase.CheckUImme((uint)i0.Value, 2, 7)) { }
                        else { return false; }

                        return true;
                    }
                default:
                    {
                        // The remaining valid kinds (SLL, MOV, LUI) share the shape "rd, imm" or
                        // "rd, rd, imm". Every operand before the last must be an X register, and
                        // the last must be an immediate.
                        if (inst.Details.Count < 2) { return false; }
                        if (inst.Details.Count > 3) { return false; }

                        for (int i = 0; i < inst.Details.Count; i++)
                        {
                            DARV32DetailItem item = inst.Details[i];
                            if (i == inst.Details.Count - 1)
                            {
                                if (item is DARV32Imm) { }
                                else { return false; }
                                DARV32Imm imme = (DARV32Imm)item;
                                // SLL checks its shift amount as unsigned, while MOV and LUI check
                                // theirs as signed with the same 0..5 arguments.
                                if (this.EInst == Enum_DARV32Inst.SLL)
                                {
                                    if (RV32EncodeBase.CheckUImme((uint)imme.Value, 0, 5)) { }
                                    else { return false; }
                                }
                                else
                                {
                                    // LUI rejects a zero immediate here, and the register branch
                                    // below rejects sp as its destination, so Support returns
                                    // false for both.
                                    if (this.EInst == Enum_DARV32Inst.LUI && imme.Value == 0) { return false; }
                                    if (RV32EncodeBase.CheckImme(imme.Value, 0, 5)) { }
                                    else { return false; }
                                }
                            }
                            else
                            {
                                if (item is DARV32Reg) { }
                                else { return false; }
                                DARV32Reg rx = (DARV32Reg)item;
                                if (this.EInst == Enum_DARV32Inst.LUI && rx.ToString() == "sp") { return false; }
                                if (rx.E == Enum_RV32Register.X) { }
                                else { return false; }
                                // In the three-operand form, the second register must equal the
                                // first.
                                if (i == 1 && inst.Details.Count == 3)
                                {
                                    if (rx.Equals(inst.Details[0])) { }
                                    else { return false; }
                                }
                            }
                        }
                        return true;
                    }
            }
        }

        public override bool Write(DARV32Inst inst, System.IO.Stream s)
        {
            // source accumulates the encoding; only its low two bytes reach the stream.
            uint source = 0;
            bool other_add = false;
            // This pass must run before funct3 is filled at bits 13-15, because for ADD it chooses
            // funct3 and the operand layout from the destination and the immediate.
            switch (this.EInst)
            {
                case Enum_DARV32Inst.ADD:
                    {
                        DARV32Reg rx = (DARV32Reg)inst.Details.FirstOrDefault();
                        DARV32Imm ii = (DARV32Imm)inst.Details.LastOrDefault();

                        uint imme = (uint)ii.Value;
                        if (rx.ToString() == "sp")
                        {
                            // If the immediate passes the 0..5 check, the plain form is kept even
                            // for sp. Only a value that fails it and passes the 4..9 check
                            // switches to funct3 011 with other_add set.
                            if (RV32EncodeBase.CheckImme((int)imme, 0, 5))
                            {
                                other_add = false;
                                funct3 = 0b000;
                            }
                            else if (RV32EncodeBase.CheckImme((int)imme, 4, 9))
                            {
                                other_add = true;
                                funct3 = 0b011;
                            }
                            else { return false; }
                        }
                        else
                        {
                            other_add = false;
                            funct3 = 0b000;
                        }
                        break;
                    }
            }
            // op fills bits 0-1 and funct3 fills bits 13-15. The per-kind cases below fill bits
            // 2-12.
            source = RV32EncodeBase.Fill(source, this.op, 0, 1);
            source = RV32EncodeBase.Fill(source, this.funct3, 13, 15);
            switch (this.EInst)
            {
                case Enum_DARV32Inst.LW:
                    {
                        DARV32Reg rx = (DARV32Reg)inst.Details[0];
                        DARV32AAO ii = (DARV32AAO)inst.Details[1];
                        DARV32Imm i0 = (DARV32Imm)ii.Ofs;

                        uint imme = (uint)i0.Value;
                        // LW puts rd in bits 7-11. Offset bit 5 goes to bit 12, bits 4:2 to 6:4,
                        // and bits 7:6 to 3:2. Example: offset 8 sets only bit 3, which lands in
                        // bit 5; with rd index 10 the halfword is 0x4000 | 0x500 | 0x20 | 0x2 =
                        // 0x4522.
                        source = RV32EncodeBase.Fill(source, rx.Index, 7, 11);
                        source = RV32EncodeBase.FillImme(source, imme, 5, 5, 12, 12);
                        source = RV32EncodeBase.FillImme(source, imme, 2, 4, 4, 6);
                        source = RV32EncodeBase.FillImme(source, imme, 6, 7, 2, 3);
                        break;
                    }
                case Enum_DARV32Inst.ADD:
                    {
                        DARV32Reg rx = (DARV32Reg)inst.Details.FirstOrDefault();
                        DARV32Imm ii = (DARV32Imm)inst.Details.LastOrDefault();

                        uint imme = (uint)ii.Value;
                        if (other_add == false)
                        {
                            // The plain form puts rd in bits 7-11, immediate bit 5 in bit 12, and
                            // bits 4:0 in bits 6:2. LUI and the default case use the same layout.
                            source = RV32EncodeBase.Fill(source, rx.Index, 7, 11);
                            source = RV32EncodeBase.FillImme(source, imme, 5, 5, 12, 12);
                            source = RV32EncodeBase.FillImme(source, imme, 0, 4, 2, 6);
                        }
                        else
                        {
                            // The stack-adjust form hard-wires the register field to 2 instead of
                            // taking it from rx, and scatters immediate bits 9, 4, 6, 8:7 and 5 to
                            // bits 12, 6, 5, 4:3 and 2. Example: an immediate of 64 in this branch
                            // has only bit 6 set, which lands in bit 5, giving 0x6000 | 0x100 |
                            // 0x20 | 0x1 = 0x6121.
                            source = RV32EncodeBase.Fill(source, 0b10, 7, 11);
                            source = RV32EncodeBase.FillImme(source, imme, 9, 9, 12, 12);
                            source = RV32EncodeBase.FillImme(source, imme, 4, 4, 6, 6);
                            source = RV32EncodeBase.FillImme(source, imme, 6, 6, 5, 5);
                            source = RV32EncodeBase.FillImme(source, imme, 7, 8, 3, 4);
                            source = RV32EncodeBase.FillImme(source, imme, 5, 5, 2, 2);
                        }
                        break;
                    }
                case Enum_DARV32Inst.LUI:
                    {
                        DARV32Reg rx = (DARV32Reg)inst.Details.FirstOrDefault();
                        DARV32Imm ii = (DARV32Imm)inst.Details.LastOrDefault();

                        uint imme = ((uint)ii.Value);
                        source = RV32EncodeBase.Fill(source, rx.Index, 7, 11);
                        source = RV32EncodeBase.FillImme(source, imme, 5, 5, 12, 12);
                        source = RV32EncodeBase.FillImme(source, imme, 0, 4, 2, 6);
                        break;
                    }
                // NOP fills nothing beyond op and funct3, so its halfword is 0x0001 and the stream
                // receives 0x01 then 0x00.
                case Enum_DARV32Inst.NOP:
                    {
                        break;
                    }
                // This case covers SLL and MOV. Example: SLL with rd index 10 and shift 3 gives
                // 0x500 | 0xC | 0x2 = 0x050E.
                default:
                    {
                        DARV32Reg rx = (DARV32Reg)inst.Details.FirstOrDefault();
                        DARV32Imm ii = (DARV32Imm)inst.Details.LastOrDefault();

                        uint imme = ((uint)ii.Value);
                        source = RV32EncodeBase.Fill(source, rx.Index, 7, 11);
                        source = RV32EncodeBase.FillImme(source, imme, 5, 5, 12, 12);
                        source = RV32EncodeBase.FillImme(source, imme, 0, 4, 2, 6);
                        break;
                    }
            }
            // Data is set even when no stream is given, so passing null computes the encoding
            // without emitting it.
            inst.Data = source;
            if (s != null)
            {
                // The shift by i * 8 writes the low byte first, then the high byte.
                for (int i = 0; i < this.BytesCount; i++) { s.WriteByte((byte)(source >> i * 8)); }
            }
            return true;
        }



    }
}
