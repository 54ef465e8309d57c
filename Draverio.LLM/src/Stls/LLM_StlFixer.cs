/*
 * Repairs STL instruction text so that it parses, and converts instructions back into the wording
 * given by AssistantRules. FixUnit(string, ...) normalizes an instruction name and edits its
 * argument list in place, using the Renames table and fixed rewrite rules, and it reports a
 * trailing rising-edge P separately. FixUnit(StlUnit, ...) works on a parsed unit and re-addresses
 * T, C, TV and CV operands that carry an error to the data type their slot expects.
 * ToOpenAIAssistantRule goes the other way. Both tables are static and filled by LoadXml, so they
 * stay empty until it has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Draverio.Common;
using Draverio.Common.LLM.Stls;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Values;

namespace Draverio.LLM.Stls
{
    public class LLM_StlFixer : ILLM_StlFixer
    {
        /// <summary>
        /// Matches a name written with "(P)", such as "MOV(P)", and captures "MOV" so that it can
        /// become "MOVP".
        /// </summary>
        public static Regex Regex_INSTP = new Regex(@"^\s*([^\(]+)\(P\)\s*$", RegexOptions.Compiled);
        /// <summary>
        /// Maps names to replacement instruction names. FixUnit also checks its keys when joining a
        /// name with its first argument.
        /// </summary>
        public static readonly Dictionary<string, string> Renames = new Dictionary<string, string>();
        /// <summary>
        /// Maps instruction names to the form returned by ToOpenAIAssistantRule; a value of "A"
        /// there makes the first argument the name.
        /// </summary>
        public static readonly Dictionary<string, string> AssistantRules = new Dictionary<string, string>();

        /// <summary>
        /// Reads the renames and the assistant's names of Xmls/LLM_STLFixer.xml (App loads it at the start).
        /// </summary>
        public static void LoadXml(XElement xe)
        {
            // Both tables are cleared first, so loading again replaces the earlier entries instead
            // of merging them; within one load, a later duplicate key overwrites an earlier one.
            LLM_StlFixer.Renames.Clear();
            LLM_StlFixer.AssistantRules.Clear();
            foreach (var xc_vals in xe.Elements())
            {
                var name = xc_vals.Name.LocalName;
                switch (name)
                {
                    case "Renames":
                        {
                            foreach (var xc in xc_vals.Elements())
                            {
                                // A __REPLACE element takes its key from its Name attribute rather
                                // than its element name and must carry that attribute; other
                                // elements use their own name as key. The Assistents section below
                                // follows the same rule.
                                if (xc.Name.LocalName == "__REPLACE")
                                {
                                    LLM_StlFixer.Renames[xc.Attribute("Name").Value] = xc.Value;
                                }
                                else
                                {
                                    LLM_StlFixer.Renames[xc.Name.LocalName] = xc.Value;
                                }
                            }
                            break;
                        }
                    case "Assistents":
                        {
                            foreach (var xc in xc_vals.Elements())
                            {
                                if (xc.Name.LocalName == "__REPLACE")
                                {
                                    LLM_StlFixer.AssistantRules[xc.Attribute("Name").Value] = xc.Value;
                                }
                                else
                                {
                                    LLM_StlFixer.AssistantRules[xc.Name.LocalName] = xc.Value;
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 修正单行指令的错误。
        /// </summary>
        /// <param name="typename">指令本身。</param>
        /// <param name="args">指令参数。</param>
        /// <param name="rising">是否附加上升沿脉冲触发。</param>
        /// <returns>修正后的指令本身。</returns>
        public string FixUnit(string typename, IList<string> args, out bool rising)
        {
            // rising is set before any early return, so callers see false unless the P-suffix step
            // below sets it. Names are upper-cased; arguments are upper-cased only in a local copy
            // for the negation check.
            rising = false;
            if (string.IsNullOrEmpty(typename))
                return typename;
            typename = typename.ToUpper();

            #region Step-标签
            // A name ending with a colon is a label: "START:" becomes LBL with the single argument
            // "START", and any other arguments are discarded.
            if (typename.EndsWith(":"))
            {
                args.Clear();
                args.Add(typename.Substring(0, typename.Length - 1));
                typename = "LBL";
                return typename;
            }
            #endregion

            #region Step-指令
            Match rgm_any = Regex_INSTP.Match(typename);
            if (rgm_any.Success)
                typename = rgm_any.Groups[1].Value + "P";

            // If the name joined with its first argument is a Renames key or a name
            // StlUnitType.Parse accepts, the two are merged. For example, "OUT" with first
            // argument "H" becomes "OUTH" when that joined name is accepted.
            if (args.Count > 0)
            {
                string a0 = typename + args[0];
                bool typename_contadd = false;
                if (Renames.ContainsKey(a0))
                    typename_contadd = true;
                else if (StlUnitType.Parse(a0) != null)
                    typename_contadd = true;
                if (typename_contadd)
                {
                    args.RemoveAt(0);
                    typename = a0;
                }
            }

            if (Renames.TryGetValue(typename, out string typename_word))
                typename = typename_word;

            // A negation word as first argument turns a contact into its inverted form, so LD NOT
            // X0 becomes LDI X0. The word is removed even for names not listed, and those names
            // stay unchanged.
            if (args.Count > 0)
            {
                string arg0 = args[0].ToUpper();
                if (arg0 == "NOT" || arg0 == "LDI" || arg0 == "ANI" || arg0 == "NC")
                {
                    switch (typename)
                    {
                        case "LD":
                            typename = "LDI";
                            break;
                        case "AND":
                            typename = "ANDI";
                            break;
                        case "OR":
                            typename = "ORI";
                            break;
                        case "LDIM":
                            typename = "LDIIM";
                            break;
                        case "ANDIM":
                            typename = "ANDIIM";
                            break;
                        case "ORIM":
                            typename = "ORIIM";
                            break;
                    }
                    args.RemoveAt(0);
                }
            }
            // Renames may map a name to an empty string, which is returned at once.
            if (string.IsNullOrEmpty(typename))
                return typename;

            // A trailing P that is not part of an accepted name is split off as the rising flag:
            // "MOVP", if the parser rejects it, becomes MOV with rising true. NOP is excluded, so
            // its P is kept.
            if (typename.EndsWith("P") && StlUnitType.Parse(typename) == null && typename != "NOP")
            {
                typename = typename.Substring(0, typename.Length - 1);
                rising = true;
            }
            #endregion

            // RST of a D register is rewritten as moving zero into it, so RST D10 becomes MOV K0
            // D10. The MOV case below then keeps this order, because the second argument does not
            // start with K.
            if (typename == "RST" || typename == "RSTIM")
                if (args.Count > 0 && args[0].StartsWith("D", System.StringComparison.OrdinalIgnoreCase))
                {
                    string arg0 = args[0];
                    typename = "MOV";
                    args.Clear();
                    args.Add("K0");
                    args.Add(arg0);
                }

            switch (typename)
            {
                #region Step-梯形图指令
                // OUT or OUTH on a timer or counter becomes TON or CTU, and a bare number after T
                // or C is moved to the TV or CV form: OUT T5 becomes TON TV5, and OUT C3 becomes
                // CTU CV3. TV and CV are checked first because int.TryParse fails on "V5", so the
                // T rule alone would leave OUT TV5 unchanged.
                case "OUT":
                case "OUTH":
                    if (args.Count > 0 && args[0].StartsWith("TV"))
                    {
                        typename = "TON";
                        break;
                    }
                    if (args.Count > 0 && args[0].StartsWith("CV"))
                    {
                        typename = "CTU";
                        break;
                    }
                    if (args.Count > 0 && args[0].StartsWith("T") && int.TryParse(args[0].Substring(1), out int t))
                    {
                        typename = "TON";
                        args[0] = string.Format("TV{0}", t);
                        break;
                    }
                    if (args.Count > 0 && args[0].StartsWith("C") && int.TryParse(args[0].Substring(1), out int c))
                    {
                        typename = "CTU";
                        args[0] = string.Format("CV{0}", c);
                        break;
                    }
                    break;
                case "SET":
                case "SETIM":
                case "RST":
                case "RSTIM":
                    // A single-operand SET or RST gets a count of K1; ToOpenAIAssistantRule drops
                    // that K1 again.
                    if (args.Count != 1)
                        break;
                    args.Add("K1");
                    break;
                case "TON":
                case "TONR":
                case "TOF":
                    if (args.Count > 0 && args[0].StartsWith("T") && int.TryParse(args[0].Substring(1), out int t2))
                        args[0] = string.Format("TV{0}", t2);
                    break;
                case "CTU":
                case "CTD":
                case "CTUD":
                    if (args.Count > 0 && args[0].StartsWith("C") && int.TryParse(args[0].Substring(1), out int c2))
                        args[0] = string.Format("CV{0}", c2);
                    break;
                case "SFT":
                case "SFTP":
                    if (args.Count <= 0)
                        break;
                    // Splits the operand into a register prefix and a trailing number, moving p1
                    // to the first digit inside the Substring call. For example, SFT X10 becomes
                    // SHL K2X10 K1, and SFTP becomes SHLP. An operand with no trailing digits, or
                    // made only of digits, is left as it is.
                    string typenameX = args[0];
                    int p1 = typenameX.Length - 1;
                    while (p1 >= 0 && char.IsDigit(typenameX[p1]))
                        p1--;
                    if (p1 >= 0 && p1 + 1 < typenameX.Length)
                    {
                        if (int.TryParse(typenameX.Substring(p1 = p1 + 1), out int x))
                        {
                            string regx = typenameX.Substring(0, p1);
                            args.Clear();
                            args.Add(string.Format("K2{0}{1}", regx, x));
                            args.Add("K1");
                            if (typename == "SFTP")
                                typename = "SHLP";
                            else
                                typename = "SHL";
                        }
                    }
                    break;
                case "ZRST":
                    // A range reset on one register kind becomes RST with a count: ZRST M10 M19
                    // becomes RST M10 K10 (19 - 10 + 1). Only the first characters are compared
                    // and the rest must parse as integers, so a two-letter prefix such as TV
                    // leaves the line unchanged.
                    if (args.Count >= 2 && !string.IsNullOrEmpty(args[0]) && !string.IsNullOrEmpty(args[1]) && args[0][0] == args[1][0] && int.TryParse(args[0].Substring(1), out int zs1) && int.TryParse(args[1].Substring(1), out int zs2))
                    {
                        string data = args[0];
                        args.Clear();
                        args.Add(data);
                        args.Add("K" + (zs2 - zs1 + 1).ToString());
                        typename = "RST";
                    }
                    break;
                #endregion
                #region Step-算术指令
                case "INC":
                case "INCD":
                case "DEC":
                case "DECD":
                    // A one-operand INC or DEC uses the operand as both source and destination:
                    // INC D0 becomes INC D0 D0.
                    if (args.Count != 1)
                        break;
                    args.Add(args.LastOrDefault());
                    break;
                case "ADD":
                case "ADDD":
                case "ADDF":
                case "SUB":
                case "SUBD":
                case "SUBF":
                case "MUL":
                case "MULD":
                case "MULF":
                case "DIV":
                case "DIVD":
                case "DIVF":
                    // With two operands, the last one is repeated as the destination: ADD D0 D1
                    // becomes ADD D0 D1 D1.
                    if (args.Count != 2)
                        break;
                    args.Add(args.LastOrDefault());
                    break;
                case "MOV":
                case "MOVD":
                case "MOVF":
                    // A constant given second is swapped into the source slot, so MOV D0 K5
                    // becomes MOV K5 D0. An operand like K2Y0, with a digit and then a letter
                    // after the K, is not treated as a constant and stays in place.
                    if (args.Count != 2)
                        break;
                    if (!args[1].StartsWith("K", System.StringComparison.OrdinalIgnoreCase))
                        break;
                    if (args[1].Length > 2 && char.IsDigit(args[1][1]) && char.IsLetter(args[1][2]))
                        break;
                    string tmp_arg = args[0];
                    args[0] = args[1];
                    args[1] = tmp_arg;
                    break;
                #endregion
                #region Step-触点指令
                case "LDI":
                case "ANDI":
                case "ORI":
                    // With no operand left, these contact forms become the operand-less INV; the P
                    // and F forms below become MEP and MEF in the same way.
                    if (args.Count != 0)
                        break;
                    typename = "INV";
                    break;
                case "LDP":
                case "ANDP":
                case "ORP":
                    if (args.Count != 0)
                        break;
                    typename = "MEP";
                    break;
                case "LDF":
                case "ANDF":
                case "ORF":
                    if (args.Count != 0)
                        break;
                    typename = "MEF";
                    break;
                #endregion
                #region Step-其余
                // These names return null instead of a name.
                case "END":
                case "ENDP":
                    return null;
                case "NOP":
                case "NOPLF":
                case "PAGE":
                    return null;
                    #endregion
            }

            return typename;
        }


        /// <summary>
        /// For each operand flagged with an error, a BOOL slot given a T or C address gets the Bool
        /// store on the same base, and a non-BOOL slot given TV or CV gets the word store. The new
        /// address is written into the operand, and into args at the same index when args is long
        /// enough. Returns true in every case.
        /// </summary>
        public bool FixUnit(StlUnit unit, IList<string> args)
        {
            IValSystem es = App.VS;
            bool result = true;
            for (int i = 0; i < unit.Count; ++i)
            {
                LadVal ladval = unit[i] as LadVal;
                if (ladval == null)
                    continue;
                if (ladval.Error == null)
                    continue;
                // Operands whose text does not analyse to an address, or whose base is not one of
                // the four below, are left alone.
                IValAna ha = es.GetAna(ladval.Text);
                if (ha == null)
                    continue;
                switch (ha.Bas?.E)
                {
                    case Enum_IValBaseType.T:
                        if (ladval.Type.Dat.E != Enum_IValDataType.BOOL)
                            continue;
                        IValStore hsBoolTogether_T = es.GetStore(es.GetBase("T"), ha.Idx, ha.Vzb, ha.Vzi, ValDataType.Bool, ha.Acc, ha.Arg, ha.IsHighHalf);
                        if (hsBoolTogether_T == null)
                            continue;
                        ladval.Text = hsBoolTogether_T.Address;
                        if (i >= args.Count)
                            continue;
                        args[i] = ladval.Text;
                        break;
                    case Enum_IValBaseType.C:
                        if (ladval.Type.Dat.E != Enum_IValDataType.BOOL)
                            continue;
                        IValStore hsBoolTogether_C = es.GetStore(es.GetBase("C"), ha.Idx, ha.Vzb, ha.Vzi, ValDataType.Bool, ha.Acc, ha.Arg, ha.IsHighHalf);
                        if (hsBoolTogether_C == null)
                            continue;
                        ladval.Text = hsBoolTogether_C.Address;
                        if (i >= args.Count)
                            continue;
                        args[i] = ladval.Text;
                        break;
                    case Enum_IValBaseType.CV:
                        if (ladval.Type.Dat.E == Enum_IValDataType.BOOL)
                            continue;
                        // CV indices below 200 use a Word store and the others a DWord store: CV5
                        // gives Word, and CV200 gives DWord.
                        IValStore hsWordTogether_CV = es.GetStore(es.GetBase("CV"), ha.Idx, ha.Vzb, ha.Vzi, ha.Idx < 200 ? ValDataType.Word : ValDataType.DWord, ha.Acc, ha.Arg, ha.IsHighHalf);
                        if (hsWordTogether_CV == null)
                            continue;
                        ladval.Text = hsWordTogether_CV.Address;
                        if (i >= args.Count)
                            continue;
                        args[i] = ladval.Text;
                        break;
                    case Enum_IValBaseType.TV:
                        if (ladval.Type.Dat.E == Enum_IValDataType.BOOL)
                            continue;
                        IValStore hsWordTogether_TV = es.GetStore(es.GetBase("TV"), ha.Idx, ha.Vzb, ha.Vzi, ValDataType.Word, ha.Acc, ha.Arg, ha.IsHighHalf);
                        if (hsWordTogether_TV == null)
                            continue;
                        ladval.Text = hsWordTogether_TV.Address;
                        if (i >= args.Count)
                            continue;
                        args[i] = ladval.Text;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reverses FixUnit's rewrites and edits args in place: SET M0 K1 becomes SET M0, and
        /// operands starting with TV or CV get a T or C prefix in place of those two letters, via
        /// SafeSub(2). A rising flag puts the P back before the AssistantRules lookup, so ("MOV",
        /// [D0, D1], true) is looked up as MOVP.
        /// </summary>
        public string ToOpenAIAssistantRule(string typename, IList<string> args, bool rising)
        {
            if (typename == "SET" || typename == "SETIM" || typename == "RST" || typename == "RSTIM")
                if (args.Count == 2 && args[1] == "K1")
                    args.RemoveAt(1);
            for (int i = 0; i < args.Count; ++i)
            {
                string arg = args[i];
                if (string.IsNullOrEmpty(arg))
                    continue;
                if (arg.StartsWith("TV", System.StringComparison.OrdinalIgnoreCase))
                    args[i] = "T" + arg.SafeSub(2);
                else if (arg.StartsWith("CV", System.StringComparison.OrdinalIgnoreCase))
                    args[i] = "C" + arg.SafeSub(2);
            }
            if (rising)
                typename = typename + "P";
            if (AssistantRules.TryGetValue(typename, out string l1))
                typename = l1;
            // A rule value of "A" means the name is taken from the first argument, which is then
            // removed from the list. With no arguments, the name stays "A".
            if (typename == "A" && args.Count > 0)
            {
                typename = args[0];
                args.RemoveAt(0);
            }
            return typename;
        }
    }
}
