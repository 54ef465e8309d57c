/*
 * Turns validation error codes into user-facing text by filling localized format strings from the
 * resources class with the offending value's name, address, base, index or data type. Each
 * GetMessage overload serves one error source: the value-info checks, writes and illegal uses in a
 * ladder, syntax errors in operand text, and duplicate coils, timers or counters. Every overload
 * returns null when it has no specific message for the case, so the caller can fall back to its
 * own text. The class keeps no state apart from the Device property, and its methods do not depend
 * on each other's call order.
 */
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using System;

namespace Draverio.Core.Programs.Values
{
    using Properties = Draverio.Common.Properties;

    public class ValErrorTalker : IValErrorTalker
    {
        private IDevice device;
        public IDevice Device
        {
            get { return this.device; }
            set { this.device = value; }
        }

        /// <summary>
        /// Checks run top to bottom and the first matching branch returns. The order is: argument,
        /// local variable, constant, Boolean-default base, counter value at 200 or above, counter
        /// value below 200, C, TV, T, and then a generic catch-all. A null info skips every branch
        /// and yields null, and so does any combination that no branch covers.
        /// </summary>
        public string GetMessage(Enum_IValError err, IValInfo info, IValBaseType vzb, int vzi, IValDataType dat, IValAccessType acc, int arg, bool ishighhalf)
        {
            // This switch has no default case. An argument whose error is not one of these four
            // leaves the block and falls through to the constant, base and generic checks below.
            if (info is ILadArgVal)
            {
                ILadArgVal val = (ILadArgVal)info;
                switch (err)
                {
                    case Enum_IValError.UnsupportedBitWord: return string.Format(Properties.Resources.Format_ArgumentCannotBitWord_0Arg, info.ShowName);
                    case Enum_IValError.UnsupportedWordBit: return string.Format(Properties.Resources.Format_ArgumentCannotWordBit_0Arg, info.ShowName);
                    case Enum_IValError.UnsupportedVZ: return string.Format(Properties.Resources.Format_ArgumentCannotVZ_0Arg_1VZ, info.ShowName, vzb?.E);
                    case Enum_IValError.UnsupportedDatatype:
                        // The format is chosen by the argument's own declared type in val.Dat,
                        // while the requested type dat only fills the second slot. A declared type
                        // that is null or absent from this switch returns null.
                        if (val.Dat?.E is Enum_IValDataType dat1) switch (dat1)
                            {
                                case Enum_IValDataType.BOOL: return string.Format(Properties.Resources.Format_ArgumentBOOL_0Arg_1Dat, info.ShowName, dat?.E);
                                case Enum_IValDataType.WORD:
                                case Enum_IValDataType.UWORD: return string.Format(Properties.Resources.Format_ArgumentWORD_0Arg_1Dat, info.ShowName, dat?.E);
                                case Enum_IValDataType.DWORD:
                                case Enum_IValDataType.UDWORD: return string.Format(Properties.Resources.Format_ArgumentDWORD_0Arg_1Dat, info.ShowName, dat?.E);
                                case Enum_IValDataType.FLOAT: return string.Format(Properties.Resources.Format_ArgumentFLOAT_0Arg_1Dat, info.ShowName, dat?.E);
                            }
                        return null;
                }
            }
            // This mirrors the argument branch, but its default case returns null. A local
            // variable that reaches here never falls through to the later base-specific checks.
            if (info is ILadLocalVal)
            {
                ILadLocalVal val = (ILadLocalVal)info;
                switch (err)
                {
                    case Enum_IValError.UnsupportedBitWord: return string.Format(Properties.Resources.Format_LocalVarCannotBitWord_0Arg, info.ShowName);
                    case Enum_IValError.UnsupportedWordBit: return string.Format(Properties.Resources.Format_LocalVarCannotWordBit_0Arg, info.ShowName);
                    case Enum_IValError.UnsupportedVZ: return string.Format(Properties.Resources.Format_LocalVarCannotVZ_0Arg_1VZ, info.ShowName, vzb?.E);
                    case Enum_IValError.UnsupportedDatatype:
                        if (val.Dat?.E is Enum_IValDataType dat1) switch (dat1)
                            {
                                case Enum_IValDataType.BOOL: return string.Format(Properties.Resources.Format_LocalVarBOOL_0Arg_1Dat, info.ShowName, dat?.E);
                                case Enum_IValDataType.WORD:
                                case Enum_IValDataType.UWORD: return string.Format(Properties.Resources.Format_LocalVarWORD_0Arg_1Dat, info.ShowName, dat?.E);
                                case Enum_IValDataType.DWORD:
                                case Enum_IValDataType.UDWORD: return string.Format(Properties.Resources.Format_LocalVarDWORD_0Arg_1Dat, info.ShowName, dat?.E);
                                case Enum_IValDataType.FLOAT: return string.Format(Properties.Resources.Format_LocalVarFLOAT_0Arg_1Dat, info.ShowName, dat?.E);
                            }
                        return null;
                    default: return null;
                }
            }
            // A value counts as constant when it is flagged IsConst or when its base is K. Only
            // CannotWrite is answered here. Any other error on a constant continues into the
            // branches below, so a K value can still get a data-type message.
            if (info != null && (info.IsConst || info.Bas?.E == Enum_IValBaseType.K))
            {
                if (err == Enum_IValError.CannotWrite)
                {
                    return Properties.Resources.Message_ConstCannotVar;
                }
            }
            // This branch sits before the CV, C, TV and T branches. A base whose default data type
            // is Boolean gets its BadDataType answer here, before any counter or timer rule is
            // tried.
            if (info != null && info.DataTypeAsDefault?.E == Enum_IValDataType.BOOL)
            {
                switch (err)
                {
                    case Enum_IValError.UnsupportedDatatype:
                        // The dedicated text is used only for bit-word access that requests BOOL
                        // or FLOAT, and it passes the address and arg. Any other requested type,
                        // or any other access kind, gets the generic register-BOOL message. For
                        // example, IsBitWord with WORD produces Format_RegisterBOOL.
                        if (acc?.E == Enum_IValAccessType.IsBitWord)
                            switch (dat?.E)
                            {
                                case Enum_IValDataType.BOOL: return string.Format(Properties.Resources.Format_BitWordAsBOOL_0Adr_1Com, info.Address, arg);
                                case Enum_IValDataType.FLOAT: return string.Format(Properties.Resources.Format_BitWordAsFLOAT_0Adr_1Com, info.Address, arg);
                            }
                        return string.Format(Properties.Resources.Format_RegisterBOOL_0Adr_1Dat, info.Address, dat?.E);
                    // Errors other than these three leave the Boolean branch and fall through to
                    // the counter, timer and generic checks.
                    case Enum_IValError.UnsupportedBitWord: return string.Format(Properties.Resources.Format_XYSMCTBitWord_0Bas, info.Bas?.E);
                    case Enum_IValError.UnsupportedWordBit: return string.Format(Properties.Resources.Format_OnlyWordToBit_0Bas, info.Bas?.E);
                }
            }
            // The counter range splits at index 200: CV200 and above are treated as DWORD counters,
            // so a WORD or UWORD request names the DWORD-only rule. Below 200 (see the next
            // branch) the same request is valid and only DWORD or UDWORD is rejected.
            if (info != null && info.Bas?.E == Enum_IValBaseType.CV && info.Idx >= 200 && err == Enum_IValError.UnsupportedDatatype)
            {
                // Worked case with CV250: BOOL points to the C form at index 250, WORD or UWORD
                // names the DWORD-only rule with the address, and FLOAT or a null type gets the
                // DWORD-integer text.
                switch (dat?.E)
                {
                    case Enum_IValDataType.BOOL: return string.Format(Properties.Resources.Format_CVtoC_0Offset, info.Idx);
                    case Enum_IValDataType.WORD:
                    case Enum_IValDataType.UWORD: return string.Format(Properties.Resources.Format_CounterDWORDCannotWORD_0Adr, info.Address);
                }
                return string.Format(Properties.Resources.Format_CounterDWORDInteger_0Adr_1Dat, info.Address, dat?.E);
            }
            if (info != null && info.Bas?.E == Enum_IValBaseType.CV && info.Idx < 200 && err == Enum_IValError.UnsupportedDatatype)
            {
                // Worked case with CV100: DWORD or UDWORD gives the WORD-only message, BOOL points
                // to C at index 100, and other types get the WORD-integer text.
                switch (dat?.E)
                {
                    case Enum_IValDataType.BOOL: return string.Format(Properties.Resources.Format_CVtoC_0Offset, info.Idx);
                    case Enum_IValDataType.DWORD:
                    case Enum_IValDataType.UDWORD: return string.Format(Properties.Resources.Format_CounterWORDCannotDWORD_0Adr, info.Address);
                }
                return string.Format(Properties.Resources.Format_CounterWORDInteger_0Adr_1Dat, info.Address, dat?.E);
            }
            if (info != null && info.Bas?.E == Enum_IValBaseType.C && err == Enum_IValError.UnsupportedDatatype)
            {
                // For C and T, only word-sized requests get a message, pointing to the value
                // form by index. Other types fall through to the generic register message at the
                // end.
                if (dat?.E is Enum_IValDataType dat1) switch (dat1)
                    {
                        case Enum_IValDataType.WORD:
                        case Enum_IValDataType.UWORD:
                        case Enum_IValDataType.DWORD:
                        case Enum_IValDataType.UDWORD: return string.Format(Properties.Resources.Format_CtoCV_0Offset, info.Idx);
                    }
            }
            // Timer values follow the below-200 counter rules with no index split. BOOL points to
            // the T form, DWORD or UDWORD is rejected as too wide, and everything else gets the
            // timer WORD-integer text.
            if (info != null && info.Bas?.E == Enum_IValBaseType.TV && err == Enum_IValError.UnsupportedDatatype)
            {
                switch (dat?.E)
                {
                    case Enum_IValDataType.BOOL: return string.Format(Properties.Resources.Format_TVtoT_0Offset, info.Idx);
                    case Enum_IValDataType.DWORD:
                    case Enum_IValDataType.UDWORD: return string.Format(Properties.Resources.Format_TimerWORDCannotDWORD_0Adr, info.Address);
                }
                return string.Format(Properties.Resources.Format_TimerWORDInteger_0Adr_1Dat, info.Address, dat?.E);
            }
            if (info != null && info.Bas?.E == Enum_IValBaseType.T && err == Enum_IValError.UnsupportedDatatype)
            {
                // T mirrors C. Any word-sized request points to TV at the same index, while BOOL,
                // FLOAT or a null type falls through to the generic block.
                if (dat?.E is Enum_IValDataType dat1) switch (dat1)
                    {
                        case Enum_IValDataType.WORD:
                        case Enum_IValDataType.UWORD:
                        case Enum_IValDataType.DWORD:
                        case Enum_IValDataType.UDWORD: return string.Format(Properties.Resources.Format_TtoTV_0Offset, info.Idx);
                    }
            }
            // This catch-all covers every remaining non-null info, for example C or T asked for
            // FLOAT. A data-type error under word-bit access reports the word-bit as useless, with
            // arg. Otherwise the register WORD message is used.
            if (info != null)
            {
                switch (err)
                {
                    case Enum_IValError.UnsupportedDatatype:
                        if (acc?.E == Enum_IValAccessType.IsWordBit) return string.Format(Properties.Resources.Format_UselessWordBit_0Adr_1Arg, info.Address, arg);
                        return string.Format(Properties.Resources.Format_RegisterWORD_0Adr_1Dat, info.Address, dat?.E);
                    case Enum_IValError.UnsupportedWordBit: return string.Format(Properties.Resources.Format_DVZWordBit_0Bas, info.Bas?.E);
                    case Enum_IValError.UnsupportedBitWord: return string.Format(Properties.Resources.Format_OnlyBitToWord_0Bas, info.Bas?.E);
                }
            }
            return null;
        }

