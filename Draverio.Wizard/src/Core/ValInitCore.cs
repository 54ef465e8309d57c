/*
 * Holds the state behind a wizard for setting up values: the chosen mode, a target table name, a
 * base type with start index and bit argument, a V or Z base with its own index switched by IsVz,
 * a data type, an initial boolean, integer or float value, a repeat count and label and comment
 * flags. Each setter stores its field and raises PropertyChanged through IvProp for itself and for
 * derived properties such as IdxMax, ArgMax or MultiCountMax, so bound views re-read those limits.
 * Setting Mode moves the wizard to a page chosen by the mode, and setting UnitsProcessMode
 * finishes the wizard. Both need the wizard core to be assigned through IWizardData.Core first.
 * Navigating back to the Home page clears Mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using static Draverio.Common.App;
using Draverio.Common.Programs.Values;
using Draverio.Common.Wizard;
using Draverio.Common.Properties;



using V = Draverio.Common.Programs.Values;


namespace Draverio.Wizard.Core
{
    // ============================================================
    /// <summary>
    ///   듐딨돨벨왉붶샙렘법눼쉔暠愷뙈匡숭쨌쓺濫콘.
    /// </summary>
    // ============================================================
    public class ValInitCore :
        INotifyPropertyChanged,
        IWizardData
    {
        public ValInitCore()
        {
            // Base types whose E is NULL are left out, so BasList and the default Bas come only
            // from real entries; otherwise the order follows VS.GetBaseTypes.
            baslist   = VS.GetBaseTypes().Where(_bas => _bas.E != V.Enum_IValBaseType.NULL).ToList();
            // Every data type is kept, in the order VS.GetDataTypes returns them.
            datlist = VS.GetDataTypes().ToList();
            // This list always has exactly two slots, V then Z. A slot is null
            // when that type is not in baslist.
            vzblist   = new List<V::IValBaseType>() {
                baslist.FirstOrDefault(_bas => _bas.E == V::Enum_IValBaseType.V),
                baslist.FirstOrDefault(_bas => _bas.E == V::Enum_IValBaseType.Z),
            };
            // Bas and Dat start on the first list entries and are written to the fields directly.
            // No PropertyChanged is raised, and _SetBas does not replace Dat with the base's
            // default during construction. Either one stays null if its list is empty.
            bas    = baslist    .FirstOrDefault();
            dat    = datlist    .FirstOrDefault();
            // This starts on the V slot, so it is null if that type is absent.
            vzb    = VzbList    .FirstOrDefault();
            // TableName starts from the NewTable resource string. Idx, Arg, Vzi, MultiCount and
            // the value fields start at zero or false, and Mode and UnitsProcessMode start null.
            tablename = Resources.NewTable;
        }


        // --------------------------------------------------
        /// <summary>
        ///   숌덜친駕.
        /// </summary>
        // --------------------------------------------------
        public ValInitMode Mode
        {
            get { return mode; }
            // Assigning Mode, including null, runs _SetMode, which can switch the wizard page.
            set { _SetMode(value); }
        }
        ValInitMode mode;
        /// <summary>
        /// Every instance returns the same static ValInitMode.List, so the options, and any change
        /// made to that list, are shared.
        /// </summary>
        public IList<ValInitMode> ModeList
        {
            get { return ValInitMode.List; }
        }
        public bool IsNewTable
        {
            // Compares the enum E rather than the instance, so a ValInitMode built outside
            // ModeList still matches; a null Mode gives false.
            get { return Mode?.E == Enum_ValInitMode.NewTable; }
        }
        public bool IsNewItem
        {
            get { return Mode?.E == Enum_ValInitMode.NewItem; }
        }


        // --------------------------------------------------
        /// <summary>
        ///   깊刻극宮츰俚.
        /// </summary>
        // --------------------------------------------------
        public string TableName
        {
            get { return tablename; }
            // The value is stored as given, with no trimming or check for empty.
            set { _SetTableName(value); }
        }
        string tablename;


        // --------------------------------------------------
        /// <summary>
        ///   샘깊잚謹莉목駕.
        /// </summary>
        // --------------------------------------------------
        public IValBaseType Bas
        {
            get { return bas; }
            // Goes through _SetBas, which may also replace Dat when the base's default data type
            // changes.
            set { _SetBas(value); }
        }
        V.IValBaseType bas;
        public IList<V.IValBaseType> BasList
        {
            get { return baslist; }
        }
        IList<V.IValBaseType> baslist;


        // --------------------------------------------------
        /// <summary>
        ///   잚謹헹쵱點.
        /// </summary>
        // --------------------------------------------------
        public int Idx
        {
            get { return idx; }
            // The setter only stores and notifies; the value is not clamped to IdxMin..IdxMax.
            set { _SetIdx(value); }
        }
        int idx;
        public int IdxMin
        {
            // IdxMin, IdxMax and IdxNBase read bas directly, so Bas must be non-null whenever they
            // are read.
            get { return bas.Start; }
        }
        public int IdxMax
        {
            // When the base has an extended range (HasEx), the upper limit comes from EEnd instead
            // of End.
            get { return bas.HasEx ? bas.EEnd : bas.End; }
        }
        public int IdxNBase
        {
            get { return bas.NBase; }
        }


        // --------------------------------------------------
        /// <summary>
        ///   頓契커깃.
        /// </summary>
        // --------------------------------------------------
        public bool IsVz
        {
            get { return isvz; }
            // The flag only stores and notifies; Vzb and Vzi keep their values when it is turned
            // off.
            set { _SetIsVz(value); }
        }
        bool isvz;
        // --------------------------------------------------
        /// <summary>
        ///   頓契잚謹莉.
        /// </summary>
        // --------------------------------------------------
        public V::IValBaseType Vzb
        {
            get { return vzb; }
            // Any base can be assigned here, not only the two entries of VzbList.
            set { _SetVzb(value); }
        }
        V::IValBaseType vzb;
        public IList<V::IValBaseType> VzbList
        {
            get { return vzblist; }
        }
        IList<V::IValBaseType> vzblist;
        // --------------------------------------------------
        /// <summary>
        ///   頓契헹쵱點.
        /// </summary>
        // --------------------------------------------------
        public int Vzi
        {
            get { return vzi; }
            set { _SetVzi(value); }
        }
        int vzi;
        public int VziMin
        {
            // Both limits read vzb directly, so they need a non-null Vzb. VziMax uses End only and
            // has no extended range as IdxMax has.
            get { return vzb.Start; }
        }
        public int VziMax
        {
            get { return vzb.End; }
        }


        // --------------------------------------------------
        /// <summary>
        ///   쑹앳잚謹.
        /// </summary>
        // --------------------------------------------------
        public V.IValDataType Dat
        {
            get { return dat; }
            // Setting Dat does not check it against Bas. The access mode and the Arg limits are
            // then derived from the pair.
            set { _SetDat(value); }
        }
        V::IValDataType dat;
        public IList<V.IValDataType> DatList
        {
            get { return datlist; }
        }
        IList<V::IValDataType> datlist;
        // --------------------------------------------------
        /// <summary>
        ///   弦절苟暠.
        /// </summary>
        // --------------------------------------------------
        public int Arg
        {
            get { return arg; }
            set { _SetArg(value); }
        }
        int arg;
        public int ArgMin
        {
            // Bw items count Arg from 1, so their lower bound is 1. Every other item, Wb included,
            // starts at 0.
            get { return IsBw ? 1 : 0; }
        }
        public int ArgMax
        {
            get
            {
                // Wb gives 15, Bw16 16 and Bw32 32. A normal item gets 0, which pins Arg to 0.
                // Example: a base whose default is BOOL, with Dat DWORD, is Bw32 and allows Arg
                // from 1 to 32.
                if (IsWb    ) { return 15; }
                if (IsBw16 ) { return 16; }
                if (IsBw32) { return 32; }
                return 0;
            }
        }


        // --------------------------------------------------
        /// <summary>
        ///   긋뺌訝暠잚謹.
        /// </summary>
        // --------------------------------------------------
        public bool IsWb { get { return (bas.DefaultDataType.E != V::Enum_IValDataType.BOOL      && dat.E == V::Enum_IValDataType.BOOL    ); } }
        /// <summary>
        /// IsWb needs a base whose default data type is not BOOL and a Dat of BOOL. IsBw16 and
        /// IsBw32 need a base default of BOOL, so Wb and Bw never hold at once.
        /// </summary>
        public bool IsBw { get { return (IsBw16 || IsBw32); } }
        /// <summary>
        /// These read bas and dat without ?., so both must be non-null whenever IsWb, IsBw, Acc,
        /// ArgMin, ArgMax or MultiCountMax is read.
        /// </summary>
        public bool IsBw16 { get { return (bas.DefaultDataType.E == V::Enum_IValDataType.BOOL    && (dat.E == V::Enum_IValDataType.WORD  || dat.E == V::Enum_IValDataType.UWORD));} }
        public bool IsBw32 { get { return (bas.DefaultDataType.E == V::Enum_IValDataType.BOOL    && (dat.E == V::Enum_IValDataType.DWORD || dat.E == V::Enum_IValDataType.UDWORD));} }

        // --------------------------------------------------
        /// <summary>
        ///   긋뺌댄롸잚謹.
        /// </summary>
        // --------------------------------------------------
        public bool IsBool { get { return (dat?.E == V::Enum_IValDataType.BOOL); } }
        /// <summary>
        /// A Dat of BOOL counts as boolean. IsInt then covers every remaining type, not only the
        /// four integer types listed below.
        /// </summary>
        public bool IsFloat { get { return (dat?.E == V::Enum_IValDataType.FLOAT); } }
        public bool IsInt { get { return !(IsBool || IsFloat); } }
        // --------------------------------------------------
        /// <summary>
        ///   꼇뚤뻠.
        /// </summary>
        // --------------------------------------------------
        public bool BoolValue
        {
            get { return boolvalue; }
            set { _SetBoolValue(value); }
        }
        // --------------------------------------------------
        /// <summary>
        ///   俚萸딧똑.
        /// </summary>
        // --------------------------------------------------
        public double FloatValue
        {
            get { return floatvalue; }
            set { _SetFloatValue(value); }
        }
        // --------------------------------------------------
        /// <summary>
        ///   憩斤口.
        /// </summary>
        // --------------------------------------------------
        public int IntValue
        {
            get { return intvalue; }
            // The value is stored as given; IntMin and IntMax are separate properties that this
            // setter does not apply.
            set { _SetIntValue(value); }
        }
        public int IntMin
        {
            get
            {
                // Unsigned types start at 0, WORD at -32768 and DWORD at Int32.MinValue. Any other
                // type, or a null Dat, also gives 0.
                switch (dat?.E)
                {
                case V::Enum_IValDataType.UWORD:
                case V::Enum_IValDataType.UDWORD:
                    return 0;
                case V::Enum_IValDataType.WORD:
                    return Int16.MinValue;
                case V::Enum_IValDataType.DWORD:
                    return Int32.MinValue;
                }
                return 0;
            }
        }
        public int IntMax
        {
            get
            {
                // UDWORD uses Int32.MaxValue as its ceiling because the value is held in an int.
                // Int32 and unlisted types fall through to the same ceiling.
                switch (dat?.E)
                {
                // Example: WORD gives 32767 and UWORD gives 65535; a null Dat falls through to
                // Int32.MaxValue.
                case V::Enum_IValDataType.WORD:
                    return Int16.MaxValue;
                case V::Enum_IValDataType.UWORD:
                    return UInt16.MaxValue;
                }
                return Int32.MaxValue;
            }
        }


        // --------------------------------------------------
        /// <summary>
        ///   俚萸딧똑.
        /// </summary>
        // --------------------------------------------------
        public double FloatMin
        {
            // The float limits span the whole double range and do not depend on Dat, even though
            // _SetDat notifies them.
            get { return Double.MinValue; }
        }
        public double FloatMax
        {
            get { return Double.MaxValue; }
        }
        // --------------------------------------------------
        /// <summary>
        ///   꼇뚤뻠.
        /// </summary>
        // --------------------------------------------------
        public ValInitBoolItem BoolItem
        {
            // Read-only mapping of the stored flag to one of the two shared items, so a selection
            // has to be written back through BoolValue.
            get { return (boolvalue) ? ValInitBoolItem.On : ValInitBoolItem.Off; }
        }
        public IList<ValInitBoolItem> BoolList
        {
            get { return ValInitBoolItem.List; }
        }


        // --------------------------------------------------
        /// <summary>
        ///   멕匡친駕、俚륜눔듐맏법쑹앳暠
        /// </summary>
        // --------------------------------------------------
        public V::IValAccessType Acc
        {
            get
            {
                // Wb gives IsWordBit, Bw gives IsBitWord, and plain items give Normal. The checks cannot both
                // match, so their order does not change the result.
                if (IsWb) { return VS.GetAccessType(V::Enum_IValAccessType.IsWordBit); }
                if (IsBw) { return VS.GetAccessType(V::Enum_IValAccessType.IsBitWord); }
                return VS.GetAccessType(V::Enum_IValAccessType.Normal);
            }
        }


        // --------------------------------------------------
        /// <summary>
        ///   뗍鑒雷눘.
        /// </summary>
        // --------------------------------------------------
        public bool IsMulti
        {
            get { return ismulti; }
            set { _SetIsMulti(value); }
        }
        bool ismulti;
        // --------------------------------------------------
        /// <summary>
        ///   변鑒.
        /// </summary>
        // --------------------------------------------------
        public int MultiCount
        {
            get { return multicount; }
            // Goes through _SetMultiCount, which clamps the value.
            set { _SetMultiCount(value); }
        }
        int multicount;
        public int MultiCountMin
        {
            get { return 1; }
        }
        public int MultiCountMax
        {
            get
            {
                // For Wb each index holds 16 bit positions, so the count runs from bit Arg of Idx
                // to the last bit of IdxMax. Example: IdxMax 99, Idx 98, Arg 3 gives 1 * 16 + 13 =
                // 29. Otherwise the indices from Idx to IdxMax are divided by MultiSpan with
                // integer division. Example: IdxMax 99, Idx 90 and span 2 give 10 / 2 = 5.
                return IsWb
                    ? ((IdxMax - Idx) * 16 + (16 - Arg))
                    : ((IdxMax - Idx + 1) / MultiSpan);
            }
        }
        public int MultiSpan
        {
            get
            {
                // Returns 1 while Bas or Dat is missing, before the checks below that dereference
                // them.
                if (Bas == null || Dat == null) { return 1; }
                if (IsWb) { return 1; }
                // A Bw item spans Arg indices. Math.Max keeps the span at 1 when Arg is 0, so
                // MultiCountMax never divides by zero.
                if (IsBw) { return Math.Max(1, Arg); }

                // Z at index 200 or above always takes one index per item, whatever the size
                // of Dat.
                if (Bas.E == V::Enum_IValBaseType.Z && Idx >= 200) { return 1; }
                // Any other base whose default data type is BOOL takes one index per item.
                if (Bas.DefaultDataType.E == V::Enum_IValDataType.BOOL) { return 1; }
                // Otherwise the span is half of Dat.SizeOf, at least 1. Example: SizeOf 4 gives 2,
                // and SizeOf 2 or 1 gives 1.
                return Math.Max(1, Dat.SizeOf / 2);
            }
        }

        // --------------------------------------------------
        /// <summary>
        ///   뇰랙뻣뺐친駕.
        /// </summary>
        // --------------------------------------------------
        public ValMoniUnitsProcessMode UnitsProcessMode
        {
            get { return unitsprocessmode; }
            // Choosing a non-null mode finishes the wizard at once if a wizard core is set; null
            // only stores and notifies.
            set { _SetUnitsProcessMode(value); }
        }
        ValMoniUnitsProcessMode unitsprocessmode;
        public IList<ValMoniUnitsProcessMode> UnitsProcessModeList
        {
            get { return ValMoniUnitsProcessMode.List; }
        }


        // --------------------------------------------------
        /// <summary>
        ///   赳땍生멕깊刻膠즈.
        /// </summary>
        // --------------------------------------------------
        public bool AutoGenLabel
        {
            get { return autogenlabel; }
            set { _SetAutoGenLabel(value); }
        }
        bool autogenlabel;
        // --------------------------------------------------
        /// <summary>
        ///   赳땍生멕깊刻膠즈.
        /// </summary>
        // --------------------------------------------------
        public bool AutoGenComment
        {
            get { return autogencomment; }
            set { _SetAutoGenComment(value); }
        }
        /// <summary>
        /// Comment generation starts on and label generation starts off.
        /// </summary>
        bool autogencomment = true;


        #region IWizardData
        /// <summary>
        /// Set by the wizard through IWizardData.Core. While it is null, changes to Mode and
        /// UnitsProcessMode only store and notify.
        /// </summary>
        IWizardCore wizard;

        IWizardCore IWizardData.Core
        {
            get { return wizard; }
            set { wizard = value; }
        }

        /// <summary>
        /// Always allows the move. When the target page's path is exactly Home, Mode is cleared
        /// first; this raises its notifications but causes no navigation, because the mode is null.
        /// </summary>
        public bool CanGoto(IWizardPage page, IWizardPage next)
        {
            if (next != null)
            {
                if (next.PagePath?.Equals("Home") == true)
                {
                    Mode = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Finishing and cancelling are always allowed by this data.
        /// </summary>
        public bool CanFinish(IWizardPage page)
        {
            return true;
        }

        public bool CanCancel(IWizardPage page)
        {
            return true;
        }
        #endregion


        protected void _SetMode(ValInitMode value)
        {
            IWizardPage wp = null;
            
            // The field and notifications come first, so bound views see the new mode before Goto
            // switches pages.
            mode = value;
            IvProp("Mode");
            IvProp("IsNewTable");
            IvProp("IsNewItem");
            IvProp("IsQuick");


            // Each mode maps to a fixed page path under Home. If the wizard has no page at that
            // path, or the mode is not one of the four listed, the current page stays.
            if (mode != null && wizard != null)
            {
                switch (mode?.E)
                {
                case Enum_ValInitMode.NewItem:
                    wp = wizard["Home.Add"];
                    if (wp != null) { wizard.Goto(wp); };
                    break;
                case Enum_ValInitMode.NewTable:
                    wp = wizard["Home.NewTable"];
                    if (wp != null) { wizard.Goto(wp); };
                    break;
                case Enum_ValInitMode.TECAM:
                    wp = wizard["Home.TECAM"];
                    if (wp != null) { wizard.Goto(wp); };
                    break;
                case Enum_ValInitMode.EPID:
                    wp = wizard["Home.EPID"];
                    if (wp != null) { wizard.Goto(wp); };
                    break;
                }
            }
        }

        protected void _SetUnitsProcessMode(ValMoniUnitsProcessMode value)
        {
            unitsprocessmode = value;
            IvProp("UnitsProcessMode");

            // Finish is called after the notification, so the chosen mode is stored before the
            // wizard completes.
            if (unitsprocessmode != null && wizard != null)
            {
                wizard.Finish();
            }
        }

        protected void _SetAutoGenLabel(bool value)
        {
            autogenlabel = value;
            IvProp("AutoGenLabel");
        }

        protected void _SetAutoGenComment(bool value)
        {
            autogencomment = value;
            IvProp("AutoGenComment");
        }

        protected void _SetTableName(string value)
        {
            tablename = value;
            IvProp("TableName");
        }

        protected void _SetBas(V::IValBaseType value)
        {
            // The old base is kept to compare default data types. When both bases are non-null and
            // their defaults differ, Dat is reset to the new default through its setter, which
            // raises the Dat-related notifications before the Bas ones below. Moving between bases
            // with the same default keeps Dat, and moving from or to null never resets it.
            V::IValBaseType bas0 = bas;
            bas = value;

            if (bas0 != null && bas != null && bas0.DefaultDataType.E != bas.DefaultDataType.E)
            {
                Dat = bas.DefaultDataType;
            }

            // Announces the limits and flags computed from bas, so bound controls refresh their
            // ranges.
            IvProp("Bas");
            IvProp("IdxMin");
            IvProp("IdxMax");
            IvProp("IdxNBase");

            IvProp("ArgMin");
            IvProp("ArgMax");

            IvProp("IsBw");
            IvProp("IsWb");

            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetIdx(int value)
        {
            // Idx feeds MultiCountMax, and MultiSpan through the Z index threshold.
            idx = value;
            IvProp("Idx");
            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetIsVz(bool value)
        {
            isvz = value;
            IvProp("IsVz");
        }

        protected void _SetVzb(V::IValBaseType value)
        {
            // Only the V/Z limits depend on Vzb; Vzi is not reset or clamped to the new range.
            vzb = value;
            IvProp("Vzb");
            IvProp("VziMin");
            IvProp("VziMax");
        }

        protected void _SetVzi(int value)
        {
            vzi = value;
            IvProp("Vzi");
        }

        protected void _SetDat(V::IValDataType value)
        {
            // Dat decides between Wb, Bw and normal handling and which value kind applies. The Arg
            // limits, span, count limits and the integer and float ranges are therefore all
            // announced again.
            dat = value;

            IvProp("Dat");
            IvProp("ArgMin");
            IvProp("ArgMax");

            IvProp("IsBw");
            IvProp("IsWb");

            IvProp("MultiCountMax");
            IvProp("MultiSpan");

            IvProp("IsBool");
            IvProp("IsFloat");
            IvProp("IsInt");
            IvProp("IntMin");
            IvProp("IntMax");
            IvProp("FloatMin");
            IvProp("FloatMax");
        }

        protected void _SetArg(int value)
        {
            // Arg changes the Wb count formula and the Bw span, so both multi limits are
            // refreshed. Arg itself is not clamped to ArgMin..ArgMax.
            arg = value;
            IvProp("Arg");

            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetIsMulti(bool value)
        {
            ismulti = value;
            IvProp("IsMulti");
        }

        protected void _SetMultiCount(int value)
        {
            // MultiCountMin is applied first and MultiCountMax last, so a maximum below 1 wins: a
            // maximum of 0 stores 0. Later changes to Idx, Arg, Bas or Dat notify MultiCountMax
            // but leave the stored count as it is.
            value = Math.Max(value, MultiCountMin);
            value = Math.Min(value, MultiCountMax);

            multicount = value;
            IvProp("MultiCount");
        }

        protected void _SetBoolValue(bool value)
        {
            boolvalue = value;
            IvProp("BoolValue");
            // BoolItem is derived from this flag, so it is announced too, along with BoolList.
            IvProp("BoolItem");
            IvProp("BoolList");
        }

        protected void _SetIntValue(int value)
        {
            intvalue = value;
            IvProp("IntValue");
        }

        protected void _SetFloatValue(double value)
        {
            floatvalue = value;
            IvProp("FloatValue");
        }

        bool boolvalue;
        double floatvalue;
        int intvalue;



        #region  憩굶뵀돨珂쇌
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// Property names are plain strings. A renamed property must be renamed in every IvProp
        /// call, or its bound views stop updating.
        /// </summary>
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

    }



    // ============================================================
    /// <summary>
    ///   KCF悧聯쫀깊刻친駕.
    /// </summary>
    // ============================================================
    public class ValInitMode
    {
        /// <summary>
        /// Wraps one Enum_ValInitMode value. List holds one instance per enum value and is built
        /// once, when the type is first used.
        /// </summary>
        public ValInitMode(Enum_ValInitMode _e)
        {
            e = _e;
        }
        public override string ToString()
        {
            // Returns the resource text for each of the four known modes and falls back to the
            // type name for any other value.
            switch (e)
            {
            case Enum_ValInitMode.NewItem  : return Resources.ValInitMode_NewItem  ;
            case Enum_ValInitMode.NewTable : return Resources.ValInitMode_NewTable ;
            case Enum_ValInitMode.TECAM    : return Resources.ValInitMode_TECAM    ;
            case Enum_ValInitMode.EPID     : return Resources.ValInitMode_EPID     ;
            }
            return base.ToString();
        }
        public Enum_ValInitMode E { get { return e; } }
        /// <summary>
        /// The order follows Enum.GetValues, which sorts by underlying value.
        /// </summary>
        public static readonly List<ValInitMode> List
            = Enum.GetValues(typeof(Enum_ValInitMode))
                .Cast<Enum_ValInitMode>()
                .Select(_e => new ValInitMode(_e))
                .ToList();
        Enum_ValInitMode e;
    }

    // ============================================================
    /// <summary>
    ///   뇰랙뻣뺐친駕.
    /// </summary>
    // ============================================================
    public class ValMoniUnitsProcessMode
    {
        /// <summary>
        /// Wraps one Enum_ValMoniUnitsProcessMode value. ToString gives the resource text for the
        /// two known values, and List holds one shared instance per enum value.
        /// </summary>
        public ValMoniUnitsProcessMode(Enum_ValMoniUnitsProcessMode _e)
        {
            e = _e;
        }
        public override string ToString()
        {
            switch (e)
            {
            case Enum_ValMoniUnitsProcessMode.AllOneTable: return Resources.ValMoniUnitsProcessMode_AllOneTable;
            case Enum_ValMoniUnitsProcessMode.TablePerUnits: return Resources.ValMoniUnitsProcessMode_TablePerUnits;
            }
            return base.ToString();
        }
        public Enum_ValMoniUnitsProcessMode E { get { return e; } }
        public static readonly List<ValMoniUnitsProcessMode> List
            = Enum.GetValues(typeof(Enum_ValMoniUnitsProcessMode))
                .Cast<Enum_ValMoniUnitsProcessMode>()
                .Select(_e => new ValMoniUnitsProcessMode(_e))
                .ToList();
        Enum_ValMoniUnitsProcessMode e;
    }

}
