/*
 * Holds the settings for one item of a history report: its name, language, the PLC value it reads,
 * data type, display format, digit counts and linear scaling. Changing the data type cascades
 * through the other settings: the allowed display formats, the maximum digit count and the typed
 * PLC value are all rebuilt from it. Every setter raises PropertyChanged so that bound views
 * refresh. Items are copied with Clone or Load, written to and read from XML attributes with Save
 * and Load, and MoveGetterAddress shifts the PLC address they read.
 */
using Draverio.Common.UDVs.Histories;
using Draverio.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common.Programs.Values;

//******************************************//
// 實作報表每一項的資料呈現格式與資料來源。 //
//******************************************//

namespace Draverio.UDVs.Histories
{
    /// <summary>
    /// One report item owned by a UDVHistory; the parent supplies the language list and the name
    /// registry used by _SetName and Dispose.
    /// </summary>
    public class UDVHistoryItem
        : IUDVHistoryItem, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Fields are assigned directly, so no notifications fire and _ResetPlcValue is not run.
        /// The defaults (Short, ShortBase10, 5 total digits) agree with _GetMaxinumTotalPoints for
        /// Short. _parent must be non-null, because LanguageList reads parent.LanguageList.
        /// </summary>
        public UDVHistoryItem(UDVHistory _parent)
        {
            this.parent = _parent;
            this.language = LanguageList.FirstOrDefault();
            this.getter = new UDVPlcValue<short>();
            this.datatype = DataTypeList.FirstOrDefault(_dt => _dt.E == Enum_UDVHistoryItemDataType.Short);
            this.showtype = ShowTypeList.FirstOrDefault(_st => _st.E == Enum_UDVHistoryItemShowType.ShortBase10);
            this.totalpoints = 5;
            this.decimalpoints = 0;
            this.isscaled = false;
            this.profit = 1;
            this.offset = 0;
        }