        /// <summary>
        /// Handles two error kinds only. Writing to a constant store gets a message shaped by the
        /// instruction the constant sits in, and illegal use reports X or AI bases. Any other
        /// error, or a null val, returns null.
        /// </summary>
        public string GetMessage(Enum_IValError err, ILadValType valtype, ILadVal val)
        {
            switch (err)
            {
                case Enum_IValError.CannotWrite:
                    if (val != null && val.Store?.IsConst == true)
                    {
                        // The one-slot shape needs exactly two operands and the two-slot shape
                        // needs exactly three, so at most one of them can match. If neither
                        // matches, the plain constant-write text is used.
                        if (this.IsOneEyesDestination(valtype, val, out string inst_name1)) return string.Format(Properties.Resources.Format_ConstCannotAsOneEyesDestination_0Const_1Inst, val.Text, inst_name1);
                        if (this.IsTwoEyesDestination(valtype, val, out string inst_name2)) return string.Format(Properties.Resources.Format_ConstCannotAsTwoEyesDestination_0Const_1Inst, val.Text, inst_name2);
                        return string.Format(Properties.Resources.Format_ConstCannotWrite_0Const, val.Text);
                    }
                    break;
                case Enum_IValError.IllegalUsage:
                    // Both messages name the value by its source text. Any base other than X or AI
                    // returns null.
                    if (val != null && val.Store?.Bas?.E == Enum_IValBaseType.X) return string.Format(Properties.Resources.Format_XCannotWrite_0X, val.Text);
                    if (val != null && val.Store?.Bas?.E == Enum_IValBaseType.AI) return string.Format(Properties.Resources.Format_AICannotWrite_0AI, val.Text);
                    break;
            }
            return null;
        }

