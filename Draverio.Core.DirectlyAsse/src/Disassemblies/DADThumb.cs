/*
 * Models one disassembled Thumb instruction and renders it as a listing line. Each instance holds
 * the mnemonic, an optional size suffix and condition, the address, the byte size, the raw
 * halfwords, operand strings and a trailing comment. Load hands decoding to DADFullTree.
 * NormalizeJump rewrites a branch's relative immediate as an absolute hex target, and
 * ToString(false) turns such a target back into a PC-relative offset. The Try helpers parse
 * operand text, and TrySetImme rewrites both the operand text and the raw bits of a MOV.
 */
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Disassemblies.Fulls;

namespace Draverio.Core.DirectlyAsse.Disassemblies
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Draverio.Common.Compile.DirectlyAsse;
    using System.Globalization;
    using Draverio.Core;

    /// <summary>
    /// Operands are kept only as text, so every numeric query re-parses strings such as "#12",
    /// "0x00001010" or "[r1, #8]".
    /// </summary>
    public class DADThumb : IDADThumb
    {
        private Enum_DAThumb e;
        /// <summary>
        /// Printed straight after the mnemonic unless it is Default.
        /// </summary>
        private Enum_DAThumb_Size enumsize;
        private Enum_DAThumb_Condition enumcond;
        private UInt32 address;
        /// <summary>
        /// ToString prints data1 only when this is above 2, and TrySetImme picks between the 16-bit
        /// and 32-bit encodings by it.
        /// </summary>
        private UInt32 occupiedsize;

        /// <summary>
        /// First halfword of the encoding; data1 is the second halfword of a 32-bit instruction.
        /// </summary>
        private UInt16 data0;
        private UInt16 data1;

        private List<String> operands;
        /// <summary>
        /// Appended after " @ " when not null or empty.
        /// </summary>
        private String comment;

        /// <summary>
        /// 加载.
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        public static DADThumb Load(BinaryReader br)
        {
            // The whole decode, and whatever it returns, comes from DADFullTree.Load.
            return DADFullTree.Load(br);
        }

        /// <summary>
        /// Only 13, 14 and 15 get alias names; any other value, out of range or not, becomes "r"
        /// plus the number, e.g. 3 gives "r3".
        /// </summary>
        public static String GetRegister(UInt16 rid)
        {
            if (rid == 15) { return "pc"; }
            if (rid == 14) { return "lr"; }
            if (rid == 13) { return "sp"; }
            return "r" + rid.ToString();
        }

        /// <summary>
        /// No aliasing or range check: 5 gives "s5".
        /// </summary>
        public static String GetSRegister(UInt16 rid)
        {
            return "s" + rid.ToString();
        }

        /// <summary>
        /// 构造一个反汇编指令.
        /// </summary>
        /// <param name="_e"></param>
        /// <param name="_enumsize"></param>
        /// <param name="_enumcond"></param>
        public DADThumb(Enum_DAThumb _e, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
        {
            this.e = _e;
            this.enumsize = _enumsize;
            this.enumcond = _enumcond;
            this.operands = new List<String>();

            this.address = 0;
            // A 16-bit instruction must have OccupiedSize set to 2, or ToString prints a data1
            // column and TrySetImme tests the 32-bit encodings.
            this.occupiedsize = 4; // 大多数都是4字节指令. 
        }

        /// <summary>
        /// Copies every field, including address and size, so the copy prints identically.
        /// </summary>
        public DADThumb(DADThumb _that)
        {
            this.e = _that.e;
            this.enumsize = _that.enumsize;
            this.enumcond = _that.enumcond;
            // Copies the operand list so that edits to the copy do not change the source. Data0
            // and Data1 are copied as well.
            this.operands = _that.operands.ToList();
            this.comment = _that.comment;
            this.data0 = _that.data0;
            this.data1 = _that.data1;

            this.address = _that.address;
            this.occupiedsize = _that.occupiedsize;
        }

        public override String ToString()
        {
            return this.ToString(true);
        }

        /// <summary>
        /// 生成一个汇编语句.
        /// </summary>
        /// <returns></returns>
        public String ToString(Boolean showaddress)
        {
            // A label prints only its first operand and a colon; with no operands the null first
            // operand concatenates to ":".
            if (this.e == Enum_DAThumb.LABEL)
            {
                return this.Operands.FirstOrDefault() + ":";
            }

            StringBuilder ret = new StringBuilder();
            if (showaddress) { ret.Append(String.Format("{0:X8} : ", this.address)); }
            ret.Append(String.Format("{0:X4} ", this.data0));

            if (this.occupiedsize > 2)
            {
                ret.Append(String.Format("{0:X4} ", this.data1));
            }
            else
            {
                // Five spaces fill the width of "XXXX " so mnemonics stay aligned with 32-bit
                // lines.
                ret.Append("     ");
            }

            // Mnemonic, size suffix and condition are joined with no separator, all lower-cased.
            ret.Append(this.e.ToString().ToLower());
            if (this.enumsize != Enum_DAThumb_Size.Default)
            {
                ret.Append(this.enumsize.ToString().ToLower());
            }

            if (this.enumcond != Enum_DAThumb_Condition.None)
            {
                ret.Append(this.enumcond.ToString().ToLower());
            }

            for (Int32 c0 = 0; c0 < this.operands.Count(); c0++)
            {
                // The first operand follows a space; later ones follow a bare comma.
                ret.Append(c0 == 0 ? " " : ",");
                ret.Append(this.ToString(operands[c0], showaddress));
            }

            if (!String.IsNullOrEmpty(this.comment))
            {
                ret.Append(" @ ");
                ret.Append(this.comment);
            }

            return ret.ToString();
        }

        /// <summary>
        /// Returns the operand unchanged when addresses are shown, when it is null or empty, when
        /// it lacks a "0x" prefix, or when its hex digits fail to parse.
        /// </summary>
        public String ToString(String operand, Boolean showaddress)
        {
            if (showaddress)
            {
                return operand;
            }

            if (String.IsNullOrEmpty(operand))
            {
                return operand;
            }

            if (!operand.StartsWith("0x"))
            {
                return operand;
            }

            UInt32 realvalue = 0;
            if (!UInt32.TryParse(operand.SafeSub(2), NumberStyles.HexNumber, null, out realvalue))
            {
                return operand;
            }

            // With addresses hidden, an absolute hex target is printed as a PC-relative decimal:
            // target minus address minus 4, the Thumb PC read-ahead. E.g. 0x00001010 at address
            // 0x1000 prints #12. The difference is read as signed, so a backward target prints
            // as a negative offset.
            return String.Format("#{0}", (Int32)(realvalue - this.address - 4));
        }

        public Enum_DAThumb E
        {
            get
            {
                return e;
            }

            set
            {
                e = value;
            }
        }

        public Enum_DAThumb_Size EnumSize
        {
            get
            {
                return enumsize;
            }

            set
            {
                enumsize = value;
            }
        }

        public Enum_DAThumb_Condition EnumCond
        {
            get
            {
                return enumcond;
            }

            set
            {
                enumcond = value;
            }
        }

        public UInt32 Address
        {
            get
            {
                return address;
            }

            set
            {
                address = value;
            }
        }

        public UInt32 OccupiedSize
        {
            get
            {
                return occupiedsize;
            }

            set
            {
                occupiedsize = value;
            }
        }

        public UInt16 Data0
        {
            get
            {
                return data0;
            }

            set
            {
                data0 = value;
            }
        }

        public UInt16 Data1
        {
            get
            {
                return data1;
            }

            set
            {
                data1 = value;
            }
        }

        /// <summary>
        /// Exposes the live list, so adding or editing entries through it changes this
        /// instruction's output and parsing.
        /// </summary>
        public IList<string> Operands
        {
            get
            {
                return operands;
            }
        }

        public string Comment
        {
            get
            {
                return comment;
            }

            set
            {
                comment = value;
            }
        }

        /// <summary>
        /// Lower-cased mnemonic only, without size or condition suffixes.
        /// </summary>
        String IDADThumb.Name
        {
            get
            {
                return this.e.ToString().ToLower();
            }
        }

        Int32 IDADThumb.OperandCount
        {
            get
            {
                return this.operands.Count();
            }
        }

        /// <summary>
        /// An out-of-range index yields null rather than throwing.
        /// </summary>
        String IDADThumb.GetOperand(Int32 id)
        {
            if (id < 0 || id >= this.operands.Count())
            {
                return null;
            }

            return this.operands[id];
        }

        /// <summary>
        /// 解析连接.
        /// </summary>
        public void NormalizeJump()
        {
            // For the listed branch mnemonics the last operand becomes address + 4 + offset, e.g.
            // "#-8" at 0x1000 becomes "0x00000FFC". A "0x" operand also parses, so calling this
            // again shifts the target a second time. With no operands the index is -1 and nothing
            // changes.
            Int32 _imme = 0;
            switch (this.e)
            {
                case Enum_DAThumb.B:
                case Enum_DAThumb.BL:
                case Enum_DAThumb.BLX:
                case Enum_DAThumb.CBZ:
                case Enum_DAThumb.CBNZ:
                    if (this.TryGetSignedImme(this.operands.Count() - 1, out _imme))
                    {
                        this.operands[this.operands.Count() - 1]
                            = String.Format("0x{0:X8}", this.address + 4 + _imme);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 解析地址和偏移量.
        /// </summary>
        /// <returns></returns>
        public Boolean TryGetAddressAndOffset(Int32 id, out String ar, out Int32 offset)
        {
            // Accepts "[base]" or "[base, #n]": "[r1, #8]" gives "r1" and 8, and "[r1]" gives "r1"
            // and 0. A register offset such as "[r1, r2]" returns false, though ar has already
            // been set.
            ar = String.Empty;
            offset = 0;

            if (id < 0 || id >= this.operands.Count())
            {
                return false;
            }

            String str = this.operands[id];
            if (!str.StartsWith("[")) { return false; }
            if (!str.EndsWith("]")) { return false; }

            Int32 comma = str.IndexOf(',');
            if (comma < 0)
            {
                ar = str.SafeSubE(1, str.Length - 2).Trim();
                return true;
            }

            ar = str.SafeSubE(1, comma - 1).Trim();
            String offsetStr = str.SafeSubE(comma + 1, str.Length - 2).Trim();

            if (!offsetStr.StartsWith("#")) { return false; }
            return Int32.TryParse(offsetStr.SafeSub(1), out offset);
        }

        /// <summary>
        /// Like TryGetAddressAndOffset but returns the offset part as raw text, so "[r0, r1]" gives
        /// "r0" and "r1", and "[r0, #4]" gives "r0" and "#4".
        /// </summary>
        public Boolean TryGetAddressAndOffsetRegister(Int32 id, out String ar, out String or)
        {
            ar = String.Empty;
            or = String.Empty;

            if (id < 0 || id >= this.operands.Count())
            {
                return false;
            }

            String str = this.operands[id];
            if (!str.StartsWith("[")) { return false; }
            if (!str.EndsWith("]")) { return false; }

            Int32 comma = str.IndexOf(',');
            if (comma < 0)
            {
                ar = str.SafeSubE(1, str.Length - 2).Trim();
                or = String.Empty;
                return true;
            }

            ar = str.SafeSubE(1, comma - 1).Trim();
            or = str.SafeSubE(comma + 1, str.Length - 2).Trim();
            return true;
        }

        /// <summary>
        /// 立即数.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="imme"></param>
        /// <returns></returns>
        public Boolean TryGetImme(Int32 id, out UInt32 imme)
        {
            // "#" operands parse as decimal, "0x" ones as hex; register names and negative "#"
            // values return false.
            imme = 0;

            if (id < 0 || id >= this.operands.Count())
            {
                return false;
            }

            String str = this.operands[id];
            if (str.StartsWith("#"))
            {
                return UInt32.TryParse(str.SafeSub(1), out imme);
            }
            else if (str.StartsWith("0x"))
            {
                return UInt32.TryParse(str.SafeSub(2), NumberStyles.HexNumber, null, out imme);
            }

            return false;
        }

        /// <summary>
        /// 立即数.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="imme"></param>
        /// <returns></returns>
        public Boolean TryGetSignedImme(Int32 id, out Int32 imme)
        {
            // Hex text parses as two's complement, so "0xFFFFFFF8" yields -8.
            imme = 0;

            if (id < 0 || id >= this.operands.Count())
            {
                return false;
            }

            String str = this.operands[id];
            if (str.StartsWith("#"))
            {
                return Int32.TryParse(str.SafeSub(1), out imme);
            }
            else if (str.StartsWith("0x"))
            {
                return Int32.TryParse(str.SafeSub(2), NumberStyles.HexNumber, null, out imme);
            }

            return false;
        }

        /// <summary>
        /// Only operand 1 of a MOV is handled, and only when the size and data0 match one of three
        /// encodings. Any other case, including a value too large for the encoding, returns false
        /// with nothing changed.
        /// </summary>
        public Boolean TrySetImme(Int32 id, UInt32 imme)
        {
            if (id < 0 || id >= this.operands.Count())
            {
                return false;
            }

            if (this.e == Enum_DAThumb.MOV)
            {
                if (id == 1)
                {
                    if (this.occupiedsize == 2 && this.data0 >= /*0x 2000*/ 8192 && this.data0 < /*0x 2800*/ 10240)
                    {
                        // MOV Rd,#Imme8 (2000--27FF)
                        if (imme >= /*0x 100*/ 256) { return false; }
                        this.operands[id] = "#" + imme.ToString();
                        this.data0 &= 0xFF00;
                        // E.g. data0 0x2105 with imme 0x40 becomes 0x2140.
                        this.data0 |= (Byte)imme;
                        return true;
                    }
                    else if (this.occupiedsize == 4 && (this.data0 & 0xFFEF) == /*0x F04F*/ 61519)
                    {
                        // MOV.w Rd,#Imme8 (F04F--)
                        if (imme >= /*0x 100*/ 256) { return false; }
                        this.operands[id] = "#" + imme.ToString();

                        this.data1 &= 0xFF00;
                        this.data1 |= (Byte)imme;
                        return true;
                    }
                    else if (this.occupiedsize == 4 && (this.data0 & 0xFBF0) == 62016)
                    {
                        // MOVW.w Rd,#Imme16
                        if (imme >= /*0x 1000*/ 4096) { return false; }
                        this.operands[id] = "#" + imme.ToString();

                        // The value is split as low byte into data1 bits 0-7, bits 8-10 into data1
                        // bits 12-14, bit 11 into data0 bit 10, and bits 12-15 into data0's low
                        // nibble. E.g. 0x9AB gives data1 low byte 0xAB and field 1 at bit 12,
                        // data0 bit 10 set, and a low nibble of 0.
                        this.data1 &= 0xFF00;
                        this.data1 |= (Byte)(imme & 0xFF);
                        this.data1 &= 0x8FFF;
                        this.data1 |= (UInt16)(((imme >> 8) & 7) << 12);

                        this.data0 &= 0xFFF0;
                        this.data0 |= (UInt16)((imme >> 12) & 0xF);
                        this.data0 &= 0xFBFF;
                        this.data0 |= (UInt16)(((imme >> 11) & 1) << 10);
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