        /// <summary>
        /// The item is passed to parent.IvName0 while parent is still set; only then are the
        /// references dropped. After this, members that reach parent, such as LanguageList, throw a
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (parent != null)
                parent.IvName0(this);
            parent = null;
            language = null;
            getter = null;
            datatype = null;
            showtype = null;
        }

        private UDVHistory parent;
        public UDVHistory Parent { get { return parent; } }
        /// <summary>
        /// Explicit interface member that exposes the same parent as the public typed property.
        /// </summary>
        IUDVHistory IUDVHistoryItem.Parent { get { return Parent; } }

        private string name;
        public string Name
        {
            // The public setter stores the value as given and raises a notification even when the
            // value is unchanged; the uniqueness handling lives only in _SetName.
            set { name = value; IvProp("Name"); }
            get { return name; }
        }


        /// <summary>
        /// Read through the parent on every access, so it needs a live parent.
        /// </summary>
        public IList<IUDVHistoryLanguage> LanguageList { get { return parent.LanguageList; } }
        private IUDVHistoryLanguage language;
        public IUDVHistoryLanguage Language
        {
            set { language = value; IvProp("Language"); }
            get { return language; }
        }

        private Draverio.Common.UDVs.Objects.IUDVValue getter;
        /// <summary>
        /// Replaced wholesale by _ResetPlcValue whenever DataType changes, so a getter assigned
        /// before DataType keeps only its PlcValue text.
        /// </summary>
        public Draverio.Common.UDVs.Objects.IUDVValue Getter
        {
            set { getter = value; IvProp("Getter"); }
            get { return getter; }
        }



        /// <summary>
        /// Shared by all items; _ResetPlcValue and the switches below also name data types that are
        /// not in this list.
        /// </summary>
        private static readonly List<IUDVHistoryItemDataType> _g_datatypelist
            = new List<IUDVHistoryItemDataType>()
            {
                new UDVHistoryItemDataType(Enum_UDVHistoryItemDataType.Boolean ),
                new UDVHistoryItemDataType(Enum_UDVHistoryItemDataType.Short ),
                new UDVHistoryItemDataType(Enum_UDVHistoryItemDataType.Int ),
                new UDVHistoryItemDataType(Enum_UDVHistoryItemDataType.UnsignedShort ),
                new UDVHistoryItemDataType(Enum_UDVHistoryItemDataType.UnsignedInt ),
                new UDVHistoryItemDataType(Enum_UDVHistoryItemDataType.Float ),
            };
        public IList<IUDVHistoryItemDataType> DataTypeList { get { return _g_datatypelist; } }
        /// <summary>
        /// Recomputed from the current data type on each read: Short and UnsignedShort get the
        /// short list, every other type (null included) gets the int list.
        /// </summary>
        public IList<IUDVHistoryItemShowType> ShowTypeList { get { return _GetShowTypeList(); } }

        private IUDVHistoryItemDataType datatype;
        public IUDVHistoryItemDataType DataType
        {
            // Goes through _SetDataType, which also rewrites TotalPoints, Getter and possibly
            // ShowType.
            set { _SetDataType(value); }
            get { return datatype; }
        }

        private IUDVHistoryItemShowType showtype;
        public IUDVHistoryItemShowType ShowType
        {
            set { _SetShowType(value); }
            get { return showtype; }
        }





        private int totalpoints;
        public int TotalPoints
        {
            set { _SetTotalPoints(value); }
            get { return totalpoints; }
        }

        private int decimalpoints;
        public int DecimalPoints
        {
            set { _SetDecimalPoints(value); }
            get { return decimalpoints; }
        }

        /// <summary>
        /// Both maximums depend only on the data type: 5 for Short/UnsignedShort, 20 for
        /// Long/UnsignedLong/Double, and 10 otherwise.
        /// </summary>
        public int MaxinumTotalPoints { get { return _GetMaxinumTotalPoints(); } }
        public int MaxinumDecimalPoints { get { return _GetMaxinumDecimalPoints(); } }

        private bool isscaled;
        public bool IsScaled
        {
            set { _SetIsScaled(value); }
            get { return isscaled; }
        }

        private double profit;
        public double Profit
        {
            set { _SetProfit(value); }
            get { return profit; }
        }

        private double offset;
        public double Offset
        {
            set { _SetOffset(value); }
            get { return offset; }
        }

        public string DoubleClickMore { get { return "双击修改..."; } }

        /// <summary>
        /// Gives the item a name that is unique within the parent. Null or empty input is ignored,
        /// and so is a name equal to the current one.
        /// </summary>
        protected void _SetName(string value)
        {
            if (string.IsNullOrEmpty(value))
                return;
            if (!string.IsNullOrEmpty(name) && name.Equals(value))
                return;
            // Suffixes are always built from the requested value, not from the last candidate, so
            // they don't pile up. For example, if "Temp" and "Temp_1" are taken, the loop tries
            // "Temp_1" and then settles on "Temp_2".
            var _name = value;
            var _i = 0;
            if (parent != null)
            {
                // Name2Items is probed between the IvName0 and IvName1 calls on parent, and name
                // is assigned only after IvName1.
                parent.IvName0(this);
                while (true == parent.Name2Items.ContainsKey(_name))
                    _name = string.Format("{0}_{1}", value, ++_i);
                parent.IvName1(this);
            }
            name = _name;
            IvProp("Name");
        }

        /// <summary>
        /// Order matters here. The old show type is captured first, because the assignments below
        /// can replace it. ShowTypeList is announced because it is derived from datatype.
        /// </summary>
        protected void _SetDataType(IUDVHistoryItemDataType value)
        {
            var _last_showtype = ShowType;
            datatype = value;
            IvProp("DataType");
            IvProp("ShowTypeList");
            // Overwrites any user-chosen total digit count with the maximum for the new type;
            // callers that want their own value must set TotalPoints afterwards, as Load does.
            TotalPoints = MaxinumTotalPoints;
            // Must run after datatype is assigned, because it chooses the getter's generic type
            // from datatype.
            _ResetPlcValue();
            if (null == _last_showtype)
            {
                // With no previous show type, the item defaults to base 10. Only one of the two
                // base-10 entries can be in the current list, so whichever one is present is
                // chosen.
                ShowType = ShowTypeList
                    .FirstOrDefault(_showtype
                        => _showtype.E == Enum_UDVHistoryItemShowType.IntBase10
                        || _showtype.E == Enum_UDVHistoryItemShowType.ShortBase10);
            }
            else
            {
                // The short and int lists hold disjoint enum values, so this only triggers when
                // the type switches between the two families. The same base is then kept in the
                // other family; for example, ShortBase16 becomes IntBase16 when moving from Short
                // to Float. An unmapped value finds no match and yields null.
                if (false == ShowTypeList.Contains(_last_showtype))
                {
                    ShowType = ShowTypeList
                        .FirstOrDefault(_showtype => _showtype.E
                            == (_last_showtype.E == Enum_UDVHistoryItemShowType.IntBase2 ? Enum_UDVHistoryItemShowType.ShortBase2 :
                                _last_showtype.E == Enum_UDVHistoryItemShowType.IntBase16 ? Enum_UDVHistoryItemShowType.ShortBase16 :
                                _last_showtype.E == Enum_UDVHistoryItemShowType.IntBase10 ? Enum_UDVHistoryItemShowType.ShortBase10 :
                                _last_showtype.E == Enum_UDVHistoryItemShowType.IntBase8 ? Enum_UDVHistoryItemShowType.ShortBase8 :
                                _last_showtype.E == Enum_UDVHistoryItemShowType.ShortBase2 ? Enum_UDVHistoryItemShowType.IntBase2 :
                                _last_showtype.E == Enum_UDVHistoryItemShowType.ShortBase16 ? Enum_UDVHistoryItemShowType.IntBase16 :
                                _last_showtype.E == Enum_UDVHistoryItemShowType.ShortBase10 ? Enum_UDVHistoryItemShowType.IntBase10 :
                                _last_showtype.E == Enum_UDVHistoryItemShowType.ShortBase8 ? Enum_UDVHistoryItemShowType.IntBase8 :
                                _last_showtype.E));
                }
            }
        }

        protected void _SetShowType(IUDVHistoryItemShowType value)
        {
            showtype = value;
            IvProp("ShowType");
        }

        protected void _SetTotalPoints(int value)
        {
            totalpoints = value;
            IvProp("TotalPoints");
        }

        protected void _SetDecimalPoints(int value)
        {
            decimalpoints = value;
            IvProp("DecimalPoints");
        }

        protected void _SetIsScaled(bool value)
        {
            isscaled = value;
            IvProp("IsScaled");
        }

        protected void _SetProfit(double value)
        {
            profit = value;
            IvProp("Profit");
        }

        protected void _SetOffset(double value)
        {
            offset = value;
            IvProp("Offset");
        }

        /// <summary>
        /// Rebuilds the getter as a UDVPlcValue of the CLR type matching datatype, while keeping
        /// the PlcValue text of the old getter.
        /// </summary>
        protected void _ResetPlcValue()
        {
            // Guarantees the cast below succeeds; a null or non-PLC getter is first replaced by a
            // short PLC value so that its text can be read.
            if (!(getter is Common.UDVs.Objects.IUDVPlcValue))
                getter = new UDVPlcValue<short>();
            var _text = ((Common.UDVs.Objects.IUDVPlcValue)getter).PlcValue.Text;
            // A null datatype or an unlisted type hits the default case and keeps the current
            // getter, which still gets its text reassigned below.
            switch (datatype?.E)
            {
                case Enum_UDVHistoryItemDataType.Boolean:
                    getter = new UDVPlcValue<bool>();
                    break;
                case Enum_UDVHistoryItemDataType.Byte:
                    getter = new UDVPlcValue<byte>();
                    break;
                case Enum_UDVHistoryItemDataType.SignedByte:
                    getter = new UDVPlcValue<sbyte>();
                    break;
                case Enum_UDVHistoryItemDataType.UnsignedShort:
                    getter = new UDVPlcValue<ushort>();
                    break;
                case Enum_UDVHistoryItemDataType.Short:
                    getter = new UDVPlcValue<short>();
                    break;
                case Enum_UDVHistoryItemDataType.UnsignedInt:
                    getter = new UDVPlcValue<uint>();
                    break;
                case Enum_UDVHistoryItemDataType.Int:
                    getter = new UDVPlcValue<int>();
                    break;
                case Enum_UDVHistoryItemDataType.Long:
                    getter = new UDVPlcValue<long>();
                    break;
                case Enum_UDVHistoryItemDataType.UnsignedLong:
                    getter = new UDVPlcValue<ulong>();
                    break;
                case Enum_UDVHistoryItemDataType.Float:
                    getter = new UDVPlcValue<float>();
                    break;
                case Enum_UDVHistoryItemDataType.Double:
                    getter = new UDVPlcValue<double>();
                    break;
                case Enum_UDVHistoryItemDataType.String:
                    getter = new UDVPlcValue<string>();
                    break;
                default:
                    break;
            }
            if (getter is Common.UDVs.Objects.IUDVPlcValue)
                ((Common.UDVs.Objects.IUDVPlcValue)getter).PlcValue.Text = _text;
            // Raised by hand because the field is assigned directly rather than through the Getter
            // setter.
            IvProp("Getter");
        }

        /// <summary>
        /// Shared static instances, so a show type taken from one of these lists is reference-equal
        /// to the entry that ShowTypeList later returns.
        /// </summary>
        private static readonly List<IUDVHistoryItemShowType> _g_showtypelist_short
            = new List<IUDVHistoryItemShowType>()
            {
                new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.ShortBase2 ),
                new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.ShortBase16 ),
                new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.ShortBase10 ),
                new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.ShortBase8 ),
            };
        private static readonly List<IUDVHistoryItemShowType> _g_showtypelist_int
            = new List<IUDVHistoryItemShowType>()
            {
                new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.IntBase2 ),
                new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.IntBase16 ),
                new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.IntBase10 ),
                new UDVHistoryItemShowType(Enum_UDVHistoryItemShowType.IntBase8 ),
            };
        protected IList<IUDVHistoryItemShowType> _GetShowTypeList()
        {
            switch (datatype?.E)
            {
                case Enum_UDVHistoryItemDataType.Boolean:
                    return _g_showtypelist_int;
                case Enum_UDVHistoryItemDataType.Short:
                case Enum_UDVHistoryItemDataType.UnsignedShort:
                    return _g_showtypelist_short;
                case Enum_UDVHistoryItemDataType.Long:
                case Enum_UDVHistoryItemDataType.UnsignedLong:
                case Enum_UDVHistoryItemDataType.Double:
                    return _g_showtypelist_int;
                default:
                    return _g_showtypelist_int;
            }
        }

        protected int _GetMaxinumTotalPoints()
        {
            switch (datatype?.E)
            {
                case Enum_UDVHistoryItemDataType.Short:
                case Enum_UDVHistoryItemDataType.UnsignedShort:
                    return 5;
                case Enum_UDVHistoryItemDataType.Long:
                case Enum_UDVHistoryItemDataType.UnsignedLong:
                case Enum_UDVHistoryItemDataType.Double:
                    return 20;
                default:
                    return 10;
            }
        }

        /// <summary>
        /// Uses the same limit as the total digit count, so a Short item allows up to 5 decimal
        /// digits.
        /// </summary>
        protected int _GetMaxinumDecimalPoints()
        {
            return _GetMaxinumTotalPoints();
        }

        // 按照 _newparent 的參數建出一個 UDVHistoryItem 物件。
        public IUDVHistoryItem Clone(IUDVHistory _newparent)
        {
            // If _newparent is not a UDVHistory, the cast yields null and the constructor throws
            // when it reads LanguageList.
            var _ui = new UDVHistoryItem(_newparent as UDVHistory);
            _ui.Load(this);
            return _ui;
        }

        // 基於 that 物件參數，更改本物件的參數。
        public void Load(IUDVHistoryItem that)
        {
            // Name goes through the plain setter, so the copy keeps the source name without
            // de-duplication.
            this.Name = that.Name;
            this.Language = that.Language;
            // Cloned so that the two items do not share one value object. The DataType assignment
            // on the next line then replaces it with a fresh typed getter that carries over only
            // the PlcValue text.
            this.Getter = that.Getter?.Clone();
            this.DataType = that.DataType;
            // ShowType and TotalPoints are assigned after DataType so that they override the
            // choices _SetDataType makes.
            this.ShowType = that.ShowType;
            this.TotalPoints = that.TotalPoints;
            this.DecimalPoints = that.DecimalPoints;
            this.IsScaled = that.IsScaled;
            this.Profit = that.Profit;
            this.Offset = that.Offset;
        }

        /// <summary>
        /// Each null reference member is skipped. Its attribute is then absent, and Load(XElement)
        /// falls back to its default for that member.
        /// </summary>
        public void Save(XElement xe)
        {
            xe.SetV("Name", Name);
            if (null != Language) xe.SetV("Language", Language.E.ToString());
            if (null != Getter) xe.SetV("Getter", UDVValue.ToStringWithTypeUnknown(Getter));
            if (null != DataType) xe.SetV("DataType", DataType.E.ToString());
            if (null != ShowType) xe.SetV("ShowType", ShowType.E.ToString());
            xe.SetI("TotalPoints", TotalPoints);
            xe.SetI("DecimalPoints", DecimalPoints);
            xe.SetB("IsScaled", IsScaled);
            // Written with the invariant culture, so a file loads under any decimal separator.
            xe.SetV("Profit", Profit.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xe.SetV("Offset", Offset.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads attributes in any order and ignores unknown ones. The enum-backed members are only
        /// resolved after the loop, because ShowTypeList depends on the data type.
        /// </summary>
        public void Load(XElement xe)
        {
            // These defaults apply when an attribute is absent. A present but unparsable value
            // makes Enum.TryParse write the enum's zero value instead.
            var _elanguage = Enum_UDVHistoryLanguage.Chinese;
            var _edatatype = Enum_UDVHistoryItemDataType.Short;
            var _eshowtype = Enum_UDVHistoryItemShowType.ShortBase10;
            foreach (var _attr in xe.Attributes())
                switch (_attr.Name.LocalName)
                {
                    case "Name":
                        Name = _attr.Value;
                        break;
                    case "Language":
                        Enum.TryParse<Enum_UDVHistoryLanguage>(_attr.Value, out _elanguage);
                        break;
                    case "Getter":
                        // A getter that fails to parse is dropped silently and the current getter
                        // stays.
                        try
                        {
                            Getter = UDVValue.ParseWithTypeUnknown(_attr.Value);
                        }
                        catch (Exception) { }
                        break;
                    case "DataType":
                        Enum.TryParse<Enum_UDVHistoryItemDataType>(_attr.Value, out _edatatype);
                        break;
                    case "ShowType":
                        Enum.TryParse<Enum_UDVHistoryItemShowType>(_attr.Value, out _eshowtype);
                        break;
                    case "TotalPoints":
                        // Malformed numbers are ignored and the current value is kept.
                        try { TotalPoints = int.Parse(_attr.Value); } catch (Exception) { }
                        break;
                    case "DecimalPoints":
                        try { DecimalPoints = int.Parse(_attr.Value); } catch (Exception) { }
                        break;
                    case "IsScaled":
                        try { IsScaled = bool.Parse(_attr.Value); } catch (Exception) { }
                        break;
                    case "Profit":
                        // Uses the shared number parser from UDVFileStored, the counterpart of the
                        // invariant-culture writing in Save.
                        try { Profit = Files.UDVFileStored.ParseNumber(_attr.Value); } catch (Exception) { }
                        break;
                    case "Offset":
                        try { Offset = Files.UDVFileStored.ParseNumber(_attr.Value); } catch (Exception) { }
                        break;
                }
            // FirstOrDefault yields null when no list entry carries the parsed value, for example
            // a data type such as Byte that is absent from DataTypeList.
            Language = LanguageList.FirstOrDefault(_language => _language.E == _elanguage);
            // DataType must come before ShowType: setting it rebuilds the getter and selects the
            // show list that the next line searches.
            DataType = DataTypeList.FirstOrDefault(_datatype => _datatype.E == _edatatype);
            ShowType = ShowTypeList.FirstOrDefault(_showtype => _showtype.E == _eshowtype);
        }

        /// <summary>
        /// Shifts the PLC address of a PLC getter by delta units and writes the new address's
        /// ShowName into the getter's PlcValue text. The method returns without change if the
        /// getter, its store, the store's grandparent or the resulting store is missing.
        /// </summary>
        public void MoveGetterAddress(int delta)
        {
            var _getter = Getter as Common.UDVs.Objects.IUDVPlcValue;
            if (_getter == null)
                return;
            var _oldstore = _getter.Store;
            if (_oldstore == null)
                return;
            // The store's grandparent is the object that resolves base, index and argument into
            // another store.
            var _valsystem = _oldstore.Parent?.Parent;
            if (_valsystem == null)
                return;
            var _basesize = 1;
            // A bit-sized value inside a word-based area, addressed by word index Idx and bit Arg;
            // it is moved by bits rather than by a step size.
            var _bit_packed_word_boolean = (_oldstore.Bas.DefaultDataType.E != Common.Programs.Values.Enum_IValDataType.BOOL &&
                _oldstore.Dat.E == Common.Programs.Values.Enum_IValDataType.BOOL);
            // A word-sized value inside a bit-based area; the step per delta comes from the
            // store's Arg.
            var _byte_packed_word_ushort = (_oldstore.Bas.DefaultDataType.E == Common.Programs.Values.Enum_IValDataType.BOOL &&
                (_oldstore.Dat.E == Common.Programs.Values.Enum_IValDataType.UWORD || _oldstore.Dat.E == Common.Programs.Values.Enum_IValDataType.WORD));
            var _byte_packed_word_uint_udint = (_oldstore.Bas.DefaultDataType.E == Common.Programs.Values.Enum_IValDataType.BOOL &&
                (_oldstore.Dat.E == Common.Programs.Values.Enum_IValDataType.WORD || _oldstore.Dat.E == Common.Programs.Values.Enum_IValDataType.DWORD));
            var _byte_packed_word = (_byte_packed_word_ushort || _byte_packed_word_uint_udint);
            if (_bit_packed_word_boolean)
            {
                _basesize = 1;
            }
            else if (_byte_packed_word)
            {
                _basesize = _oldstore.Arg;
            }
            else if (_oldstore.Bas.E == Common.Programs.Values.Enum_IValBaseType.X && _oldstore.Idx >= 200)
            {
                // On an X base with an index of 200 or more, the step is one index per delta.
                _basesize = 1;
            }
            else if (_oldstore.Bas.DefaultDataType.E == Common.Programs.Values.Enum_IValDataType.BOOL)
            {
                _basesize = 1;
            }
            else
            {
                // For word-based areas the step is half of Dat.SizeOf; a SizeOf of 4 gives 2, so a
                // delta of 3 moves Idx by 6.
                _basesize = _oldstore.Dat.SizeOf / 2;
            }
            IValStore _newstore = _oldstore;
            if (_bit_packed_word_boolean)
            {
                // Flattens word and bit into one bit counter and splits it again. For example, Idx
                // 10, Arg 15 and delta 1 give 176, which is word 11, bit 0.
                var _newgindex0 = _oldstore.Idx * 16 + _oldstore.Arg + delta;
                var _newgindex1 = _newgindex0 / 16;
                var _newbitindex = _newgindex0 & 15;
                _newstore = _valsystem.GetStore(_oldstore.Bas, _newgindex1,
                    _oldstore.Vzb, _oldstore.Vzi,
                    _oldstore.Dat, _oldstore.Acc,
                    _newbitindex, false);
            }
            else
            {
                // All other cases move the index by step times delta and pass 0 as the argument.
                var _newgindex = _oldstore.Idx + _basesize * delta;
                _newstore = _valsystem.GetStore(_oldstore.Bas, _newgindex,
                    _oldstore.Vzb, _oldstore.Vzi,
                    _oldstore.Dat, _oldstore.Acc,
                    0, false);
            }
            if (_newstore == null)
                return;
            if (_getter.PlcValue == null)
                return;
            // Only the address text changes. The getter object and its Store reference are left as
            // they are.
            _getter.PlcValue.Text = _newstore.ShowName;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises nothing when no handler is attached.
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
