/*
 * Models one assembly line as an opcode, optional size and condition suffixes, a list of operand
 * strings and an optional trailing comment, and renders it as text such as "ldrb r0,[r1,#4] @
 * note". The Try helpers parse operands back out of that same text, so operand strings must take
 * the shapes "rN", "sN", "#imm", "[reg]" or "[reg,#off]". Subclasses add context and override the
 * byte-size estimate. Records that stand for several lines expose them through IDAThumbCollection.
 */
using Draverio.Core.DirectlyAsse.Disassemblies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    /// <summary>
    /// The opcode name is lowercased to form the mnemonic: LABEL, WORD and VCMP_F32 get their own
    /// text in ToString, and other names starting with V print as, for example, vadd.f32 for
    /// VADD_F32.
    /// </summary>
    public enum Enum_DAThumb
    {
        UNDEFINED,
        NOP,
        CONST_ZONE,
        WORD_ZONE,
        WORD,
        LABEL,

        PUSH,
        POP,
        STMIA,
        STMDB,

        LDMIA,
        LDMDB,
        MOV,
        MOV_CONST_ADDRESS,
        MOV_STRING_ADDRESS,
        MVN,
        MOVT,
        MSR,

        LDR,
        STR,
        LDREX,
        STREX,
        LDRD,
        STRD,

        B,
        BL,
        BX,
        BLX,
        CBZ,
        CBNZ,

        ADD,
        ADC,
        SUB,
        SBC,
        RSB,
        MUL,
        SDIV,
        UDIV,

        AND,
        EOR,
        ORR,
        ORN,
        BIC,
        ASR,
        LSR,
        LSL,
        ROR,
        SXT,
        UXT,

        SSAT,
        USAT,
        SBFX,
        UBFX,
        BFI,

        MLA,
        MLS,
        NEG,

        CMP,
        CMN,
        TST,
        TEQ,

        REV,
        REV16,
        CLZ,

        IT,
        ITE,

        HLT,
        BKPT,
        UDF,
        SVC,

        VLDR,
        VSTR,
        VMOV,
        VCMP_F32,
        VADD_F32,
        VSUB_F32,
        VMUL_F32,
        VDIV_F32,
        VSQRT_F32,

        VMRS,

        VCVT_F32_S32,
        VCVT_S32_F32,

    }
    /// <summary>
    /// Any value other than Default is appended in lowercase straight after the opcode, so LDR with
    /// SH prints ldrsh.
    /// </summary>
    public enum Enum_DAThumb_Size
    {
        Default,
        B,
        SB,
        H,
        SH,
        S,
        W,
    }
    /// <summary>
    /// Appended after the size suffix, so B with NE prints bne, and STR with B and EQ prints
    /// strbeq.
    /// </summary>
    public enum Enum_DAThumb_Condition
    {
        None,
        EQ,
        NE,
        LT,
        GT,
        LE,
        GE,
        CS,
        CC,
        MI,
        PL,
        VS,
        VC,
        HI,
        LS,
    }
    /// <summary>
    /// Lets callers flatten a record that stands for several lines into single DAThumb items.
    /// </summary>
    public interface IDAThumbCollection
    {
        IEnumerable<DAThumb> GetThumbs();
    }
    public class DAThumb
    {
        private Enum_DAThumb e;
        private Enum_DAThumb_Size enumsize;
        private Enum_DAThumb_Condition enumcond;
        private List<string> operands;
        private String comment;
        private bool disabledaspagestart;

        public DAThumb(Enum_DAThumb _e, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None)
        {
            e = _e;
            enumsize = _enumsize;
            enumcond = _enumcond;
            operands = new List<String>();
        }

        /// <summary>
        /// Copies the operand list into a new list, so later edits to either record's operands
        /// leave the other alone; the comment and page-start flag are copied too.
        /// </summary>
        public DAThumb(DAThumb _that)
        {
            e = _that.e;
            enumsize = _that.enumsize;
            enumcond = _that.enumcond;
            operands = _that.operands.ToList();
            comment = _that.comment;
            disabledaspagestart = _that.disabledaspagestart;
        }

        /// <summary>
        /// Builds from a DADThumb record and copies its operands into a new list;
        /// DisabledAsPageStart is not carried over and stays false.
        /// </summary>
        public DAThumb(DADThumb _that)
        {
            e = _that.E;
            enumsize = _that.EnumSize;
            enumcond = _that.EnumCond;
            operands = _that.Operands.ToList();
            comment = _that.Comment;
        }

        public override String ToString()
        {
            // A label prints as its first operand followed by a colon, with no suffixes or
            // comment; with no operands it prints just ":".
            if (e == Enum_DAThumb.LABEL) return Operands.FirstOrDefault() + ":";

            StringBuilder sb = new StringBuilder();
            // These names cannot come straight from the enum name: the underscore and the leading dot
            // need spelling out.
            if (e == Enum_DAThumb.VCMP_F32) sb.Append("vcmp.f32");
            else if (e == Enum_DAThumb.WORD) sb.Append(".word");
            else if (e.ToString().StartsWith("V")) sb.Append(e.ToString().ToLower().Replace('_', '.'));
            else sb.Append(e.ToString().ToLower());

            if (enumsize != Enum_DAThumb_Size.Default) sb.Append(enumsize.ToString().ToLower());
            if (enumcond != Enum_DAThumb_Condition.None) sb.Append(enumcond.ToString().ToLower());
            // The first operand follows one space, and the rest are joined by commas with no
            // spaces, e.g. "str r0,[sp]".
            for (int i = 0; i < operands.Count(); i++)
            {
                sb.Append(i == 0 ? " " : ",");
                sb.Append(operands[i]);
            }
            if (!String.IsNullOrEmpty(comment))
            {
                sb.Append(" @ ");
                sb.Append(comment);
            }
            return sb.ToString();
        }

        public Enum_DAThumb E { set { e = value; } get { return e; } }
        public Enum_DAThumb_Size EnumSize { set { enumsize = value; } get { return enumsize; } }
        public Enum_DAThumb_Condition EnumCond { set { enumcond = value; } get { return enumcond; } }
        /// <summary>
        /// Returns the live list, so callers add operands in place, as the subclass constructors
        /// do.
        /// </summary>
        public IList<String> Operands { get { return operands; } }
        public String Comment { set { comment = value; } get { return comment; } }
        public bool DisabledAsPageStart { set { disabledaspagestart = value; } get { return disabledaspagestart; } }

        /// <summary>
        /// Accepts only an operand wrapped in square brackets. Without a comma, the inner text
        /// becomes ar with offset 0; otherwise the part before the first comma becomes ar, and the
        /// part after must start with '#' and parse as int. A failed offset returns false with ar
        /// already set.
        /// </summary>
        public bool TryGetAddressAndOffset(int id, out String ar, out int offset)
        {
            ar = String.Empty;
            offset = 0;
            if (id < 0 || id >= operands.Count()) return false;

            string operand = operands[id];
            if (!operand.StartsWith("[")) return false;
            if (!operand.EndsWith("]")) return false;
            int commaid = operand.IndexOf(',');
            if (commaid < 0)
            {
                ar = operand.SafeSubE(1, operand.Length - 2).Trim();
                return true;
            }
            ar = operand.SafeSubE(1, commaid - 1).Trim();
            var string_offset = operand.SafeSubE(commaid + 1, operand.Length - 2).Trim();
            if (!string_offset.StartsWith("#")) return false;
            return int.TryParse(string_offset.SafeSub(1), out offset);
        }

        /// <summary>
        /// A WORD line holds a bare number, while other lines need a leading '#'. A negative value
        /// parses through int and is reinterpreted as uint, so "#-1" gives 0xFFFFFFFF.
        /// </summary>
        public bool TryGetImme(int id, out uint imme)
        {
            imme = 0;
            if (id < 0 || id >= operands.Count()) return false;
            String str = operands[id];
            if (e == Enum_DAThumb.WORD)
            {
                if (uint.TryParse(str, out imme)) return true;
                int ival = 0;
                if (int.TryParse(str, out ival))
                {
                    imme = (uint)ival;
                    return true;
                }
            }
            else
            {
                if (!str.StartsWith("#")) return false;
                if (uint.TryParse(str.SafeSub(1), out imme)) return true;
                int ival = 0;
                if (int.TryParse(str.SafeSub(1), out ival))
                {
                    imme = (uint)ival;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts "r" followed by a uint, such as "r7". r0 receives the operand text even when the
        /// check fails and stays null only for an out-of-range id.
        /// </summary>
        public bool TryGetRi(int id, out String r0)
        {
            uint ival = 0;
            r0 = null;
            if (id < 0 || id >= operands.Count()) return false;
            r0 = operands[id];
            if (!r0.StartsWith("r")) return false;
            return uint.TryParse(r0.SafeSub(1).Trim(), out ival);
        }

        /// <summary>
        /// Same check for s registers; "sp" fails because the text after 's' is not a number.
        /// </summary>
        public bool TryGetSi(int id, out String s0)
        {
            uint ival = 0;
            s0 = null;
            if (id < 0 || id >= operands.Count()) return false;
            s0 = operands[id];
            if (!s0.StartsWith("s")) return false;
            return uint.TryParse(s0.SafeSub(1).Trim(), out ival);
        }

        /// <summary>
        /// Labels take no space and every other plain line counts as 4 bytes; subclasses override
        /// this.
        /// </summary>
        public virtual int GetOccupiedSize()
        {
            if (e == Enum_DAThumb.LABEL) return 0;
            return 4;
        }
    }

}
