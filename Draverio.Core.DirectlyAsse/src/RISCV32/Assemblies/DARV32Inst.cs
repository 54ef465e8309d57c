/*
 * Models one RISC-V 32-bit instruction as a mnemonic enum plus operand strings, and renders it as
 * assembler text. Static tables map integer and floating-point register names to numbers 0–31 and
 * back; the static constructor fills them once. MakeDetails parses the operand strings into detail
 * items. The text methods use those items where present and fall back to the raw strings
 * otherwise, so MakeDetails should run first for formatted operands. ToDisasmDebugString combines
 * the address, the encoding halfwords, ToRISCV32String and, for branches and JAL, the computed
 * target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public class DARV32Inst
    {
        /// <summary>
        /// Maps integer register names, both ABI names and x0–x31, to register numbers; fp and s0
        /// both map to 8.
        /// </summary>
        public static Dictionary<string, int> ABI_Names = new Dictionary<string, int>();
        /// <summary>
        /// Reverse of the ABI names only; it is built before the x names are added, so a number
        /// reads back as one ABI name, never as xN.
        /// </summary>
        public static Dictionary<int, string> Id_2_ABI_Names = new Dictionary<int, string>();

        static DARV32Inst()
        {
            ABI_Names.Add("zero", 0);
            ABI_Names.Add("ra", 1);
            ABI_Names.Add("sp", 2);
            ABI_Names.Add("gp", 3);
            ABI_Names.Add("tp", 4);
            ABI_Names.Add("t0", 5);
            ABI_Names.Add("t1", 6);
            ABI_Names.Add("t2", 7);
            ABI_Names.Add("s0", 8);
            ABI_Names.Add("fp", 8);
            ABI_Names.Add("s1", 9);
            ABI_Names.Add("a0", 10);
            ABI_Names.Add("a1", 11);
            ABI_Names.Add("a2", 12);
            ABI_Names.Add("a3", 13);
            ABI_Names.Add("a4", 14);
            ABI_Names.Add("a5", 15);
            ABI_Names.Add("a6", 16);
            ABI_Names.Add("a7", 17);
            ABI_Names.Add("s2", 18);
            ABI_Names.Add("s3", 19);
            ABI_Names.Add("s4", 20);
            ABI_Names.Add("s5", 21);
            ABI_Names.Add("s6", 22);
            ABI_Names.Add("s7", 23);
            ABI_Names.Add("s8", 24);
            ABI_Names.Add("s9", 25);
            ABI_Names.Add("s10", 26);
            ABI_Names.Add("s11", 27);
            ABI_Names.Add("t3", 28);
            ABI_Names.Add("t4", 29);
            ABI_Names.Add("t5", 30);
            ABI_Names.Add("t6", 31);
            // Keeps one name per register number; without the ContainsKey check, the second name
            // for 8 would make Add throw.
            foreach(var kvp in ABI_Names)
            {
                if (!Id_2_ABI_Names.ContainsKey(kvp.Value))
                    Id_2_ABI_Names.Add(kvp.Value, kvp.Key);
            }
            // Added after the reverse map is built, so numeric names never appear in
            // Id_2_ABI_Names.
            for(int i=0;i<32;i++)
            {
                ABI_Names.Add("x" + i, i);
            }
            for(int i = 0;i<8;i++)
            {
                F_ABI_Names.Add("ft" + i, i); //Ft0 - Ft7
            }
            for (int i = 0; i < 2; i++)
            {
                F_ABI_Names.Add("fs" + i, i + 8); //Fs0 - Fs1
            }
            for(int i=0;i<8;i++)
            {
                F_ABI_Names.Add("fa" + i, i + 10); //Fa0 - Fa7
            }
            // Continues the saved registers after fa0–fa7 fill 10–17, e.g. fs5 gives 5 - 2 + 18 =
            // 21.
            for (int i = 2; i < 12; i++)
            {
                F_ABI_Names.Add("fs" + i, i - 2 + 18); //Fs2 - Fs11
            }
            for(int i=8;i<12;i++)
            {
                // ft9 gives 9 - 8 + 28 = 29, so ft8–ft11 fill the last four numbers.
                F_ABI_Names.Add("ft" + i, i - 8 + 28); //Ft8 - Ft11
            }
            foreach(var kvp in F_ABI_Names)
            {
                if (!F_Id_2_ABI_Names.ContainsKey(kvp.Value))
                    F_Id_2_ABI_Names.Add(kvp.Value, kvp.Key);
            }
            // Like x0–x31, these names are added after the reverse map, so f names only resolve
            // forward.
            for(int i=0;i<32;i++) //F0 - F31
            {
                F_ABI_Names.Add("f" + i, i);
            }
        }

        /// <summary>
        /// Static field initializers run before the static constructor body, so this is allocated
        /// before the constructor fills it, even though it appears later in the file.
        /// </summary>
        public static Dictionary<string, int> F_ABI_Names = new Dictionary<string, int>();
        public static Dictionary<int, string> F_Id_2_ABI_Names = new Dictionary<int, string>();

        public DARV32Inst(Enum_DARV32Inst _e)
        {
            e = _e;
        }

        /// <summary>
        /// Debug form: the lowercase enum name, a space, then comma-separated operands, each shown
        /// through its parsed detail when one exists at the same index.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(e.ToString().ToLower());
            sb.Append(" ");
            for (int i = 0; i < operands.Count; i++)
            {
                DARV32DetailItem det = null;
                if (i < details.Count)
                    det = details[i];

                if (i > 0)
                    sb.Append(",");
                if (det != null)
                    sb.Append(det);
                else
                    sb.Append(operands[i]);
            }
            return sb.ToString();
        }
        public virtual string ToRISCV32String()
        {
            StringBuilder sb = new StringBuilder();
            int startindex = 0;
            // Size 2 means a compressed 16-bit encoding, marked by the c. prefix on whichever
            // mnemonic follows.
            if (size == 2)
                sb.Append("c.");
            switch(E)
            {
                case Enum_DARV32Inst.ADD:
                    {
                        // More than two operands with an immediate last selects the immediate
                        // form, e.g. a0, a0, 4 renders addi.
                        if(details.Count > 2 && details.LastOrDefault() is DARV32Imm)
                        {
                            sb.Append("addi");
                        }
                        else
                        {
                            sb.Append("add");
                        }
                    }
                    break;
                case Enum_DARV32Inst.JAL:
                case Enum_DARV32Inst.JALR:
                    {
                        if (operands.Count > 0)
                        {
                            // With x0 as the link register no return address is kept, so the plain
                            // jump aliases are used and rd is skipped.
                            if (operands[0] == "x0" || operands[0] == "zero")
                            {
                                if (E == Enum_DARV32Inst.JAL)
                                    sb.Append("j");
                                else
                                    sb.Append("jr");
                                startindex = 1;
                            }
                            else  if(operands[0] == "x1" || operands[0] == "ra")
                            {
                                sb.Append(E.ToString().ToLower());
                                startindex = 1;
                            }

                            else
                                sb.Append(E.ToString().ToLower());
                        }
                        else
                            sb.Append(E.ToString().ToLower());
                    }
                    break;
                case Enum_DARV32Inst.MOV:
                    {
                        // An empty details list gives null here, which selects mv.
                        if (details.LastOrDefault() is DARV32Imm)
                            sb.Append("li");
                        else
                            sb.Append("mv");
                    }
                    break;
                case Enum_DARV32Inst.SW:
                    {
                        // Only a compressed store whose address base prints as sp becomes swsp,
                        // giving c.swsp after the prefix.
                        if(size == 2 && details.LastOrDefault() is DARV32AAO)
                        {
                            if(((DARV32AAO)details.LastOrDefault())?.Bas?.ToString() == "sp")
                            {
                                sb.Append("swsp");
                            }
                            else
                            {
                                sb.Append("sw");
                            }
                        }
                        else
                        {
                            sb.Append("sw");
                        }
                    }
                    break;
                default:
                    {
                        sb.Append(e.ToString().ToLower());
                    }
                    break;
            }
            sb.Append("\t");
            // A startindex of 1 omits the first operand for the jump aliases chosen above.
            for (int i = startindex; i < operands.Count; i++)
            {
                DARV32DetailItem det = null;
                if (i < details.Count)
                    det = details[i];

                if (i > startindex)
                    sb.Append(",");
                if (det != null)
                    sb.Append(det.ToRISCV32String(this, i));
                else
                    sb.Append(operands[i]);
            }
            return sb.ToString();
        }
        public virtual string ToDisasmDebugString(bool showaddress)
        {
            // Labels print as name and colon only, with no address or encoding.
            if (E == Enum_DARV32Inst.LABEL)
                return Operands.FirstOrDefault() + ":";
            StringBuilder sb = new StringBuilder();
            if(showaddress)
                sb.Append(string.Format("{0:X8} : ", address));
            // The low halfword comes first; a 32-bit encoding adds the high halfword, while a
            // 16-bit one pads with five spaces, the width of one XXXX field and its space, to keep
            // columns aligned.
            sb.Append(string.Format("{0:X4} ", (ushort)data));
            if (Size > 2)
                sb.Append(string.Format("{0:X4} ", (ushort)(data >> 16)));
            else
                sb.Append("     ");
            sb.Append(ToRISCV32String());
            if (showaddress)
            {
                sb.Append(" ");
                sb.Append(ToJumpTargetAddressString());
            }
            return sb.ToString();
        }
        public virtual string ToJumpTargetAddressString()
        {
            switch(E)
            {
                case Enum_DARV32Inst.BEQ:
                case Enum_DARV32Inst.BNE:
                case Enum_DARV32Inst.BLT:
                case Enum_DARV32Inst.BGE:
                case Enum_DARV32Inst.BLTU:
                case Enum_DARV32Inst.BGEU:
                case Enum_DARV32Inst.JAL:
                    {
                        // Rebuilds details from operands, replacing the existing list, so the
                        // immediate is available even if details were never parsed.
                        MakeDetails();
                        var imm = Details.LastOrDefault() as DARV32Imm;
                        if (imm == null)
                            return string.Empty;
                        // The target is relative to this instruction, e.g. Address 0x100 with
                        // offset 0x20 prints <00000120>; JALR is not listed, as its target depends
                        // on a register.
                        return string.Format("<{0:X8}>", Address + imm.Value);
                    }
                default:
                    break;
            }
            return string.Empty;
        }

        #region Members

        /// <summary>
        /// Raw operand text; once MakeDetails runs, details holds parsed items index-aligned with
        /// it.
        /// </summary>
        List<string> operands = new List<string>();
        List<DARV32DetailItem> details = new List<DARV32DetailItem>();
        Enum_DARV32Inst e;
        bool valid = false;
        uint address = 0;
        /// <summary>
        /// Encoding length in bytes: 2 for compressed, larger for full encodings.
        /// </summary>
        int size = 0;
        /// <summary>
        /// Raw encoding; its low 16 bits are the first halfword shown.
        /// </summary>
        uint data = 0;
        int instid = -1;
        bool not_rv32c = false;

        #endregion

        #region Accessors
        public Enum_DARV32Inst E { get { return e; } set { e = value; } }
        public List<string> Operands { get { return operands; } }
        public List<DARV32DetailItem> Details { get { return details; } }
        public bool Valid { get { return valid; } set { valid = value; } }
        public uint Address { get { return address; } set { address = value; } }
        public int Size { get { return size; } set { size = value; } }
        public uint Data { get { return data; } set { data = value; } }
        public int InstId { get { return instid; } set { instid = value; } }
        public bool Not_RV32C { get { return not_rv32c; } set { not_rv32c = value; } }
        #endregion

        #region Methods

        public virtual void MakeDetails()
        {
            details.Clear();
            foreach (string name in operands)
            {
                details.Add(DARV32DetailItem.Parse(name));
            }
            // Containers also parse every sub-instruction, so one call prepares the whole tree.
            if (this is IDARV32InstList)
            {
                foreach (var inst in ((IDARV32InstList)this).Subs())
                {
                    inst.MakeDetails();
                }
            }
        }

        /// <summary>
        /// Builds a base DARV32Inst and copies state through Load; instid and not_rv32c are not
        /// copied, so the copy keeps -1 and false.
        /// </summary>
        public virtual DARV32Inst Clone()
        {
            DARV32Inst ret = new DARV32Inst(E);
            ret.Load(this);
            return ret;
        }

        public virtual void Load(DARV32Inst that)
        {
            this.e = that.e;
            this.operands.Clear();
            this.operands.AddRange(that.operands);
            this.details.Clear();
            // The detail items are shared by reference with the source, not re-parsed.
            this.details.AddRange(that.details);
            this.valid = that.valid;
            this.address = that.address;
            this.size = that.size;
            this.data = that.data;
        }

        #endregion
    }
}
