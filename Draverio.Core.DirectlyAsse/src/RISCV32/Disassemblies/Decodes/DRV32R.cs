/*
 * Decodes register-to-register instructions whose operands are three 5-bit register fields. The
 * constructor maps each supported mnemonic to an opcode, funct7 and funct3. DecodeBranchs hands
 * these to the tree as three levels, and Decode turns rd, rs1 and rs2 into register names. The
 * base arithmetic, logic, shift, compare, multiply and divide forms use opcode 0b0110011. FFZMISM,
 * FFB and LEA use 0b1011011, and UMAX16 and MADDR32 use 0b1111111.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies;
using Draverio.Core.DirectlyAsse.RISCV32.Assemblies.Encodes;

namespace Draverio.Core.DirectlyAsse.RISCV32.Disassemblies.Decodes
{
    public class DRV32R : RV32DecodeBase
    {
        bool valid;
        int funct7;
        int funct3;
        int opcode;

        public DRV32R(Enum_DARV32Inst _einst) : base(_einst)
        {
            // This is the default opcode. The custom cases below overwrite it before any branch is
            // yielded.
            opcode = 0b0110011;
            switch (EInst)
            {
                // Mnemonics that share funct3 are told apart by funct7. ADD, SUB and MUL all have
                // funct3 0b000 but funct7 0, 0b0100000 and 0b0000001. DIV shares funct3 0b100 with
                // XOR and differs only in funct7.
                case Enum_DARV32Inst.ADD:
                    valid = true;
                    funct3 = 0b000;
                    funct7 = 0b0000000;
                    break;
                case Enum_DARV32Inst.SUB:
                    valid = true;
                    funct3 = 0b000;
                    funct7 = 0b0100000;
                    break;
                case Enum_DARV32Inst.MUL:
                    valid = true;
                    funct3 = 0b000;
                    funct7 = 0b0000001;
                    break;
                case Enum_DARV32Inst.DIV:
                    valid = true;
                    funct3 = 0b100;
                    funct7 = 0b0000001;
                    break;
                case Enum_DARV32Inst.REM:
                    valid = true;
                    funct3 = 0b110;
                    funct7 = 0b0000001;
                    break;
                case Enum_DARV32Inst.DIVU:
                    valid = true;
                    funct3 = 0b101;
                    funct7 = 0b0000001;
                    break;
                case Enum_DARV32Inst.XOR:
                    valid = true;
                    funct3 = 0b100;
                    funct7 = 0b0000000;
                    break;
                case Enum_DARV32Inst.OR:
                    valid = true;
                    funct3 = 0b110;
                    funct7 = 0b0000000;
                    break;
                case Enum_DARV32Inst.AND:
                    valid = true;
                    funct3 = 0b111;
                    funct7 = 0b0000000;
                    break;
                case Enum_DARV32Inst.SLL:
                    valid = true;
                    funct3 = 0b001;
                    funct7 = 0b0000000;
                    break;
                case Enum_DARV32Inst.SRL:
                    valid = true;
                    funct3 = 0b101;
                    funct7 = 0b0000000;
                    break;
                case Enum_DARV32Inst.SRA:
                    valid = true;
                    funct3 = 0b101;
                    funct7 = 0b0100000;
                    break;
                case Enum_DARV32Inst.SLT:
                    valid = true;
                    funct3 = 0b010;
                    funct7 = 0b0000000;
                    break;
                case Enum_DARV32Inst.SLTU:
                    valid = true;
                    funct3 = 0b011;
                    funct7 = 0b0000000;
                    break;
                // These three share opcode 0b1011011 and funct3 0, so funct7 alone separates them.
                case Enum_DARV32Inst.FFZMISM:
                    valid = true;
                    opcode = 0b1011011;
                    funct3 = 0b000;
                    funct7 = 0b0010001;
                    break;
                case Enum_DARV32Inst.FFB:
                    valid = true;
                    opcode = 0b1011011;
                    funct3 = 0b000;
                    funct7 = 0b0010000;
                    break;
                case Enum_DARV32Inst.LEA:
                    valid = true;
                    opcode = 0b1011011;
                    funct3 = 0b000;
                    funct7 = 0b0000111;
                    break;
                // UMAX16 and MADDR32 share opcode 0b1111111 but differ in both funct3 and funct7.
                case Enum_DARV32Inst.UMAX16:
                    valid = true;
                    opcode = 0b1111111;
                    funct3 = 0b000;
                    funct7 = 0b1001001;
                    break;
                case Enum_DARV32Inst.MADDR32:
                    valid = true;
                    opcode = 0b1111111;
                    funct3 = 0b001;
                    funct7 = 0b1100010;
                    break;
                // These cases set nothing, so valid stays false and the registry drops them, as it
                // does any unlisted mnemonic.
                case Enum_DARV32Inst.FADDD:
                case Enum_DARV32Inst.FSUBD:
                case Enum_DARV32Inst.FMULD:
                case Enum_DARV32Inst.FDIVD:
                    break;
            }
        }

        public override int BytesCount { get { return 4; } }

        public override bool Valid() { return valid; }

        public override bool Support(uint data)
        {
            return true;
        }

        /// <summary>
        /// Yields opcode (bits 0–6), then funct7 (bits 25–31), then funct3 (bits 12–14).
        /// InsertDecoding nests tree nodes in this order, so each decoder sits three levels deep.
        /// </summary>
        public override IEnumerable<RV32DecodeBranch> DecodeBranchs
        {
            get
            {
                RV32DecodeBranch i_decbranch;

                i_decbranch = new RV32DecodeBranch();
                i_decbranch.Bit0 = 0;
                i_decbranch.Bit1 = 6;
                i_decbranch.Binary = (uint)opcode;
                yield return i_decbranch;

                i_decbranch = new RV32DecodeBranch();
                i_decbranch.Bit0 = 25;
                i_decbranch.Bit1 = 31;
                i_decbranch.Binary = (uint)funct7;
                yield return i_decbranch;

                i_decbranch = new RV32DecodeBranch();
                i_decbranch.Bit0 = 12;
                i_decbranch.Bit1 = 14;
                i_decbranch.Binary = (uint)funct3;
                yield return i_decbranch;
            }
        }

        /// <summary>
        /// rd is in bits 7–11, rs1 in bits 15–19 and rs2 in bits 20–24. Example: 0x00B50533 gives
        /// 10, 10 and 11, each passed to RegOfId. A 5-bit field never exceeds 31, so integer
        /// register names are always used.
        /// </summary>
        public override DARV32Inst Decode(uint data)
        {
            DARV32Inst i_i;

            i_i = new DARV32Inst(EInst);
            i_i.Operands.Add(RegOfId((int)Belt(data, 7, 11)));
            i_i.Operands.Add(RegOfId((int)Belt(data, 15, 19)));
            i_i.Operands.Add(RegOfId((int)Belt(data, 20, 24)));
            return i_i;
        }
    }
}
