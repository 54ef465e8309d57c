/*
 * Turns function-argument descriptions into ladder value types. LadValTypeToLadArg wraps an
 * ILadArgVal: its access mode picks In, Out or InOut, and its name becomes the name, full name and
 * description. The argument's special use, data type and realize flag choose the instance input
 * list. GetError then checks a value bound to the argument against realize bounds, index rules and
 * timer or counter ranges. LadValTypeToLibLadArg does the same mapping for a library ILibLadArg,
 * with no special-use or realize handling.
 */
namespace Draverio.Core.Programs.Ladders {
    public class LadValTypeToLadArg : LadValType, Draverio.Common.Programs.Ladders.ILadValTypeToLadArg, Draverio.Common.Programs.Ladders.ILadValType, Draverio.Common.Collection.IQList<Draverio.Common.Programs.Ladders.ILadVal>, System.IDisposable {
        /// <summary>
        /// The argument this type was built from; GetError reads its realize flag, RealizeCount and
        /// special use.
        /// </summary>
        private Draverio.Common.Programs.Ladders.ILadArgVal arg;

        /// <summary>
        /// Any access mode other than OUT or INOUT, including IN, maps to In.
        /// </summary>
        protected static Draverio.Common.Programs.Ladders.Enum_ILadValType _GetLadValTypeEnum(Draverio.Common.Programs.Ladders.ILadArgVal _arg) {
            switch (_arg.Acc.E) {
                default: return Draverio.Common.Programs.Ladders.Enum_ILadValType.In;
                case Draverio.Common.Programs.Ladders.Enum_ILadArgAccess.IN: return Draverio.Common.Programs.Ladders.Enum_ILadValType.In;
                case Draverio.Common.Programs.Ladders.Enum_ILadArgAccess.OUT: return Draverio.Common.Programs.Ladders.Enum_ILadValType.Out;
                case Draverio.Common.Programs.Ladders.Enum_ILadArgAccess.INOUT: return Draverio.Common.Programs.Ladders.Enum_ILadValType.InOut;
            }
        }

        public LadValTypeToLadArg(Draverio.Common.Programs.Ladders.ILadArgVal _arg) : base(_GetLadValTypeEnum(_arg), _arg.Name) {
            arg = _arg;
            Dat = arg.Dat as Draverio.Core.Programs.Values.ValDataType;
            Name = arg.Name;
            FullName = new Draverio.Common.Langs.LangText(Name);
            Description = new Draverio.Common.Langs.LangText(Name);

            // At most one input list is added for each argument. Timer uses get the T0/TV0 pair
            // and counter uses get the C0/CV0 pair, whatever the data type.
            switch (arg.SpUse) {
                case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.Timer100ms:
                case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.Timer10ms:
                case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.Timer1ms:
                    InstanceInputs.Add(new string[] { "T0", "TV0" });
                    break;
                case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.CounterWord:
                case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.CounterDword:
                    InstanceInputs.Add(new string[] { "C0", "CV0" });
                    break;
                case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.None:
                    // With no special use, the data type picks the list and IsRealize picks the
                    // array form. Every direction test is against In, so an InOut BOOL argument
                    // gets Bools_Out, or Bools_Out_Array when realized. Realized DWORD and FLOAT
                    // arguments share one array list for all directions, and other data types add
                    // nothing.
                    switch (Dat.E) {
                        case Draverio.Common.Programs.Values.Enum_IValDataType.BOOL:
                            InstanceInputs.Add(arg.IsRealize ? (E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.Bools_In_Array : LadValType.Bools_Out_Array) : (E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.Bools : LadValType.Bools_Out));
                            break;
                        case Draverio.Common.Programs.Values.Enum_IValDataType.WORD:
                        case Draverio.Common.Programs.Values.Enum_IValDataType.UWORD:
                            InstanceInputs.Add(arg.IsRealize ? (E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.Words_In_Array : LadValType.Words_Out_Array) : (E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.Words_In : LadValType.Words_Out));
                            break;
                        case Draverio.Common.Programs.Values.Enum_IValDataType.DWORD:
                        case Draverio.Common.Programs.Values.Enum_IValDataType.UDWORD:
                            InstanceInputs.Add(arg.IsRealize ? LadValType.DWords_Array : (E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.DWords_In : LadValType.DWords_Out));
                            break;
                        case Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT:
                            InstanceInputs.Add(arg.IsRealize ? LadValType.Floats_Array : (E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.Floats_In : LadValType.Floats_Out));
                            break;
                    }
                    break;
            }

            InvalidateInstances();
        }

