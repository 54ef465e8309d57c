/*
 * Encodes FLD and FLW in their 16-bit stack-pointer-relative load form. The constructor sets op 10
 * and funct3 001 or 011, Support validates the operands, and Write packs the F register and
 * offset, then emits two bytes low byte first. Write casts without checking, so it relies on
 * Support having accepted the instruction.
 */
using Draverio.Common;
using System;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes
{
    /// <summary>
    /// 常规型-浮点型
    /// </summary>
    public class RV32CIF : RV32EncodeBase
    {
        /// <summary>
        /// Any kind other than FLD or FLW leaves valid false, so Valid reports false and Support
        /// rejects everything.
        /// </summary>
        private bool valid;
        private int op;
        private int funct3;

        public RV32CIF(Enum_DARV32Inst _einst) : base(_einst)
        {
            switch (this.EInst)
            {
                case Enum_DARV32Inst.FLD:
                    valid = true;
                    op = 0b10;
                    funct3 = 0b001;
                    break;
                case Enum_DARV32Inst.FLW:
                    valid = true;
                    op = 0b10;
                    funct3 = 0b011;
                    break;
            }
        }

        public override int BytesCount { get { return 2; } }

        public override bool Valid() { return valid; }
        /// <summary>
        /// Accepts only "freg, offset(sp)" with an F register and an unsigned offset checked as
        /// CheckUImme(offset, 3, 8) for FLD and CheckUImme(offset, 2, 7) for FLW.
        /// </summary>
        public override bool Support(DARV32Inst inst)
        {
            if (!valid) { return false; }

            if (inst?.E != this.EInst) { return false; }
            switch (this.EInst)
            {
                case Enum_DARV32Inst.FLD:
                case Enum_DARV32Inst.FLW:
                    {
                        // Exactly two operands are required: the F destination first, then the
                        // sp-based address.
                        if (inst.Details.Count != 2) { return false; }

                        if (inst.Details[0] is DARV32Reg) { }
                        else { return false; }
                        if (inst.Details[1] is DARV32AAO) { }
                        else { return false; }

                        DARV32Reg r0 = (DARV32Reg)inst.Details[0];
                        DARV32AAO aa0 = (DARV32AAO)inst.Details[1];
                        if (r0.E == Enum_RV32Register.F) { }
                        else { return false; }

                        if (aa0.Bas is DARV32Reg) { }
                        else { return false; }
                        if (aa0.Bas.ToString() != "sp") { return false; }

                        if (aa0.Ofs is DARV32Imm) { }
                        else { return false; }
                        DARV32Imm im0 = (DARV32Imm)aa0.Ofs;
                        if (RV32EncodeBase.CheckUImme((uint)im0.Value, this.EInst == Enum_DARV32Inst.FLD ? 3 : 2, this.EInst == Enum_DARV32Inst.FLD ? 8 : 7)) { }
                        else { return false; }

                        return true;
                    }
            }
            return false;
        }
        public override bool Write(DARV32Inst inst, System.IO.Stream s)
        {
            uint source = 0;
            // op fills bits 0-1 and funct3 fills bits 13-15 before the operand fields fill bits
            // 2-12.
            source = RV32EncodeBase.Fill(source, op, 0, 1);
            source = RV32EncodeBase.Fill(source, funct3, 13, 15);
            switch (this.EInst)
            {
                case Enum_DARV32Inst.FLD:
                case Enum_DARV32Inst.FLW:
                    {
                        DARV32Reg r0 = (DARV32Reg)inst.Details[0];
                        DARV32AAO aa0 = (DARV32AAO)inst.Details[1];
                        DARV32Imm im0 = (DARV32Imm)aa0.Ofs;
                        uint imme = (uint)im0.Value;

                        // The register index goes to bits 7-11. Example: FLW with register index 1
                        // and offset 4 places offset bit 2 in bit 4, giving 0x6000 | 0x80 | 0x10 |
                        // 0x2 = 0x6092.
                        source = RV32EncodeBase.Fill(source, r0.Index, 7, 11);
                        // Same offset layout as the sp-relative LW: bit 5 to 12, bits 4:2 to 6:4,
                        // bits 7:6 to 3:2; FLD also places bit 8 at 4.
                        source = RV32EncodeBase.FillImme(source, imme, 5, 5, 12, 12);
                        source = RV32EncodeBase.FillImme(source, imme, 2, 4, 4, 6);
                        source = RV32EncodeBase.FillImme(source, imme, 6, 7, 2, 3);
                        if (this.EInst == Enum_DARV32Inst.FLD) { source = RV32EncodeBase.FillImme(source, imme, 8, 8, 4, 4); }
                    }
                    break;
            }
            // Data is set regardless of the stream; a null stream only skips the two-byte output,
            // low byte first.
            inst.Data = source;
            if (s != null) { for (int i = 0; i < this.BytesCount; i++) { s.WriteByte((byte)(source >> (i * 8))); } }
            return true;
        }
    }
}
