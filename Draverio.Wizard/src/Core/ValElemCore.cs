/*
 * Holds the state behind a value-element wizard as bindable properties: mode, table name, base
 * type and index, a second V/Z base type and index, data type, bit argument, multi-element count
 * and labelling flags. Each public setter calls a _Set method that stores the value and raises
 * PropertyChanged for that property and for the derived ones it affects, such as index bounds,
 * argument bounds and MultiCountMax. The wizard core arrives through IWizardData.Core; setting
 * Mode moves that wizard to a page named after the mode, and setting UnitsProcessMode finishes it.
 * Derived properties such as IdxMin and IsWb dereference _bas and _dat without null checks.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Common.Wizard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Wizard.Core
{
    public class ValElemCore : System.ComponentModel.INotifyPropertyChanged, IWizardData
    {
        public ValElemCore()
        {
            // Base types whose E is the enum's zero value are left out, and the first remaining
            // one becomes the starting Bas.
            _baslist = VS.GetBaseTypes().Where(_bas => _bas.E!= 0).ToList();
            _datlist = VS.GetDataTypes().ToList();

            // Candidate list for Vzb, holding the V and Z base types in that order; an entry is
            // null if that type was filtered out above or is absent.
            _vzblist = new List<IValBaseType>
            {
                _baslist.FirstOrDefault(_bas => _bas.E == Enum_IValBaseType.V),
                _baslist.FirstOrDefault(_bas => _bas.E == Enum_IValBaseType.Z),
            };

            // Fields are assigned directly rather than through the setters, so construction raises
            // no notifications and triggers no Dat reset.
            _bas = _baslist.FirstOrDefault();
            _dat = _datlist.FirstOrDefault();
            _vzb = _vzblist.FirstOrDefault();

            _tablename = Resources.NewTable;
        }

        ValElemMode _mode;
        public ValElemMode Mode
        { get => _mode; set=>_SetMode(value); }
        public IList<ValElemMode> ModeList => ValElemMode.List;
        /// <summary>
        /// Both flags are false while Mode is null, because the null-conditional yields null, which
        /// never equals an enum value.
        /// </summary>
        public bool IsNewTable => Mode?.E == Enum_ValElemMode.NewTable;
        public bool IsNewItem => Mode?.E == Enum_ValElemMode.NewItem;

        string _tablename;
        public string TableName
        { get => _tablename; set => _SetTableName(value); }

        IValBaseType _bas;
        public IValBaseType Bas
        { get => _bas; set => _SetBas(value); }

        IList<IValBaseType> _baslist;
        public IList<IValBaseType> BasList => _baslist;

        int _idx;
        public int Idx
        { get => _idx; set => _SetIdx(value); }
        public int IdxMin => _bas.Start;
        /// <summary>
        /// When HasEx is true the upper index bound is EEnd rather than End.
        /// </summary>
        public int IdxMax => _bas.HasEx ? _bas.EEnd : _bas.End;
        public int IdxNBase => _bas.NBase;

        bool _isvz;
        public bool IsVz
        { get => _isvz; set => _SetIsVz(value); }

        IValBaseType _vzb;
        public IValBaseType Vzb
        { get => _vzb; set => _SetVzb(value); }

        IList<IValBaseType> _vzblist;
        public IList<IValBaseType> VzbList => _vzblist;

        int _vzi;
        public int Vzi
        { get => _vzi; set => _SetVzi(value); }
        public int VziMin => _vzb.Start;
        public int VziMax => _vzb.End;

        IValDataType _dat;
        public IValDataType Dat
        { get => _dat; set => _SetDat(value); }
        IList<IValDataType> _datlist;
        public IList<IValDataType> DatList => _datlist;

        int _arg;
        public int Arg
        { get => _arg; set => _SetArg(value); }
        /// <summary>
        /// For bit-word access Arg runs from 1 up to 16 or 32 by word width, and MultiSpan uses it
        /// as the number of indices one element covers; for word-bit access it runs 0 to 15 and
        /// MultiCountMax treats it as the bit offset in the first word; otherwise both bounds are
        /// 0.
        /// </summary>
        public int ArgMin => IsBw ? 1 : 0;
        public int ArgMax => IsWb ? 15 : IsBw16 ? 16 : IsBw32 ? 32 : 0;

        /// <summary>
        /// Word-bit means a BOOL data type on a base type whose default is not BOOL; bit-word is
        /// the reverse, a word or double-word type on a BOOL base type, so IsWb and IsBw are never
        /// both true.
        /// </summary>
        public bool IsWb => _bas.DefaultDataType.E != Enum_IValDataType.BOOL && _dat.E == Enum_IValDataType.BOOL;
        public bool IsBw => IsBw16 || IsBw32;

        public bool IsBw16 => _bas.DefaultDataType.E == Enum_IValDataType.BOOL && (_dat.E == Enum_IValDataType.WORD || _dat.E == Enum_IValDataType.UWORD);
        public bool IsBw32 => _bas.DefaultDataType.E == Enum_IValDataType.BOOL && (_dat.E == Enum_IValDataType.DWORD || _dat.E == Enum_IValDataType.UDWORD);

        public IValAccessType Acc => IsWb ? VS.GetAccessType(Enum_IValAccessType.IsWordBit) : IsBw ? VS.GetAccessType(Enum_IValAccessType.IsBitWord) : VS.GetAccessType(Enum_IValAccessType.Normal);

        bool _ismulti;
        public bool IsMulti
        { get => _ismulti; set => _SetIsMulti(value); }

        int _multicount;
        public int MultiCount
        { get => _multicount; set => _SetMultiCount(value); }

        public int MultiCountMin => 1;
        /// <summary>
        /// Word-bit example: Idx 10, IdxMax 12, Arg 3 gives (12-10)*16 + (16-3) = 45 bits.
        /// Otherwise example: Idx 0, IdxMax 99, MultiSpan 2 gives 100/2 = 50; integer division
        /// drops a trailing partial element.
        /// </summary>
        public int MultiCountMax => IsWb ? (IdxMax - Idx) * 16 + (16 - Arg) : (IdxMax - Idx + 1) / MultiSpan;

        /// <summary>
        /// Number of consecutive base indices one element occupies, used to divide the index range
        /// in MultiCountMax.
        /// </summary>
        public int MultiSpan
        {
            get
            {
                if (Bas == null || Dat == null)
                    return 1;
                if (IsWb)
                    return 1;
                if (IsBw)
                    return Math.Max(Arg, 1);
                // A Z base type at index 200 or above spans one index whatever the data type.
                if (Bas.E == Enum_IValBaseType.Z && Idx >= 200)
                    return 1;
                if (Bas.DefaultDataType.E == Enum_IValDataType.BOOL)
                    return 1;
                // Falls through to half the data type's SizeOf, so a SizeOf of 4 gives a span of
                // 2.
                return Dat.SizeOf / 2;
            }
        }

        ValMoniUnitsProcessMode _unitsprocessmode;
        public ValMoniUnitsProcessMode UnitsProcessMode
        { get => _unitsprocessmode; set => _SetUnitsProcessMode(value); }
        public IList<ValMoniUnitsProcessMode> UnitsProcessModeList => ValMoniUnitsProcessMode.List;

        bool _autogenlabel;
        public bool AutoGenLabel
        { get => _autogenlabel; set => _SetAutoGenLabel(value); }
        bool _autogencomment = true;
        public bool AutoGenComment
        { get => _autogencomment; set => _SetAutoGenComment(value); }

        IWizardCore _wizard;
        IWizardCore IWizardData.Core { get => _wizard; set => _wizard = value; }

        public bool CanGoto(IWizardPage page, IWizardPage next)
        {
            // Heading back to the Home page clears Mode; _SetMode then only raises notifications,
            // since it navigates only for a non-null mode. Navigation is always allowed.
            if (next?.PagePath?.Equals("Home") == true)
                Mode = null;
            return true;
        }

        /// <summary>
        /// Finishing and cancelling are allowed on every page.
        /// </summary>
        public bool CanFinish(IWizardPage page)
        {
            return true;
        }
        public bool CanCancel(IWizardPage page)
        {
            return true;
        }

        protected void _SetMode(ValElemMode value)
        {
            IWizardPage _page = null;
            _mode = value;
            IvProp("Mode");
            IvProp("IsNewTable");
            IvProp("IsNewItem");
            IvProp("IsQuick");
            // Navigation needs both a non-null mode and an attached wizard; the target page is
            // looked up by path, and a path the wizard cannot resolve leaves the current page
            // unchanged.
            if (_mode != null && _wizard != null)
            {
                switch (_mode?.E)
                {
                    case Enum_ValElemMode.NewItem:
                        _page = _wizard["Home.Add"];
                        if (_page != null)
                            _wizard.Goto(_page);
                        return;
                    case Enum_ValElemMode.NewTable:
                        _page = _wizard["Home.NewTable"];
                        if (_page != null)
                            _wizard.Goto(_page);
                        return;
                    case Enum_ValElemMode.TECAM:
                        _page = _wizard["Home.TECAM"];
                        if (_page != null)
                            _wizard.Goto(_page);
                        return;
                    case Enum_ValElemMode.EPID:
                        _page = _wizard["Home.EPID"];
                        if (_page != null)
                            _wizard.Goto(_page);
                        return;
                    default:
                        return;
                }
            }
        }

        protected void _SetUnitsProcessMode(ValMoniUnitsProcessMode value)
        {
            _unitsprocessmode = value;
            IvProp("UnitsProcessMode");
            // Choosing any non-null units process mode finishes the wizard at once; setting null
            // only notifies.
            if (_unitsprocessmode != null && _wizard != null)
            {
                _wizard.Finish();
            }
        }

        protected void _SetAutoGenLabel(bool value)
        {
            _autogenlabel = value;
            IvProp("AutoGenLabel");
        }

        protected void _SetAutoGenComment(bool value)
        {
            _autogencomment = value;
            IvProp("AutoGenComment");
        }

        protected void _SetTableName(string value)
        {
            _tablename = value;
            IvProp("TableName");
        }

        protected void _SetBas(IValBaseType value)
        {
            // The data type is reset to the new base type's default only when the defaults differ,
            // so switching between base types that share a default keeps the chosen Dat. The reset
            // goes through the Dat setter so its notifications fire too; no reset happens when the
            // old or new value is null.
            var oldval = _bas;
            _bas = value;
            if (oldval != null && _bas != null)
            {
                if (oldval.DefaultDataType.E != _bas.DefaultDataType.E)
                    Dat = _bas.DefaultDataType;
            }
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
            // Idx is not clamped here, and a stored MultiCount above the new MultiCountMax stays
            // until MultiCount is set again.
            _idx = value;
            IvProp("Idx");
            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetIsVz(bool value)
        {
            _isvz = value;
            IvProp("IsVz");
        }

        protected void _SetVzb(IValBaseType value)
        {
            _vzb = value;
            IvProp("Vzb");
            IvProp("VziMin");
            IvProp("VziMax");
        }

        protected void _SetVzi(int value)
        {
            _vzi = value;
            IvProp("Vzi");
        }

        protected void _SetDat(IValDataType value)
        {
            _dat = value;
            IvProp("Dat");
            IvProp("ArgMin");
            IvProp("ArgMax");
            IvProp("IsBw");
            IvProp("IsWb");
            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetArg(int value)
        {
            _arg = value;
            IvProp("Arg");
            IvProp("MultiCountMax");
            IvProp("MultiSpan");
        }

        protected void _SetIsMulti(bool value)
        {
            _ismulti = value;
            IvProp("IsMulti");
        }

        protected void _SetMultiCount(int value)
        {
            // Min is applied after Max, so if MultiCountMax is below 1 the result is
            // MultiCountMax. With a maximum of 45, 0 becomes 1 and 100 becomes 45.
            value = Math.Max(value, MultiCountMin);
            value = Math.Min(value, MultiCountMax);
            _multicount = value;
            IvProp("MultiCount");
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name; does nothing when there are no subscribers.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