        /// <summary>
        /// Recognises an instruction of two operands where the given slot type is the second one,
        /// the first is read-only, and the second is writable. The slot comparison is by reference,
        /// because both sides are interfaces. inst_name is set to the unit type's name as soon as a
        /// type is found, even when the method then returns false.
        /// </summary>
        protected bool IsOneEyesDestination(ILadValType valtype, ILadVal val, out string inst_name)
        {
            inst_name = null;
            ILadUnit unit = val.Parent;
            if (unit == null) return false;
            ILadUnitType type = unit.Type;
            if (type == null) return false;
            inst_name = type.Name;

            if (type.Count != 2) return false;
            if (type[1] != valtype) return false;
            if (type[0].CanWrite) return false;
            if (!valtype.CanWrite) return false;

            return true;
        }
        /// <summary>
        /// Same test for three operands. The given slot must be the third, the first two must be
        /// read-only, and the third must be writable.
        /// </summary>
        protected bool IsTwoEyesDestination(ILadValType valtype, ILadVal val, out string inst_name)
        {
            inst_name = null;
            ILadUnit unit = val.Parent;
            if (unit == null) return false;
            ILadUnitType type = unit.Type;
            if (type == null) return false;
            inst_name = type.Name;

            if (type.Count != 3) return false;
            if (type[2] != valtype) return false;
            if (type[0].CanWrite) return false;
            if (type[1].CanWrite) return false;
            if (!valtype.CanWrite) return false;

            return true;
        }

