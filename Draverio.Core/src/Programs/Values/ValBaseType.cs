/*
 * Catalogues the kinds of PLC value address spaces, with one shared ValBaseType per
 * Enum_IValBaseType value kept in List at the index equal to the enum's integer value. Each
 * instance holds a main range (start/count) and, for a few kinds, an extended range
 * (estart/ecount). Contain and ContainEx test indexes against these ranges, and I2S/S2I convert
 * indexes through a kind-specific converter. SetDevice overwrites the shared instances' ranges
 * from a device's own list, and Reset rebuilds them with constructor defaults. Static helpers and
 * per-kind flags answer device support, default data type and the address-name strings built from
 * the kind.
 */
using Draverio.Common;
using Draverio.Common.Converters;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Langs;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Programs.Values
{
    public class ValBaseType : IValBaseType, IComparable, IComparable<IValBaseType>
    {
        /// <summary>
        /// Enum.GetValues returns values sorted by underlying value, so List[i] matches the enum
        /// value i only while the enum values run 0, 1, 2… without gaps; Get depends on this.
        /// </summary>
        public static List<ValBaseType> List = Enum.GetValues(typeof(Enum_IValBaseType)).Cast<Enum_IValBaseType>().Select((e) => new ValBaseType(e)).ToList();
        public static List<ValBaseType> ListFilter;
        /// <summary>
        /// Builds a new list on every access with every kind that is neither NULL nor constant (K,
        /// H), in List order.
        /// </summary>
        public static List<ValBaseType> ListVar => List.Where((bas) => bas.E != Enum_IValBaseType.NULL && !bas.IsConst).ToList();

        public static ValBaseType NULL => Get(Enum_IValBaseType.NULL);

        /// <summary>
        /// Static field initializers run before this body, so List is already filled when
        /// ListFilter is built from it.
        /// </summary>
        static ValBaseType()
        {
            ListFilter = new List<ValBaseType>();
            // GetRange(1, 13) takes the 13 entries at indexes 1 to 13, and index 22 is appended
            // after them, so the enum must have at least 23 values or type initialization throws.
            ListFilter = List.GetRange(1, 13);
            ListFilter.Add(List[22]);
        }

        /// <summary>
        /// Replaces List with fresh default instances and discards ranges loaded by SetDevice or
        /// set through Start/Count. References taken earlier, including those in ListFilter, still
        /// point to the old objects.
        /// </summary>
        public static void Reset()
        {
            List = Enum.GetValues(typeof(Enum_IValBaseType)).Cast<Enum_IValBaseType>().Select((e) => new ValBaseType(e)).ToList();
        }

        /// <summary>
        /// Indexes List by the enum's integer value, so a value outside 0..List.Count-1 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ValBaseType Get(Enum_IValBaseType _e) => List[(int)_e];

        /// <summary>
        /// When parsing fails, Enum.TryParse sets the out value to the enum's zero value, which
        /// replaces the NULL assigned first, so Get returns List[0]. Numeric strings are also
        /// accepted by TryParse.
        /// </summary>
        public static ValBaseType Parse(string text) { Enum_IValBaseType _e = Enum_IValBaseType.NULL; Enum.TryParse(text, out _e); return Get(_e); }

        /// <summary>
        /// Copies each device-provided kind's kind and both ranges into the shared instance for
        /// that kind. Since every Get caller shares these objects, the new ranges apply everywhere
        /// until Reset.
        /// </summary>
        public static void SetDevice(IDevice device)
        {
            foreach (IValBaseType bas in device.Vals)
            {
                ValBaseType vbas = Get(bas.E);
                if (vbas != null) vbas.Load(bas);
            }
        }

        /// <summary>
        /// Sets the default ranges per kind; start is always 0 and unlisted kinds get count 0. Only
        /// X, Y, AI and AO get an extended range, and it stays 0/0 for every other kind.
        /// </summary>
        public ValBaseType(Enum_IValBaseType _e)
        {
            e = _e;
            switch (e)
            {
                case Enum_IValBaseType.X:
                case Enum_IValBaseType.Y:
                    start = 0;
                    count = 128;
                    break;

                case Enum_IValBaseType.M:
                    start = 0;
                    count = 1000;
                    break;

                case Enum_IValBaseType.S:
                    start = 0;
                    count = 8254;
                    break;

                case Enum_IValBaseType.C:
                    start = 0;
                    count = 256;
                    break;

                case Enum_IValBaseType.T:
                    start = 0;
                    count = 256;
                    break;

                case Enum_IValBaseType.D:
                    start = 0;
                    count = 8304;
                    break;

                case Enum_IValBaseType.CV:
                    start = 0;
                    count = 256;
                    break;

                case Enum_IValBaseType.TV:
                    start = 0;
                    count = 256;
                    break;

                case Enum_IValBaseType.AI:
                case Enum_IValBaseType.AO:
                    start = 0;
                    count = 32;
                    break;

                case Enum_IValBaseType.V:
                case Enum_IValBaseType.Z:
                    start = 0;
                    count = 8;
                    break;

                case Enum_IValBaseType.RT1LI:
                    start = 0;
                    count = 2200;
                    break;

                case Enum_IValBaseType.RT1LW:
                    start = 0;
                    count = 3900;
                    break;

                case Enum_IValBaseType.RT2LW:
                    start = 0;
                    count = 4096;
                    break;

                case Enum_IValBaseType.RT1LWD:
                    start = 0;
                    count = 7424;
                    break;

                case Enum_IValBaseType.EX:
                case Enum_IValBaseType.EY:
                    start = 0;
                    count = 1024;
                    break;

                case Enum_IValBaseType.W:
                    start = 0;
                    count = 1024;
                    break;

                case Enum_IValBaseType.SD:
                    start = 0;
                    count = 200;
                    break;

                case Enum_IValBaseType.ZR:
                    start = 0;
                    count = 10000;
                    break;

                case Enum_IValBaseType.R:
                    start = 0;
                    count = 1024;
                    break;

                case Enum_IValBaseType.LZ:
                    start = 0;
                    count = 64;
                    break;

                case Enum_IValBaseType.SW:
                    start = 0;
                    count = 512;
                    break;

                case Enum_IValBaseType.SR:
                    start = 0;
                    count = 256;
                    break;

                case Enum_IValBaseType.LB:
                case Enum_IValBaseType.LW:
                case Enum_IValBaseType.LD:
                case Enum_IValBaseType.LF:
                    start = 0;
                    count = 1;
                    break;

                case Enum_IValBaseType.ARG:
                    start = 0;
                    count = 1;
                    break;

                default:
                    start = 0;
                    count = 0;
                    break;
            }
            switch (e)
            {
                case Enum_IValBaseType.X:
                case Enum_IValBaseType.Y:
                    // X and Y extended range covers 512..1535 (EEnd = 512 + 1024 - 1), well beyond
                    // the main range 0..127.
                    estart = 512;
                    ecount = 1024;
                    break;

                case Enum_IValBaseType.AI:
                case Enum_IValBaseType.AO:
                    // AI and AO extended range covers 100..279, separate from the main range
                    // 0..31.
                    estart = 100;
                    ecount = 180;
                    break;
            }
        }
        public override string ToString() => e.ToString();

        /// <summary>
        /// Derived only from the kind; e.g. an enum value of 2 gives 2 * 3345 + 523 = 7213.
        /// </summary>
        public override int GetHashCode() => ((((int)e * 3345) + 523).GetHashCode());

        public Enum_IValBaseType E => e;

        /// <summary>
        /// Looks up localized text under a key built from the kind, e.g. "Lad.BaseType.D" for D.
        /// </summary>
        public LangText Description => App.LS[string.Format("Lad.BaseType.{0}", E)];

        string IValBaseType.Description => Description.ToString();

        public bool IsConst => e == Enum_IValBaseType.NULL || e == Enum_IValBaseType.K || e == Enum_IValBaseType.H;

        public bool IsIO => e == Enum_IValBaseType.X || e == Enum_IValBaseType.Y || e == Enum_IValBaseType.EX || e == Enum_IValBaseType.EY;

        public bool IsTimer => e == Enum_IValBaseType.TV || e == Enum_IValBaseType.T;

        public bool IsCounter => e == Enum_IValBaseType.CV || e == Enum_IValBaseType.C;

        public bool IsLocal => e == Enum_IValBaseType.LB || e == Enum_IValBaseType.LW || e == Enum_IValBaseType.LD || e == Enum_IValBaseType.LF;

        /// <summary>
        /// True for the RT*, R, W, LZ, SD, SW, SR and ZR kinds. RT2LW is not in this set.
        /// </summary>
        public bool IsMC
        {
            get
            {
                switch (e)
                {
                    case Enum_IValBaseType.RT1LI:
                    case Enum_IValBaseType.RT1LW:
                    case Enum_IValBaseType.RT1LWD:
                    case Enum_IValBaseType.R:
                    case Enum_IValBaseType.W:
                    case Enum_IValBaseType.LZ:
                    case Enum_IValBaseType.SD:
                    case Enum_IValBaseType.SW:
                    case Enum_IValBaseType.SR:
                    case Enum_IValBaseType.ZR:
                        return true;
                    default:
                        return false;
                }
            }
        }
        public bool HasEx => e == Enum_IValBaseType.X || e == Enum_IValBaseType.Y || e == Enum_IValBaseType.AI || e == Enum_IValBaseType.AO;

        /// <summary>
        /// Kinds in IsIO (X, Y, EX, EY) give 8 and 3 here; every other kind gives 10 and 0.
        /// </summary>
        public int NBase => (IsIO) ? 8 : 10;

        public int NLess => (IsIO) ? 3 : 0;

        public int Start { get => start; set => start = value; }

        public int Count { get => count; set => count = value; }

        /// <summary>
        /// Last index of the main range, e.g. D gives 0 + 8304 - 1 = 8303; a kind with count 0
        /// gives -1.
        /// </summary>
        public int End => start + count - 1;

        public int EStart { get => estart; set => estart = value; }

        public int ECount { get => ecount; set => ecount = value; }

        public int EEnd => estart + ecount - 1;

        /// <summary>
        /// IO kinds use QConverters.SXY and all others use QConverters.SI. I2S and S2I route every
        /// index/text conversion through this choice.
        /// </summary>
        public IQConverter<string, int> Converter
        {
            get
            {
                switch (e)
                {
                    case Enum_IValBaseType.X:
                    case Enum_IValBaseType.Y:
                    case Enum_IValBaseType.EX:
                    case Enum_IValBaseType.EY:
                        return QConverters.SXY;

                    default:
                        return QConverters.SI;
                }
            }
        }

        /// <summary>
        /// Each local kind has its own type. Bit-addressed kinds map to Bool, and everything else
        /// maps to Word. ValDataType.GetOccupiedCount reads this to decide whether sizes are
        /// counted in bits or in words.
        /// </summary>
        public IValDataType DefaultDataType
        {
            get
            {
                switch (e)
                {
                    case Enum_IValBaseType.LB: return ValDataType.Bool;
                    case Enum_IValBaseType.LW: return ValDataType.Word;
                    case Enum_IValBaseType.LD: return ValDataType.DWord;
                    case Enum_IValBaseType.LF: return ValDataType.Float;

                    case Enum_IValBaseType.X:
                    case Enum_IValBaseType.Y:
                    case Enum_IValBaseType.M:
                    case Enum_IValBaseType.S:
                    case Enum_IValBaseType.C:
                    case Enum_IValBaseType.T:
                    case Enum_IValBaseType.RT1LI:
                    case Enum_IValBaseType.EX:
                    case Enum_IValBaseType.EY: return ValDataType.Bool;

                    default: return ValDataType.Word;
                }
            }
        }

        /// <summary>
        /// A null argument returns -1, so this instance orders before null; otherwise the order is
        /// the enum order.
        /// </summary>
        public int CompareTo(IValBaseType that) { if (that == null) return -1; return E.CompareTo(that.E); }
        /// <summary>
        /// Objects that are not IValBaseType are ordered by comparing type GUIDs, which keeps mixed
        /// collections sortable without throwing.
        /// </summary>
        int IComparable.CompareTo(object that) { if (that == null) return -1; if (!(that is IValBaseType test)) return GetType().GUID.CompareTo(that.GetType().GUID); else return CompareTo(test); }
        /// <summary>
        /// The constructor sets defaults and Load then overwrites all five fields, so the clone
        /// keeps any ranges loaded from a device.
        /// </summary>
        public IValBaseType Clone() { ValBaseType bas = new ValBaseType(e); bas.Load(this); return bas; }
        /// <summary>
        /// Copies the kind as well as the ranges, so the target takes the source's kind too.
        /// </summary>
        public void Load(IValBaseType that) { e = that.E; start = that.Start; count = that.Count; estart = that.EStart; ecount = that.ECount; }
        public string I2S(int idx) => Converter.ToSource(idx);
        public int S2I(string text) => Converter.ToTarget(text);
        public bool Contain(int idx) => Contain(idx, 1);
        /// <summary>
        /// Checks that the whole span [_index, _index + _count) fits inside one range. For X,
        /// Contain(126, 2) is true because 128 &lt;= 128, but Contain(127, 2) is false.
        /// Contain(600, 4) is true through the extended range 512..1535, which is consulted only
        /// when HasEx.
        /// </summary>
        public bool Contain(int _index, int _count)
        {
            if (_index >= start && _index + _count <= start + count) return true;
            if (HasEx && _index >= estart && _index + _count <= estart + ecount) return true;
            return false;
        }

        public bool ContainEx(int idx) => ContainEx(idx, 1);
        /// <summary>
        /// Like Contain but ignores the main range; kinds without HasEx always return false.
        /// </summary>
        public bool ContainEx(int _index, int _count)
        {
            if (HasEx && _index >= estart && _index + _count <= estart + ecount) return true;
            return false;
        }

        /// <summary>
        /// A null device is unsupported. RT1LI and RT1LW need an RT1061 or MC device, RT2LW needs a
        /// device that is neither, RT1LWD needs RT1061, and the MC-only kinds need an MC device.
        /// All other kinds are allowed on any device.
        /// </summary>
        public bool IsSupportedInDevice(IDevice dev)
        {
            if (dev == null) return false;
            switch (E)
            {
                case Enum_IValBaseType.RT1LI:
                case Enum_IValBaseType.RT1LW: return dev.IsRT1061 || dev.IsMC;
                case Enum_IValBaseType.RT2LW: return !dev.IsRT1061 && !dev.IsMC;
                case Enum_IValBaseType.RT1LWD: return dev.IsRT1061;

                case Enum_IValBaseType.R:
                case Enum_IValBaseType.W:
                case Enum_IValBaseType.LZ:
                case Enum_IValBaseType.SD:
                case Enum_IValBaseType.SW:
                case Enum_IValBaseType.SR:
                case Enum_IValBaseType.ZR: return dev.IsMC;

                default: return true;
            };
        }

        public string GetPhysicalAddress()
        {
            switch (e)
            {
                case Enum_IValBaseType.X:
                case Enum_IValBaseType.Y:
                case Enum_IValBaseType.M:
                case Enum_IValBaseType.S:
                case Enum_IValBaseType.C:
                case Enum_IValBaseType.T:
                case Enum_IValBaseType.EX:
                // The suffix follows the current project's device: "Bit" for RT1061, and
                // "DoubleWord" otherwise, including when no project or device is loaded, e.g.
                // "MDoubleWord".
                case Enum_IValBaseType.EY: return App.MC.Pro?.Device?.IsRT1061 == true ? "" + e + "Bit" : "" + e + "DoubleWord";
                case Enum_IValBaseType.D:
                case Enum_IValBaseType.CV:
                case Enum_IValBaseType.TV:
                case Enum_IValBaseType.AI:
                case Enum_IValBaseType.AO:
                case Enum_IValBaseType.V:
                case Enum_IValBaseType.Z:
                case Enum_IValBaseType.R:
                case Enum_IValBaseType.W:
                case Enum_IValBaseType.LZ:
                case Enum_IValBaseType.SD:
                case Enum_IValBaseType.SW:
                case Enum_IValBaseType.SR:
                // Word kinds append "Word" to the kind name, e.g. D gives "DWord". Kinds not
                // listed, such as constants and locals, give an empty string.
                case Enum_IValBaseType.ZR: return "" + e + "Word";
                default: return string.Empty;
            }
        }
        /// <summary>
        /// Prefixes "E" for the extended spaces, e.g. X gives "EXBit" or "EXDoubleWord" and AI
        /// gives "EAIWord". CV maps to "CVDoubleWord", and every other kind falls back to
        /// GetPhysicalAddress.
        /// </summary>
        public string GetExtendAddress()
        {
            switch (e)
            {
                case Enum_IValBaseType.X:
                case Enum_IValBaseType.Y: return App.MC.Pro?.Device?.IsRT1061 == true ? "E" + e + "Bit" : "E" + e + "DoubleWord";
                case Enum_IValBaseType.AI:
                case Enum_IValBaseType.AO: return "E" + e + "Word";
                case Enum_IValBaseType.CV: return "CVDoubleWord";
                default: return GetPhysicalAddress();
            }
        }
        /// <summary>
        /// Only CV differs from GetPhysicalAddress and gives "CVDoubleWord".
        /// </summary>
        public string GetCV32Address()
        {
            switch (e)
            {
                case Enum_IValBaseType.CV: return "CVDoubleWord";
                default: return GetPhysicalAddress();
            }
        }

        /// <summary>
        /// Mutable through Load and the range setters, and shared by every holder of the List
        /// instance.
        /// </summary>
        private Enum_IValBaseType e;
        private int start, count, estart, ecount;
    }
}
