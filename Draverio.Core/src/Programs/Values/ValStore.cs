/*
 * Holds one operand of a ladder program, which is a reference to a device value (ValInfo) plus
 * index register, bit or word access mode, data type and a boxed constant value, and turns it into
 * display text, C index expressions and ordering keys. Address and ShowName walk a fixed chain of
 * cases where access mode comes first, then high half, index register and array index, then the
 * parent's own text. The typed getters (GetInt, GetUInt, GetFloat, GetText, GetBinary) are shared
 * by ShowValue, CompareTo, GetHashCode and the delta logic. Every setter brackets its field write
 * with PropertyChanging and PropertyChanged. ValStoreDelta pairs two stores so that equal offset
 * patterns between pairs can be recognised.
 */
using static Draverio.Common.App;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Ladders;
using System;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Programs.Values
{
    /*-----ValStore-----*/
    public class ValStore : IValStore, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IComparable
    {
        /*-----Members-----*/
        private ValInfo parent;
        /// <summary>
        /// Index register base. V or Z makes it an index register offset (HasVZ), while D or K
        /// makes it an array index (IsArrayIndex).
        /// </summary>
        private ValBaseType vzb;
        /// <summary>
        /// Register number or literal index that goes with vzb, e.g. 3 for V3, or the literal 3 in
        /// [3] when vzb is K.
        /// </summary>
        private int vzi;
        private ValDataType dat;
        private ValAccessType acc;
        /// <summary>
        /// Bit number for word-bit access, or the K digit count for bit-word access.
        /// </summary>
        private int arg;
        private bool ishighhalf;
        /// <summary>
        /// Boxed raw value, read through GetInt, GetUInt, GetFloat, GetText or GetBinary, which
        /// each check the runtime type.
        /// </summary>
        private object val;
        /// <summary>
        /// Plain counter with no change notification, unlike the other settable members.
        /// </summary>
        private int tick;
        /*-----Properties-----*/
        public ValInfo Parent => parent;
        /// <summary>
        /// Both ValSys and Device walk up through parent. Device has no null check, so it needs a
        /// parent whose chain reaches a device.
        /// </summary>
        public ValSystem ValSys => parent?.Parent;
        public Draverio.Common.Programs.Devices.IDevice Device => ValSys.Parent.Device;
        /// <summary>
        /// When there is no parent, display settings fall back to address mode, width 100 and 12
        /// characters.
        /// </summary>
        public Enum_ShowValueMode ShowValueMode => parent?.ShowValueMode ?? Enum_ShowValueMode.Address;
        public double UnitWidth => parent?.UnitWidth ?? 100.0;
        public int UnitMaxChar => parent?.UnitMaxChar ?? 12;
        IValInfo IValStore.Parent => Parent;
        public IValBaseType Bas => parent?.Bas;
        public int Idx => parent?.Idx ?? 0;
        public ValBaseType Vzb
        {
            get { return vzb; }
            set { _SetVzb(value); }
        }
        IValBaseType IValStore.Vzb => vzb;
        public int Vzi
        {
            get { return vzi; }
            set { _SetVzi(value); }
        }
        public ValDataType Dat
        {
            // Falls back to the base type's default data type, then to Word. The constructor sets
            // Word, so the fallbacks apply only after Dat is set to null or after Dispose.
            get { return dat ?? (ValDataType)Bas?.DefaultDataType ?? ValDataType.Word; }
            set { _SetDat(value); }
        }
        IValDataType IValStore.Dat => dat;
        public ValAccessType Acc
        {
            // A null access type reads as Normal here. The explicit IValStore.Dat above returns
            // the raw field instead of this fallback.
            get { return acc ?? ValAccessType.Normal; }
            set { _SetAcc(value); }
        }
        IValAccessType IValStore.Acc => Acc;
        public int Arg
        {
            get { return arg; }
            set { _SetArg(value); }
        }
        public bool IsHighHalf
        {
            get { return ishighhalf; }
            set { _SetIsHighHalf(value); }
        }
        public object Value
        {
            get { return val; }
            set { _SetValue(value); }
        }
        public string Address
        {
            // Builds the canonical operand text. Access mode cases return first, and anything else
            // falls through to the high-half, index register and array checks in that order.
            get
            {
                if (parent == null) return "NULL0";
                switch (acc?.E)
                {
                    case Enum_IValAccessType.IsBitWord:
                        // Bit-word form puts the K digit count first, e.g. arg 4 on parent address
                        // P gives "K4P", and with index register V1 it gives "K4PV1".
                        return (HasVZ) ? $"K{arg}{parent.Address}{vzb}{vzi}" : $"K{arg}{parent.Address}";
                    case Enum_IValAccessType.IsWordBit:
                        // With no index register the bit number is written in hex, e.g. arg 10
                        // gives "P.A". With an index register it is written in decimal.
                        return (HasVZ) ? $"{parent.Address}.{arg}{vzb}{vzi}" : $"{parent.Address}.{arg:X}";
                    case Enum_IValAccessType.Const:
                        if (Dat?.E == Enum_IValDataType.STRING)
                        {
                            return GetText();
                        }
                        else if (Bas?.E == Enum_IValBaseType.H)
                        {
                            // Hex constants go through GetUInt, so a negative int is shown as its
                            // 32-bit pattern, e.g. -1 gives "HFFFFFFFF".
                            return $"H{GetUInt():X}";
                        }
                        else
                        {
                            // Non-hex constants print the boxed value with its own ToString, not
                            // through GetInt.
                            return $"K{val}";
                        }
                    case Enum_IValAccessType.NullPtr:
                        return "NULL";
                }
                if (IsHighHalf && HasVZ) return $"{parent.Address}H{vzb}{vzi}";
                // A K base array index is a literal subscript, e.g. "PH[3]", while a D base keeps
                // the register name, e.g. "PH[D3]".
                if (IsHighHalf && IsArrayIndex) return (vzb.E == Enum_IValBaseType.K) ? $"{parent.Address}H[{vzi}]" : $"{parent.Address}H[{vzb}{vzi}]";
                if (IsHighHalf) return $"{parent.Address}H";
                if (HasVZ) return $"{parent.Address}{vzb}{vzi}";
                if (IsArrayIndex) return (vzb.E == Enum_IValBaseType.K) ? $"{parent.Address}[{vzi}]" : $"{parent.Address}[{vzb}{vzi}]";
                return parent.Address;
            }
        }
        public string ShowName
        {
            // Follows Address case for case, with three differences: 16-bit hex constants are
            // shortened, argument bit-word stores can carry an array suffix, and 32-bit values may
            // be shown as a register pair.
            get
            {
                if (parent == null) return "NULL0";
                switch (acc?.E)
                {
                    case Enum_IValAccessType.IsBitWord:
                        return (HasVZ) ? $"K{arg}{parent.Address}{vzb}{vzi}" : $"K{arg}{parent.Address}";
                    case Enum_IValAccessType.IsWordBit:
                        return (HasVZ) ? $"{parent.Address}.{arg}{vzb}{vzi}" : $"{parent.Address}.{arg:X}";
                    case Enum_IValAccessType.Const:
                        if (Dat?.E == Enum_IValDataType.STRING)
                        {
                            return GetText();
                        }
                        else if (Bas?.E == Enum_IValBaseType.H)
                        {
                            // Truncating to UInt16 drops the sign extension for 2-byte types, so
                            // -1 shows as "HFFFF" here but as "HFFFFFFFF" in Address.
                            if (Dat.SizeOf == 2)
                                return $"H{(UInt16)GetUInt():X}";
                            else
                                return $"H{GetUInt():X}";
                        }
                        else
                        {
                            return $"K{val}";
                        }
                    case Enum_IValAccessType.NullPtr:
                        return "NULL";
                }
                if (IsHighHalf && HasVZ) return $"{parent.Address}H{vzb}{vzi}";
                if (IsHighHalf && IsArrayIndex) return (vzb.E == Enum_IValBaseType.K) ? $"{parent.Address}H[{vzi}]" : $"{parent.Address}H[{vzb}{vzi}]";
                if (IsHighHalf) return $"{parent.Address}H";
                if (HasVZ) return $"{parent.Address}{vzb}{vzi}";
                // Argument bit-word stores keep the K prefix and also allow an array suffix, e.g.
                // "K4P[D2]", which Address does not produce.
                if (IsArgument && IsBitWord)
                {
                    var ou = $"K{arg}{parent.Address}";
                    if (IsArrayIndex)
                    {
                        if (vzb.E == Enum_IValBaseType.K)
                        {
                            ou = $"{ou}[{vzi}]";
                        }
                        else
                        {
                            ou = $"{ou}[{vzb}{vzi}]";
                        }
                    }
                    return ou;
                }
                if (IsArrayIndex)
                {
                    return (vzb.E == Enum_IValBaseType.K) ? $"{parent.Address}[{vzi}]" : $"{parent.Address}[{vzb}{vzi}]";
                }
                // A global option shows 4-byte values as two consecutive registers, except for CV
                // index 200 and above (IsDiCount).
                if (Common.App.MC.GS.ShowDWord)
                {
                    if (Dat?.SizeOf == 4)
                    {
                        if (!IsDiCount)
                        {
                            switch (this.ShowValueMode)
                            {
                                case Enum_ShowValueMode.Address:
                                    // Pair form joins base and index twice, e.g. base D and Idx 10
                                    // give "D10D11".
                                    return $"{Bas}{Idx}{Bas}{Idx + 1}";
                                case Enum_ShowValueMode.AddrAndLabel:
                                    if (string.IsNullOrEmpty(parent?.Label))
                                    {
                                        return $"{Bas}{Idx}{Bas}{Idx + 1}";
                                    }
                                    return $"{parent.Label}:{Bas}{Idx}{Bas}{Idx + 1}";
                                case Enum_ShowValueMode.Label:
                                    if (!string.IsNullOrEmpty(parent?.Label))
                                    {
                                        return parent.Label;
                                    }
                                    else
                                    {
                                        return $"{Bas}{Idx}{Bas}{Idx + 1}";
                                    }
                                default:
                                    return $"{Bas}{Idx}{Bas}{Idx + 1}";
                            }
                        }
                    }
                }
                // Every other case uses the parent's own display name.
                return parent?.ShowName ?? "NULL";
            }
        }
        public string ShowValue
        {
            get
            {
                // Formats the raw value according to Dat. An unlisted data type gives an empty
                // string.
                switch (Dat?.E)
                {
                    case Enum_IValDataType.BOOL:
                        // BOOL shows ON only when GetInt is exactly 1, so a stored 2 shows OFF.
                        return (GetInt() == 1) ? "ON" : "OFF";
                    case Enum_IValDataType.WORD:
                    case Enum_IValDataType.DWORD:
                        return GetInt().ToString();
                    case Enum_IValDataType.UWORD:
                    case Enum_IValDataType.UDWORD:
                        return GetUInt().ToString();
                    case Enum_IValDataType.FLOAT:
                        return QConverters.FS.ToTarget(GetFloat());
                    case Enum_IValDataType.HEX:
                        // HEX pads to at least 4 hex digits through GetUInt, e.g. 255 gives
                        // "0x00FF". A negative value shows all 8 digits.
                        return $"0x{GetUInt():X4}";
                    case Enum_IValDataType.DHEX:
                        return $"0x{GetUInt():X8}";
                    case Enum_IValDataType.BCD:
                        // BCD is shown as the raw hex digits without a prefix, e.g. 0x1234 gives
                        // "1234".
                        return $"{GetUInt():X4}";
                    case Enum_IValDataType.DBCD:
                        return $"{GetUInt():X8}";
                    case Enum_IValDataType.STRING:
                        return $"{Value}";
                }
                return string.Empty;
            }
            set
            {
            }
        }
        public int Tick
        {
            get { return tick; }
            set { tick = value; }
        }
        public string Comment
        {
            // For word-bit access, a non-empty per-bit comment at index arg wins. Otherwise the
            // parent's word comment is returned.
            get { return (acc?.E == Enum_IValAccessType.IsWordBit && parent != null && arg >= 0 && arg < parent.CommentWBs.Count && !string.IsNullOrEmpty(parent.CommentWBs[arg])) ? parent.CommentWBs[arg] : parent?.Comment; }
            set
            {
                if (parent == null) return;
                // Per-bit comments are stored only for bit numbers 0 to 31. Any other arg writes
                // the parent's word comment instead.
                if (acc?.E == Enum_IValAccessType.IsWordBit && arg >= 0 && arg < 32)
                {
                    while (parent.CommentWBs.Count <= arg) parent.CommentWBs.Add(null);
                    // The loop above pads CommentWBs with nulls up to arg, e.g. arg 5 with 2
                    // entries adds 4 nulls, so this index always exists.
                    parent.CommentWBs[arg] = value;
                }
                else
                {
                    parent.Comment = value;
                }
            }
        }
        /// <summary>
        /// Constant when the base is K or H, or when the access flags include Const. Bas is
        /// dereferenced, so a parent is required.
        /// </summary>
        public bool IsConst => Bas.E == Enum_IValBaseType.K || Bas.E == Enum_IValBaseType.H || Bas.E == Enum_IValBaseType.H || (Acc != null && (Acc.E & Enum_IValAccessType.Const) != 0);
        public bool IsConstString => (IsConst) ? (Dat == null) ? false : Dat.E == Enum_IValDataType.STRING : false;
        public bool IsWordBit => Acc != null && (Acc.E & Enum_IValAccessType.IsWordBit) != 0;
        public bool IsBitWord => Acc != null && (Acc.E & Enum_IValAccessType.IsBitWord) != 0;
        public bool IsLocal => Acc != null && (Acc.E & Enum_IValAccessType.Local) != 0;
        public bool IsArgument => Acc != null && (Acc.E & Enum_IValAccessType.Argument) != 0;
        /// <summary>
        /// Asks the base type whether Idx falls in its extended range. ToCBase and ToCIndexFromBase
        /// use this to choose the E-prefixed name and the EStart offset.
        /// </summary>
        public bool IsEx => Bas.ContainEx(Idx);
        public bool IsVz => Vzb != null && (Vzb.E == Enum_IValBaseType.V || Vzb.E == Enum_IValBaseType.Z);
        /// <summary>
        /// CV stores with index 200 or above are shown as single values and emitted as CVDoubleWord
        /// in ToCBase.
        /// </summary>
        public bool IsDiCount => Bas.E == Enum_IValBaseType.CV && Idx >= 200;
        public bool IsHighCount => Bas.E == Enum_IValBaseType.CV && Idx >= 235;
        /// <summary>
        /// Upper bound scales with the device: two D registers per pulse channel, starting at 8140.
        /// </summary>
        public bool IsPulseCount => Bas.E == Enum_IValBaseType.D && Idx >= 8140 && Idx < 8140 + Device.PulseCount * 2;
        public bool IsUartIsRevingFlag => Bas.E == Enum_IValBaseType.M && Idx >= 8178 && Idx < 8180;

        /// <summary>
        /// These two tests split vzb into disjoint roles: V or Z gives an index register offset,
        /// while D or K gives a bracketed array index.
        /// </summary>
        public bool HasVZ => vzb != null && (vzb.E == Enum_IValBaseType.V || vzb.E == Enum_IValBaseType.Z);
        public bool IsArrayIndex => vzb != null && (vzb.E == Enum_IValBaseType.D || vzb.E == Enum_IValBaseType.K);
        /*-----Methods-----*/
        public ValStore(ValInfo _parent)
        {
            // A new store is a plain Word operand with value 0, no index register and Normal
            // access.
            parent = _parent;
            vzb = null;
            vzi = 0;
            dat = ValDataType.Word;
            acc = ValAccessType.Normal;
            arg = 0;
            val = 0;
            ishighhalf = false;
        }
        public void Dispose()
        {
            // Drops the references to parent, index base, data type and access type. Afterwards
            // Address returns "NULL0" and members that use Bas directly need a parent again.
            parent = null;
            vzb = null;
            dat = null;
            acc = null;
        }
        /// <summary>
        /// Each setter raises PropertyChanging before the write and PropertyChanged after it, both
        /// with the property name.
        /// </summary>
        protected void _SetVzb(ValBaseType value)
        {
            IvProp0("Vzb");
            vzb = value;
            IvProp1("Vzb");
        }
        protected void _SetVzi(int value)
        {
            IvProp0("Vzi");
            vzi = value;
            IvProp1("Vzi");
        }
        protected void _SetAcc(ValAccessType value)
        {
            IvProp0("Acc");
            acc = value;
            IvProp1("Acc");
        }
        protected void _SetArg(int value)
        {
            IvProp0("Arg");
            arg = value;
            IvProp1("Arg");
        }
        protected void _SetIsHighHalf(bool value)
        {
            IvProp0("IsHighHalf");
            ishighhalf = value;
            IvProp1("IsHighHalf");
        }
        protected void _SetDat(ValDataType value)
        {
            IvProp0("Dat");
            dat = value;
            IvProp1("Dat");
        }
        protected void _SetValue(object value)
        {
            IvProp0("Value");
            val = value;
            IvProp1("Value");
        }
        /// <summary>
        /// Converts the boxed value to a signed int. bool gives 0 or 1, and types not listed
        /// (float, string, long) give 0.
        /// </summary>
        public int GetInt()
        {
            if (val is Boolean)
            {
                return ((Boolean)val) ? 1 : 0;
            }
            if (val is int)
            {
                return (int)val;
            }
            if (val is uint)
            {
                // Unchecked cast, so large uint values wrap, e.g. 0xFFFFFFFF gives -1.
                return (int)((uint)val);
            }
            if (val is short)
            {
                return (short)val;
            }
            if (val is ushort)
            {
                return (ushort)val;
            }
            if (val is byte)
            {
                return (byte)val;
            }
            return 0;
        }
        /// <summary>
        /// Unsigned counterpart of GetInt. Negative signed values come back as their 32-bit
        /// pattern.
        /// </summary>
        public uint GetUInt()
        {
            if (val is Boolean)
            {
                return ((Boolean)val) ? 1U : 0U;
            }
            if (val is uint)
            {
                return (uint)val;
            }
            if (val is int)
            {
                return (uint)((int)val);
            }
            if (val is short)
            {
                // A short is sign-extended before reinterpretation, e.g. -1 becomes 0xFFFFFFFF,
                // not 0xFFFF.
                return (uint)((short)val);
            }
            if (val is ushort)
            {
                return (ushort)val;
            }
            if (val is byte)
            {
                return (byte)val;
            }
            return 0U;
        }
        /// <summary>
        /// Returns the raw 32-bit pattern: floats are reinterpreted bit for bit and all other types
        /// go through GetUInt.
        /// </summary>
        public unsafe uint GetBinary()
        {
            if (val is float)
            {
                float x = (float)val;
                // Reads the IEEE 754 bits of the float without converting, e.g. 1.0f gives
                // 0x3F800000.
                return *(uint*)(&x);
            }
            return GetUInt();
        }
        public float GetFloat()
        {
            if (val is float)
            {
                return (float)val;
            }
            // Non-float values are widened from GetInt, so a string or long yields 0.0.
            return GetInt();
        }
        public string GetText()
        {
            return val?.ToString() ?? string.Empty;
        }
        public override int GetHashCode()
        {
            // Constants hash by value only, matching CompareTo, which puts equal constants of the
            // same base, index, access and type together.
            if (IsConst)
            {
                if (Dat.E == Enum_IValDataType.FLOAT) return GetFloat().GetHashCode();
                if (Dat.E == Enum_IValDataType.STRING) return GetText().GetHashCode();
                return GetInt().GetHashCode();
            }
            // Non-constant stores combine the parent's hash with data type, index base, access and
            // Vzi using XOR. The constant value is not part of this hash.
            int r = parent.GetHashCode();
            if (Dat != null) r ^= Dat.GetHashCode();
            if (Vzb != null) r ^= Vzb.GetHashCode();
            r ^= Acc.GetHashCode();
            r ^= Vzi.GetHashCode();
            return r;
        }
        /// <summary>
        /// Equality is defined through CompareTo, so it follows the same keys: base, index, access,
        /// data type and value.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (this.CompareTo(obj) == 0);
        }
        /// <summary>
        /// Maps the base type to the name of a C array used by generated code. Extended X, Y, AI
        /// and AO ranges get E-prefixed names, and unlisted bases give "0".
        /// </summary>
        public string ToCBase()
        {
            switch (Bas?.E)
            {
                case Enum_IValBaseType.D:
                    return "DWord";
                case Enum_IValBaseType.V:
                    return "VWord";
                case Enum_IValBaseType.Z:
                    return "ZWord";
                case Enum_IValBaseType.AI:
                    return (IsEx) ? "EAIWord" : "AIWord";
                case Enum_IValBaseType.AO:
                    return (IsEx) ? "EAOWord" : "AOWord";
                case Enum_IValBaseType.CV:
                    return (Idx < 200) ? "CVWord" : "CVDoubleWord";
                case Enum_IValBaseType.TV:
                    return "TVWord";
                case Enum_IValBaseType.X:
                    return (IsEx) ? "EXBit" : "XBit";
                case Enum_IValBaseType.Y:
                    return (IsEx) ? "EYBit" : "YBit";
                case Enum_IValBaseType.EX:
                    return "EXBit";
                case Enum_IValBaseType.EY:
                    return "EYBit";
                case Enum_IValBaseType.M:
                    return "MBit";
                case Enum_IValBaseType.C:
                    return "CBit";
                case Enum_IValBaseType.T:
                    return "TBit";
                case Enum_IValBaseType.S:
                    return "SBit";
                case Enum_IValBaseType.FD:
                    Draverio.Core.Programs.Devices.Device d = parent?.Parent?.Parent?.Device;
                    // o stays 0 when there is no device or the CPU has no "FDAddress" property,
                    // which makes the pointer expression 0x00000000.
                    uint o = 0;
                    if (d != null)
                    {
                        ((Draverio.Common.Programs.Devices.IDevice)d).Cpu?.Properties?.TryGet("FDAddress", out o);
                    }
                    // FD is emitted as a cast pointer literal rather than an array name, with the
                    // address as 8 hex digits.
                    return $"((short*)(0x{o:X8}))";
            }
            return "0";
        }
        /// <summary>
        /// Maps the base type to the name of the C enable array used in simulation. Unlisted bases
        /// give "0".
        /// </summary>
        public string ToCSimuEnableBase()
        {
            switch (Bas?.E)
            {
                case Enum_IValBaseType.D:
                    return "DEnable";
                case Enum_IValBaseType.V:
                    return "VEnable";
                case Enum_IValBaseType.Z:
                    return "ZEnable";
                case Enum_IValBaseType.AI:
                    return "AIEnable";
                case Enum_IValBaseType.AO:
                    return "AOEnable";
                case Enum_IValBaseType.CV:
                    return "CVEnable";
                case Enum_IValBaseType.TV:
                    return "TVEnable";
                case Enum_IValBaseType.X:
                    return "XEnable";
                case Enum_IValBaseType.Y:
                    return "YEnable";
                case Enum_IValBaseType.EX:
                    return "EXEnable";
                case Enum_IValBaseType.EY:
                    return "EYEnable";
                case Enum_IValBaseType.M:
                    return "MEnable";
                case Enum_IValBaseType.C:
                    return "CEnable";
                case Enum_IValBaseType.T:
                    return "TEnable";
                case Enum_IValBaseType.S:
                    return "SEnable";
                case Enum_IValBaseType.LB:
                    return "LBEnable";
                case Enum_IValBaseType.LW:
                    return "LWEnable";
                case Enum_IValBaseType.LD:
                    return "LDEnable";
                case Enum_IValBaseType.LF:
                    return "LFEnable";
                case Enum_IValBaseType.ARG:
                    return "ARGEnable";
            }
            return "0";
        }
        /// <summary>
        /// Builds the C index as Idx plus the index register value, e.g. Idx 10 with V2 gives
        /// "10+VWord[2]". Array index bases D and K add nothing here.
        /// </summary>
        public string ToCIndex()
        {
            switch (Vzb?.E)
            {
                case Enum_IValBaseType.V:
                    return $"{Idx}+VWord[{Vzi}]";
                case Enum_IValBaseType.Z:
                    return $"{Idx}+ZWord[{Vzi}]";
            }
            return $"{Idx}";
        }
        /// <summary>
        /// Like ToCIndex, but the index is relative to the start of the array that ToCBase picked.
        /// </summary>
        public string ToCIndexFromBase()
        {
            string ou = "0";
            switch (Bas?.E)
            {
                case Enum_IValBaseType.CV:
                    // CV indices 200 and above address CVDoubleWord, so they are rebased, e.g. 205
                    // becomes "205-200".
                    ou = (Idx < 200) ? $"{Idx}" : $"{Idx}-200";
                    break;
                default:
                    // Extended ranges subtract the base's EStart so the index lines up with the
                    // E-prefixed array.
                    ou = (IsEx) ? $"{Idx}-{Bas.EStart}" : $"{Idx}";
                    break;
            }
            // The index register offset is appended after rebasing, e.g. "205-200+ZWord[1]".
            switch (Vzb?.E)
            {
                case Enum_IValBaseType.V:
                    return $"{ou}+VWord[{Vzi}]";
                case Enum_IValBaseType.Z:
                    return $"{ou}+ZWord[{Vzi}]";
            }
            return ou;
        }
        /// <summary>
        /// Orders stores by base, index, access, data type and then value, which is compared as
        /// float for FLOAT and as int for all other types.
        /// </summary>
        public int CompareTo(object other)
        {
            // Anything that is not an IValStore sorts before this store, and that includes null.
            if (!(other is IValStore)) return -1;
            IValStore o = (IValStore)other;
            // Stores without a parent are equal to each other and sort after stores that have one.
            if (parent == null && o.Parent == null) return 0;
            if (parent == null) return 1;
            if (o.Parent == null) return -1;
            // Bas, Acc and Dat are dereferenced on both sides from here on. Both stores need a
            // parent, and the other store needs non-null Acc and Dat.
            int ou = Bas.E.CompareTo(o.Bas.E);
            if (ou != 0) return ou;
            ou = Idx.CompareTo(o.Idx);
            if (ou != 0) return ou;
            ou = Acc.E.CompareTo(o.Acc.E);
            if (ou != 0) return ou;
            ou = Dat.E.CompareTo(o.Dat.E);
            if (ou != 0) return ou;
            // Only the value kind matching this store's data type is compared. A string constant
            // compares through GetInt, which gives 0 on both sides.
            if (Dat.E == Enum_IValDataType.FLOAT)
            {
                ou = GetFloat().CompareTo(o.GetFloat());
                if (ou != 0) return ou;
            }
            else
            {
                ou = GetInt().CompareTo(o.GetInt());
                if (ou != 0) return ou;
            }
            return 0;
        }
        /// <summary>
        /// The argument must be a ValStore, because the cast throws for any other IValStore.
        /// </summary>
        public IValStoreDelta GetDelta(IValStore that)
        {
            return new ValStoreDelta(this, (ValStore)that);
        }
        /*-----Events-----*/
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notification helpers used by every setter. They raise PropertyChanging and
        /// PropertyChanged with the given name.
        /// </summary>
        public void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        public void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Describes the change from Store0 to Store1. Two deltas are equal when they step index, bit,
    /// index register or constant value by the same amounts, e.g. D100→D102 equals D200→D202.
    /// </summary>
    public class ValStoreDelta : IValStoreDelta
    {
        /*-----Members-----*/
        private ValStore store0;
        private ValStore store1;
        /*-----Properties-----*/
        public ValStore Store0 => store0;
        IValStore IValStoreDelta.Store0 => store0;
        public ValStore Store1 => store1;
        IValStore IValStoreDelta.Store1 => store1;
        /*-----Methods-----*/
        public ValStoreDelta(ValStore _store0, ValStore _store1)
        {
            // Stores are kept by reference, so later changes to either store change what this
            // delta reports.
            store0 = _store0;
            store1 = _store1;
        }
        /// <summary>
        /// A delta is valid only when both stores have the same kind, meaning both are constants or
        /// neither is, and they share a data type. Non-constants must also match in base, access
        /// and index register base.
        /// </summary>
        public bool IsValid()
        {
            if (store0.IsConst && !store1.IsConst) return false;
            if (!store0.IsConst && store1.IsConst) return false;
            if (store0.Dat.E != store1.Dat.E) return false;
            // For constants only the value difference matters, so base and access are not checked.
            if (store0.IsConst) return true;
            if (store0.Bas.E != store1.Bas.E) return false;
            if (store0.Acc.E != store1.Acc.E) return false;
            if (store0.Vzb?.E != store1.Vzb?.E) return false;
            return true;
        }
        /// <summary>
        /// Hashes only Store0's kind: constants use their data type plus a fixed value, and other
        /// stores add base, access and index register base. Offsets are left out so that equal
        /// deltas hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return store0.Dat.GetHashCode() ^
                ((store0.IsConst) ? int.MaxValue : store0.Bas.GetHashCode() ^ store0.Acc.GetHashCode() ^ (store0.Vzb?.GetHashCode() ?? 0));
        }
        /// <summary>
        /// Compares two deltas by their offsets, after both have passed IsValid and their Store0
        /// values share kind and data type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ValStoreDelta)) return false;
            ValStoreDelta o = (ValStoreDelta)obj;
            if (!this.IsValid()) return false;
            if (!o.IsValid()) return false;
            if (store0.IsConst && !o.store0.IsConst) return false;
            if (!store0.IsConst && o.store0.IsConst) return false;
            if (store0.Dat.E != o.store0.Dat.E) return false;
            // Constant deltas compare value differences, e.g. 5→8 and 10→13 both give 3 and are
            // equal.
            if (store0.IsConst)
            {
                if (store0.Dat.E == Enum_IValDataType.FLOAT)
                {
                    // Float differences match within 1e-8 instead of exactly.
                    float a = store1.GetFloat() - store0.GetFloat();
                    return (Math.Abs(o.store1.GetFloat() - o.store0.GetFloat() - a) <= 1e-8);
                }
                else
                {
                    // Int differences use the same GetInt conversion as CompareTo, so BOOL, WORD
                    // and the unsigned types all compare as signed ints.
                    int a = store1.GetInt() - store0.GetInt();
                    int b = o.store1.GetInt() - o.store0.GetInt();
                    return a == b;
                }
            }
            // Non-constant deltas must share base and access, and then match all three offsets:
            // index, bit argument and index register number.
            if (store0.Bas.E != o.store0.Bas.E) return false;
            if (store0.Acc.E != o.store0.Acc.E) return false;
            if (store0.Dat.E != o.store0.Dat.E) return false;
            // Example: D10→D12 and D40→D42 give ai = bi = 2, so this check passes.
            int ai = store1.Idx - store0.Idx;
            int bi = o.store1.Idx - o.store0.Idx;
            if (ai != bi) return false;
            int aa = store1.Arg - store0.Arg;
            int ba = o.store1.Arg - o.store0.Arg;
            if (aa != ba) return false;
            int avi = store1.Vzi - store0.Vzi;
            int bvi = o.store1.Vzi - o.store0.Vzi;
            if (avi != bvi) return false;
            return true;
        }
    }
}
