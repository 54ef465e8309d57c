/*
 * Holds the monitor wizard's choices as bindable properties and keeps the limits that depend on
 * them current. Choosing a Mode sends the attached wizard to the page "Home." plus the mode's
 * PageName, going back to Home clears the mode, and choosing a units process mode finishes the
 * wizard. The area (Bas) and data type (Dat) decide whether an entry is a bit of a word (IsWb) or
 * bits read as a word (IsBw). Those flags set the Arg range, the addresses one entry takes
 * (MultiSpan) and how many entries fit before the area's end (MultiCountMax). The setters of Bas,
 * Dat, Idx and Arg raise change notices for the values derived from them.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Common.Wizard;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using static Draverio.Common.App;

namespace Draverio.Wizard.Core
{
    /// <summary>
    /// Holds the monitor wizard's choices: a new table, new entries from an area, a quick list
    /// gathered from the ladders, or entries from the TECAM / EPID units. WizardRunner reads them
    /// when the wizard finishes.
    /// </summary>
    public class ValMoniCore : INotifyPropertyChanged, IWizardData
    {
        public ValMoniCore()
        {
            // The NULL base type is left out, so the area list offers only real areas.
            _baslist = VS.GetBaseTypes().Where(_bas => _bas.E != Enum_IValBaseType.NULL).ToList();
            _datlist = VS.GetDataTypes().ToList();
            // The index-register choice offers the V and Z areas, in that order.
            _vzblist = new List<IValBaseType>
            {
                _baslist.FirstOrDefault(_bas => _bas.E == Enum_IValBaseType.V),
                _baslist.FirstOrDefault(_bas => _bas.E == Enum_IValBaseType.Z),
            };
            // Fields are set directly rather than through the setters, so construction raises no
            // notices and _SetBas does not reset Dat. Mode stays null until one is chosen.
            _bas = _baslist.FirstOrDefault();
            _dat = _datlist.FirstOrDefault();
            _vzb = _vzblist.FirstOrDefault();
            _lad = ValMoniLad.List.FirstOrDefault();
            _net = ValMoniNet.List.FirstOrDefault();
            _tablename = Resources.NewTable;
        }

        ValMoniMode _mode;
        public ValMoniMode Mode { get => _mode; set => _SetMode(value); }
        public IList<ValMoniMode> ModeList => ValMoniMode.List;
        public bool IsNewTable => Mode?.E == Enum_ValMoniMode.NewTable;
        public bool IsNewItem => Mode?.E == Enum_ValMoniMode.NewItem;
        public bool IsQuick => Mode?.E == Enum_ValMoniMode.Quick;

        string _tablename;
        public string TableName { get => _tablename; set { _tablename = value; IvProp("TableName"); } }

        IValBaseType _bas;
        public IValBaseType Bas { get => _bas; set => _SetBas(value); }
        IList<IValBaseType> _baslist;
        public IList<IValBaseType> BasList => _baslist;

        int _idx;
        public int Idx { get => _idx; set { _idx = value; IvProp("Idx"); IvProp("MultiCountMax"); IvProp("MultiSpan"); } }
        public int IdxMin => _bas.Start;
        /// <summary>
        /// The last index includes the area's extended range when it has one, using EEnd instead of
        /// End.
        /// </summary>
        public int IdxMax => _bas.HasEx ? _bas.EEnd : _bas.End;
        public int IdxNBase => _bas.NBase;

        bool _isvz;
        public bool IsVz { get => _isvz; set { _isvz = value; IvProp("IsVz"); } }
        IValBaseType _vzb;
        public IValBaseType Vzb { get => _vzb; set { _vzb = value; IvProp("Vzb"); IvProp("VziMin"); IvProp("VziMax"); } }
        IList<IValBaseType> _vzblist;
        public IList<IValBaseType> VzbList => _vzblist;
        int _vzi;
        public int Vzi { get => _vzi; set { _vzi = value; IvProp("Vzi"); } }
        public int VziMin => _vzb.Start;
        public int VziMax => _vzb.End;

        IValDataType _dat;
        public IValDataType Dat { get => _dat; set => _SetDat(value); }
        IList<IValDataType> _datlist;
        public IList<IValDataType> DatList => _datlist;

        int _arg;
        public int Arg { get => _arg; set { _arg = value; IvProp("Arg"); IvProp("MultiCountMax"); IvProp("MultiSpan"); } }
        /// <summary>
        /// For a bit-word read, Arg is a bit count starting at 1, up to 16 or 32. For a word bit,
        /// it is a bit position from 0 to 15. For plain access, both ends are 0.
        /// </summary>
        public int ArgMin => IsBw ? 1 : 0;
        public int ArgMax => IsWb ? 15 : IsBw16 ? 16 : IsBw32 ? 32 : 0;

        /// <summary>
        /// A bit of a word area (no data type chosen), or a bit area read as 16- or 32-bit data.
        /// </summary>
        public bool IsWb => _bas.DefaultDataType.E != Enum_IValDataType.BOOL && _dat.E == Enum_IValDataType.BOOL;
        public bool IsBw => IsBw16 || IsBw32;
        public bool IsBw16 => _bas.DefaultDataType.E == Enum_IValDataType.BOOL && (_dat.E == Enum_IValDataType.WORD || _dat.E == Enum_IValDataType.UWORD);
        public bool IsBw32 => _bas.DefaultDataType.E == Enum_IValDataType.BOOL && (_dat.E == Enum_IValDataType.DWORD || _dat.E == Enum_IValDataType.UDWORD);
        /// <summary>
        /// Picks the access type from the two flags: word bit first, then bit word, otherwise
        /// normal.
        /// </summary>
        public IValAccessType Acc => IsWb ? VS.GetAccessType(Enum_IValAccessType.IsWordBit) : IsBw ? VS.GetAccessType(Enum_IValAccessType.IsBitWord) : VS.GetAccessType(Enum_IValAccessType.Normal);

        bool _ismulti;
        public bool IsMulti { get => _ismulti; set { _ismulti = value; IvProp("IsMulti"); } }
        int _multicount;
        /// <summary>
        /// Clamped to MultiCountMin..MultiCountMax when set.
        /// </summary>
        public int MultiCount { get => _multicount; set { _multicount = Math.Min(Math.Max(value, MultiCountMin), MultiCountMax); IvProp("MultiCount"); } }
        public int MultiCountMin => 1;
        /// <summary>
        /// For a word bit, the count runs from bit Arg of word Idx through bit 15 of the last word:
        /// IdxMax 100, Idx 98 and Arg 3 give 2 * 16 + 13 = 45. Otherwise it is the addresses left
        /// divided by MultiSpan: Idx 7990 to IdxMax 7999 with span 2 gives 10 / 2 = 5.
        /// </summary>
        public int MultiCountMax => IsWb ? (IdxMax - Idx) * 16 + (16 - Arg) : (IdxMax - Idx + 1) / MultiSpan;
        /// <summary>
        /// Addresses one entry takes, never below 1; Z from 200 upward takes one per entry.
        /// </summary>
        public int MultiSpan
        {
            get
            {
                if (Bas == null || Dat == null) return 1;
                if (IsWb) return 1;
                // A bit-word entry takes Arg bit addresses, so 16 bits read as one word take 16.
                if (IsBw) return Math.Max(1, Arg);
                if (Bas.E == Enum_IValBaseType.Z && Idx >= 200) return 1;
                if (Bas.DefaultDataType.E == Enum_IValDataType.BOOL) return 1;
                // Otherwise the span follows the data type's size: SizeOf 4 gives 2 addresses,
                // SizeOf 2 gives 1, and anything smaller still gives 1.
                return Math.Max(1, Dat.SizeOf / 2);
            }
        }

        ValMoniLad _lad;
        public ValMoniLad Lad { get => _lad; set { _lad = value; IvProp("Lad"); } }
        public IList<ValMoniLad> LadList => ValMoniLad.List;
        /// <summary>
        /// The ladder shown in the main window when the wizard runs.
        /// </summary>
        public ILad CurrentLad => MW?.LadView?.Lad;

        ValMoniNet _net;
        public ValMoniNet Net { get => _net; set { _net = value; IvProp("Net"); } }
        public IList<ValMoniNet> NetList => ValMoniNet.List;
        int _n0, _n1;
        public int N0 { get => _n0; set { _n0 = value; IvProp("N0"); } }
        public int N1 { get => _n1; set { _n1 = value; IvProp("N1"); } }

        bool _removeall;
        public bool RemoveAll { get => _removeall; set { _removeall = value; IvProp("RemoveAll"); } }
        bool _isonetable;
        public bool IsOneTable { get => _isonetable; set { _isonetable = value; IvProp("IsOneTable"); } }

        ValMoniUnitsProcessMode _unitsprocessmode;
        public ValMoniUnitsProcessMode UnitsProcessMode
        {
            get => _unitsprocessmode;
            set
            {
                _unitsprocessmode = value;
                IvProp("UnitsProcessMode");
                // Setting a non-null units process mode finishes the attached wizard at once, so
                // this choice acts as the last step.
                if (_unitsprocessmode != null && _wizard != null) _wizard.Finish();
            }
        }
        public IList<ValMoniUnitsProcessMode> UnitsProcessModeList => ValMoniUnitsProcessMode.List;

        bool _autogenlabel;
        public bool AutoGenLabel { get => _autogenlabel; set { _autogenlabel = value; IvProp("AutoGenLabel"); } }
        bool _autogencomment = true;
        public bool AutoGenComment { get => _autogencomment; set { _autogencomment = value; IvProp("AutoGenComment"); } }

        IWizardCore _wizard;
        /// <summary>
        /// Set by the wizard through the interface. Until then, choosing a mode or a units process
        /// mode does not navigate.
        /// </summary>
        IWizardCore IWizardData.Core { get => _wizard; set => _wizard = value; }

        /// <summary>
        /// Going back to Home clears the mode; navigation is never refused.
        /// </summary>
        public bool CanGoto(IWizardPage page, IWizardPage next)
        {
            // Mode = null runs _SetMode, which raises the mode notices and returns before
            // navigating because the mode is null.
            if (next?.PagePath?.Equals("Home") == true)
                Mode = null;
            return true;
        }
        public bool CanFinish(IWizardPage page) => true;
        public bool CanCancel(IWizardPage page) => true;

        /// <summary>
        /// A chosen mode opens its page under Home once the wizard is attached.
        /// </summary>
        protected void _SetMode(ValMoniMode value)
        {
            _mode = value;
            IvProp("Mode");
            IvProp("IsNewTable");
            IvProp("IsNewItem");
            IvProp("IsQuick");
            if (_mode == null || _wizard == null) return;
            // NewItem opens "Home.Add" and Quick opens "Home.Quick". A path with no page leaves
            // the wizard where it is.
            var page = _wizard[$"Home.{_mode.PageName}"];
            if (page != null) _wizard.Goto(page);
        }

        protected void _SetBas(IValBaseType value)
        {
            var oldval = _bas;
            _bas = value;
            // When the new area's default data type differs from the old one's, Dat is reset to
            // the new default through its setter, which raises its own notices. Moving between two
            // areas with the same default keeps the chosen type.
            if (oldval != null && _bas != null && oldval.DefaultDataType.E != _bas.DefaultDataType.E)
                Dat = _bas.DefaultDataType;
            // Every value computed from _bas is re-announced, since bindings on IdxMax, ArgMax and
            // the rest cannot see the field change.
            foreach (var name in new[] { "Bas", "IdxMin", "IdxMax", "IdxNBase", "ArgMin", "ArgMax", "IsBw", "IsWb", "MultiCountMax", "MultiSpan" })
                IvProp(name);
        }

        protected void _SetDat(IValDataType value)
        {
            _dat = value;
            foreach (var name in new[] { "Dat", "ArgMin", "ArgMax", "IsBw", "IsWb", "MultiCountMax", "MultiSpan" })
                IvProp(name);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class ValMoniMode
    {
        public ValMoniMode(Enum_ValMoniMode _e) { e = _e; }
        Enum_ValMoniMode e;
        public Enum_ValMoniMode E => e;
        /// <summary>
        /// The page under Home that this mode opens: NewItem opens Home.Add, the others their own name.
        /// </summary>
        public string PageName => e == Enum_ValMoniMode.NewItem ? "Add" : e.ToString();
        /// <summary>
        /// One instance per enum value, in declaration order, held in a static list shared by all
        /// users.
        /// </summary>
        public static readonly List<ValMoniMode> List = Enum.GetValues(typeof(Enum_ValMoniMode)).Cast<Enum_ValMoniMode>().Select(_e => new ValMoniMode(_e)).ToList();
        public override string ToString()
        {
            switch (e)
            {
                case Enum_ValMoniMode.NewItem: return Resources.ValMoniMode_NewItem;
                case Enum_ValMoniMode.NewTable: return Resources.ValMoniMode_NewTable;
                case Enum_ValMoniMode.Quick: return Resources.ValMoniMode_Quick;
                case Enum_ValMoniMode.TECAM: return Resources.ValMoniMode_TECAM;
                case Enum_ValMoniMode.EPID: return Resources.ValMoniMode_EPID;
            }
            // Values without a text fall back to the type name.
            return base.ToString();
        }
    }

    public class ValMoniLad
    {
        public ValMoniLad(Enum_ValMoniLad _e) { e = _e; }
        Enum_ValMoniLad e;
        public Enum_ValMoniLad E => e;
        public static readonly List<ValMoniLad> List = Enum.GetValues(typeof(Enum_ValMoniLad)).Cast<Enum_ValMoniLad>().Select(_e => new ValMoniLad(_e)).ToList();
        /// <summary>
        /// Any value other than Current shows the All text.
        /// </summary>
        public override string ToString() => e == Enum_ValMoniLad.Current ? Resources.ValMoniLad_Current : Resources.ValMoniLad_All;
    }

    public class ValMoniNet
    {
        public ValMoniNet(Enum_ValMoniNet _e) { e = _e; }
        Enum_ValMoniNet e;
        public Enum_ValMoniNet E => e;
        public static readonly List<ValMoniNet> List = Enum.GetValues(typeof(Enum_ValMoniNet)).Cast<Enum_ValMoniNet>().Select(_e => new ValMoniNet(_e)).ToList();
        public override string ToString() => e == Enum_ValMoniNet.Range ? Resources.ValMoniNet_Range : Resources.ValMoniNet_All;
    }
}
