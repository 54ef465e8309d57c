/*
 * Turns RV32 operand text into typed items and formats immediates for listing output.
 * DARV32DetailItem.Parse is the single entry point: it returns a DARV32Imm, DARV32Reg, DARV32AAO
 * or DARV32Lab, or null for empty text or a bracket form with a part that cannot be parsed. Items
 * compare and hash by their text form, while DARV32Imm uses its numeric value for both.
 */
using System;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public abstract class DARV32DetailItem
    {
        /// <summary>
        /// opid is the operand's index in inst, so an item can format itself differently by
        /// position, as DARV32Imm does for LUI and AUIPC.
        /// </summary>
        public abstract String ToRISCV32String(DARV32Inst inst, Int32 opid);
        /// <summary>
        /// Tried in order: immediate with or without "#", signed before unsigned, then integer and
        /// float ABI names, then "[base, ofs]", then a label with an optional "+n"; anything else
        /// becomes a label.
        /// </summary>
        public static DARV32DetailItem Parse(String text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return null;
            }

            Int32 dec_imm = -1;
            // The signed parse comes first, so "#-4" gives -4; "#4294967292" overflows Int32 and
            // is taken by the UInt32 attempts below.
            if (text.StartsWith("#") && Int32.TryParse(text.Substring(1), out dec_imm))
            {
                return new DARV32Imm(dec_imm);
            }
            if (Int32.TryParse(text, out dec_imm))
            {
                return new DARV32Imm(dec_imm);
            }

            UInt32 hex_imm = 0;
            if (text.StartsWith("#") && UInt32.TryParse(text.Substring(1), out hex_imm))
            {
                // In the default unchecked context the cast keeps the bits, so 4294967292 becomes
                // -4.
                return new DARV32Imm((Int32)hex_imm);
            }
            if (UInt32.TryParse(text, out hex_imm))
            {
                return new DARV32Imm((Int32)hex_imm);
            }

            Int32 abi_name_id = -1;
            if (DARV32Inst.ABI_Names.TryGetValue(text, out abi_name_id))
            {
                return new DARV32Reg(Enum_RV32Register.X, abi_name_id);
            }
            if (DARV32Inst.F_ABI_Names.TryGetValue(text, out abi_name_id))
            {
                return new DARV32Reg(Enum_RV32Register.F, abi_name_id);
            }

            Int32 index = -1;
            if (text.StartsWith("["))
            {
                if (text.EndsWith("]"))
                {
                    if ((index = text.IndexOf(",")) >= 0)
                    {
                        // For "[x, y]" the base is the text between "[" and the first comma and
                        // the offset is the text after the comma up to "]", both trimmed and
                        // parsed again; an empty part parses to null, so "[, y]" returns null, and
                        // a bracket form without a comma falls through to the label case.
                        String bas = text.Substring(1, index - 1).Trim();
                        String ofs = text.Substring(index + 1, text.Length - index - 2).Trim();
                        DARV32DetailItem bas_item = DARV32DetailItem.Parse(bas);
                        DARV32DetailItem ofs_item = DARV32DetailItem.Parse(ofs);
                        if (bas_item == null)
                        {
                            return null;
                        }
                        if (ofs_item == null)
                        {
                            return null;
                        }
                        return new DARV32AAO(bas_item, ofs_item);
                    }
                }
            }

            Int32 symbol_add = -1;
            String symbol_name = text;
            Int32 symbol_value = 0;
            // A non-numeric part after "+" leaves the added value at 0.
            if ((symbol_add = text.IndexOf("+")) >= 0)
            {
                // Only the first "+" splits the text, so "lab+8" becomes label "lab" with value 8.
                symbol_name = text.Substring(0, symbol_add);
                Int32.TryParse(text.Substring(symbol_add + 1), out symbol_value);
            }

            return new DARV32Lab(symbol_name, symbol_value);
        }

        /// <summary>
        /// Hashing the same text that Equals compares keeps equal items hashing alike.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Equality compares the ToString text of two items of the same runtime type.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (this.GetType() != obj.GetType())
            {
                return false;
            }
            return this.ToString().Equals(obj.ToString());
        }
    }

    public class DARV32Imm : DARV32DetailItem
    {
        private Int32 value;

        public DARV32Imm(Int32 _value)
        {
            this.value = _value;
        }

        public override String ToString()
        {
            return "#" + this.value.ToString();
        }

        /// <summary>
        /// Branch and jump immediates print as hex target addresses: offset 0x10 at address 0x100
        /// prints "0x110". LUI and AUIPC show only operand 1 in hex.
        /// </summary>
        public override String ToRISCV32String(DARV32Inst inst, Int32 opid)
        {
            Boolean bHex = false;
            Boolean bPlusPC = false;
            Int32 offset = 0;
            switch(inst.E)
            {
                case Enum_DARV32Inst.LUI:
                case Enum_DARV32Inst.AUIPC:
                    {
                        // For LUI and AUIPC, operand 1 prints as plain hex with no address added,
                        // so value 18 prints "0x12"; their other operands take the decimal path.
                        if (opid == 1)
                        {
                            bHex = true;
                        }
                    }
                    break;
                case Enum_DARV32Inst.BEQ:
                case Enum_DARV32Inst.BNE:
                case Enum_DARV32Inst.BLT:
                case Enum_DARV32Inst.BGE:
                case Enum_DARV32Inst.BLTU:
                case Enum_DARV32Inst.BGEU:
                case Enum_DARV32Inst.J:
                case Enum_DARV32Inst.JAL:
                    {
                        bHex = true;
                        bPlusPC = true;
                    }
                    break;

            }
            if (bHex)
            {
                return String.Format("0x{0:x}", ((UInt32)this.value >> offset) + (bPlusPC ? inst.Address : 0));
            }
            else
            {
                // bPlusPC is only set together with bHex, so this branch prints the bare value in
                // decimal, for example "-4".
                return (this.value + (bPlusPC ? inst.Address : 0)).ToString();
            }
        }

        public Int32 Value
        {
            get
            {
                return this.value;
            }
        }
        public override Boolean Equals(Object obj)
        {
            // The is test accepts any DARV32Imm and only the number is compared, so "#8" and "8"
            // parse to equal items.
            if (!(obj is DARV32Imm))
            {
                return false;
            }
            DARV32Imm op_imm = (DARV32Imm)obj;
            return this.value == op_imm.value;
        }

        public override Int32 GetHashCode()
        {
            return this.value.GetHashCode();
        }
    }
}