        /// <summary>
        /// Only SyntaxError on non-empty text is interpreted. The underscore form is tried before
        /// the dot form, so text containing an underscore never reaches the dot check when more
        /// than two fragment ends exist.
        /// </summary>
        public string GetMessage(Enum_IValError err, IValAna ana, string text, string[] frags, int[] fragends)
        {
            if (string.IsNullOrEmpty(text)) return null;
            if (err == Enum_IValError.SyntaxError)
            {
                if (fragends.Length > 2)
                {
                    // The text is split at its first underscore. For example, "D100_" gives adr
                    // "D100" with an empty tail, which selects the tail message, and "D100_x"
                    // gives adr "D100" and mem "x".
                    int index = text.IndexOf('_');
                    if (index >= 0 && index < text.Length)
                    {
                        string adr = text.Substring(0, index);
                        string mem = text.Substring(index + 1);
                        if (string.IsNullOrWhiteSpace(mem)) return string.Format(Properties.Resources.Format_UnderlineTail_0Adr, adr);
                        return string.Format(Properties.Resources.Format_Underline_0Adr_1Mem, adr, mem);
                    }
                }
                // This runs only when the underscore step did not return. It requires at least
                // four fragments and ends, with the third fragment starting with a dot. The text
                // is split at its first dot, so "D100.F" gives adr "D100" and dat "F", and "D100."
                // uses the tail message.
                if (fragends.Length > 3 && frags.Length > 3 && !string.IsNullOrEmpty(frags[2]) && frags[2].StartsWith("."))
                {
                    int index = text.IndexOf('.');
                    if (index >= 0 && index < text.Length)
                    {
                        string adr = text.Substring(0, index);
                        string dat = text.Substring(index + 1);
                        if (string.IsNullOrWhiteSpace(dat)) return string.Format(Properties.Resources.Format_DotTail_0Adr, adr);
                        return string.Format(Properties.Resources.Format_Dot_0Adr_1Mem, adr, dat);
                    }
                }
            }
            return null;
        }
        public string GetMessage(Enum_IValError err, IValAna ana, string text, IValStore store)
        {
            return null;
        }
        public string GetMessage_AnalyzeH(Enum_IValError err, IValAna ana, string text)
        {
            return null;
        }
        public string GetMessage_AnalyzeRegisterOnly(Enum_IValError err, IValAna ana, string text)
        {
            return null;
        }
        public string GetMessage_AnalyzeIdx(Enum_IValError err, IValAna ana, string text, IValBaseType arr, string idx)
        {
            return null;
        }
        public string GetMessage_AnalyzeVZ(Enum_IValError err, IValAna ana, string text, IValBaseType vzb, string vzi)
        {
            return null;
        }
        public string GetMessage_AnalyzeArray(Enum_IValError err, IValAna ana, string text, string idx)
        {
            return null;
        }

        /// <summary>
        /// Both unit and val must be present, but the message text is built from val.Text alone.
        /// Each duplicate kind (coil, timer, counter) has its own format, and any other ladder
        /// error returns null.
        /// </summary>
        public string GetMessage(Enum_ILadError err, ILadUnit unit, ILadVal val)
        {
            if (unit == null) return null;
            if (val == null) return null;
            switch (err)
            {
                case Enum_ILadError.MultiCoil: return string.Format(Properties.Resources.Format_MultiCoil_0Adr, val.Text);
                case Enum_ILadError.MultiTimer: return string.Format(Properties.Resources.Format_MultiTimer_0Adr, val.Text);
                case Enum_ILadError.MultiCounter: return string.Format(Properties.Resources.Format_MultiCounter_0Adr, val.Text);
            }
            return null;
        }
    }

}