        public Draverio.Common.Programs.Ladders.ILadArgVal Arg {
            get {
                return arg;
            }
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure is returned. A base error wins
        /// over every argument rule, and null means the value is accepted.
        /// </summary>
        public override Draverio.Common.Programs.Values.IValError GetError(Draverio.Common.Programs.Ladders.ILadVal val) {
            var err = base.GetError(val);
            if (err != null) {
                return err;
            }

            // A realized argument is written through, so a constant store is rejected before
            // anything else about it is checked.
            if (Arg.IsRealize) {
                if (val.Store.IsConst) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.CannotWrite);
            }
            // The whole run of RealizeCount items must fit in the base range that holds its start.
            // With RealizeCount 4 and Idx 10 the last item is 13, so if the base contains 10 but
            // not 13 the result is Overflow carrying that base. The same test repeats for the
            // ContainEx range.
            if (Arg.IsRealize) {
                var lad = val.Store.Bas;
                if (lad == null) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.IllegalUsage);
                if (lad.Contain(val.Store.Idx) &&
                    !lad.Contain(val.Store.Idx + Arg.RealizeCount - 1)) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.Overflow) { Bas = lad };
                if (lad.ContainEx(val.Store.Idx) &&
                    !lad.ContainEx(val.Store.Idx + Arg.RealizeCount - 1)) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.Overflow) { Bas = lad };
            }
            // VZ stores are refused for every argument.
            if (val.Store.IsVz) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.UnsupportedVZ);
            // Array indexing is allowed only on realized arguments, and only a constant K index is
            // bounds-checked. With RealizeCount 4, indexes 0 to 3 pass and 4 gives OutOfArray.
            if (val.Store.IsArrayIndex) {
                if (!Arg.IsRealize) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.IllegalUsage);
                if (val.Store.Vzb?.E == Draverio.Common.Programs.Values.Enum_IValBaseType.K) {
                    if (val.Store.Vzi < 0 ||
                        val.Store.Vzi >= Arg.RealizeCount) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.OutOfArray);
                }
            }
            // Special-use arguments need a base. Timer uses accept only T or TV bases and counter
            // uses accept only C or CV, and this is checked before the index range for the exact
            // kind.
            if (Arg.SpUse != Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.None) {
                var bas = val.Store.Bas;
                if (bas == null) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.IllegalUsage);
                switch (Arg.SpUse) {
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.Timer100ms:
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.Timer10ms:
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.Timer1ms:
                        if (bas.E != Draverio.Common.Programs.Values.Enum_IValBaseType.T && bas.E != Draverio.Common.Programs.Values.Enum_IValBaseType.TV) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.MustBeTimer);
                        break;
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.CounterWord:
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.CounterDword:
                        if (bas.E != Draverio.Common.Programs.Values.Enum_IValBaseType.C && bas.E != Draverio.Common.Programs.Values.Enum_IValBaseType.CV) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.MustBeCounter);
                        break;
                }
                // Index ranges for each kind, lower bound included and upper bound excluded:
                // CounterWord 0 to 199, CounterDword 200 to 234, Timer100ms 0 to 199, Timer10ms
                // 200 to 249, Timer1ms 250 to 255. For example, a Timer10ms argument bound to
                // index 250 gets MustBeTimer10ms.
                switch (Arg.SpUse) {
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.CounterWord:
                        if (val.Store.Idx < 0 ||
                            val.Store.Idx >= 200) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.MustBeCounterWord);
                        break;
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.CounterDword:
                        if (val.Store.Idx < 200 ||
                            val.Store.Idx >= 235) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.MustBeCounterDword);
                        break;
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.Timer100ms:
                        if (val.Store.Idx < 0 ||
                            val.Store.Idx >= 200) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.MustBeTimer100ms);
                        break;
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.Timer10ms:
                        if (val.Store.Idx < 200 ||
                            val.Store.Idx >= 250) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.MustBeTimer10ms);
                        break;
                    case Draverio.Common.Programs.Ladders.Enum_LadArgSpecialUse.Timer1ms:
                        if (val.Store.Idx < 250 ||
                            val.Store.Idx >= 256) return new Values.ValError(Draverio.Common.Programs.Values.Enum_IValError.MustBeTimer1ms);
                        break;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Unlike LadValTypeToLadArg, no realize flag or special use is read, so the input list depends
    /// only on data type and direction; FullName and Description are not set here.
    /// </summary>
    public class LadValTypeToLibLadArg : LadValType, Draverio.Common.Programs.Ladders.ILadValTypeToLibLadArg, Draverio.Common.Programs.Ladders.ILadValType, Draverio.Common.Collection.IQList<Draverio.Common.Programs.Ladders.ILadVal>, System.IDisposable {
        private Draverio.Common.Libraries.Ladders.ILibLadArg arg;

        protected static Draverio.Common.Programs.Ladders.Enum_ILadValType _GetLadValTypeEnum(Draverio.Common.Libraries.Ladders.ILibLadArg _arg) {
            switch (_arg.Acc.E) {
                default: return Draverio.Common.Programs.Ladders.Enum_ILadValType.In;
                case Draverio.Common.Programs.Ladders.Enum_ILadArgAccess.IN: return Draverio.Common.Programs.Ladders.Enum_ILadValType.In;
                case Draverio.Common.Programs.Ladders.Enum_ILadArgAccess.OUT: return Draverio.Common.Programs.Ladders.Enum_ILadValType.Out;
                case Draverio.Common.Programs.Ladders.Enum_ILadArgAccess.INOUT: return Draverio.Common.Programs.Ladders.Enum_ILadValType.InOut;
            }
        }
        public LadValTypeToLibLadArg(Draverio.Common.Libraries.Ladders.ILibLadArg _arg) : base(_GetLadValTypeEnum(_arg), _arg.Name) {
            arg = _arg;
            Dat = _arg.Dat as Draverio.Core.Programs.Values.ValDataType;

            // Only In picks the input list; Out and InOut both get the _Out list, so an InOut WORD
            // argument gets Words_Out. Data types outside the four cases add no list.
            switch (Dat.E) {
                case Draverio.Common.Programs.Values.Enum_IValDataType.BOOL:
                    InstanceInputs.Add(E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.Bools : LadValType.Bools_Out);
                    break;
                case Draverio.Common.Programs.Values.Enum_IValDataType.WORD:
                case Draverio.Common.Programs.Values.Enum_IValDataType.UWORD:
                    InstanceInputs.Add(E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.Words_In : LadValType.Words_Out);
                    break;
                case Draverio.Common.Programs.Values.Enum_IValDataType.DWORD:
                case Draverio.Common.Programs.Values.Enum_IValDataType.UDWORD:
                    InstanceInputs.Add(E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.DWords_In : LadValType.DWords_Out);
                    break;
                case Draverio.Common.Programs.Values.Enum_IValDataType.FLOAT:
                    InstanceInputs.Add(E == Draverio.Common.Programs.Ladders.Enum_ILadValType.In ? LadValType.Floats_In : LadValType.Floats_Out);
                    break;
            }

            InvalidateInstances();
        }

        public Draverio.Common.Libraries.Ladders.ILibLadArg Arg {
            get {
                return arg;
            }
        }
    }
}
