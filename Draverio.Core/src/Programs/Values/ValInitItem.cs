/*
 * Represents one row of a value initialization table. The row binds an address text to a store and
 * data type and keeps the value both as text and as a raw uint. Setting the name resolves a store,
 * setting the data type re-resolves it, and setting the text parses it into BinaryWrite. Changing
 * the data type turns BinaryWrite back into text, so these setters call each other in a fixed
 * order. Rows are persisted through item headers. ToCCode emits a C assignment that writes the raw
 * value into the store.
 */
using Draverio.Common;
using Draverio.Common.Compile;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Core.Programs.Values {
    /// <summary>値の初期化テーブル内の項目を取得します。</summary>
    public class ValInitItem : IValInitItem {
        // 親
        private ValInitList parent;
        // キー
        private IValStore store;
        private IValError nameerror;
        private IValError valueerror;
        private IValDataType datatype;
        private string name;
        protected string setvalue;
        private uint binarywrite;

        /// <summary>インスタンスを準備します。</summary>
        /// <param name="_parent">親</param>
        public ValInitItem(ValInitList _parent) { parent = _parent; store = null; nameerror = null; valueerror = null; name = string.Empty; setvalue = string.Empty; }
        /// <summary>インスタンスを終了します。</summary>
        public virtual void Dispose() { NameError = null; ValueError = null; Store = null;  parent = null; name = null; setvalue = null; }

        /// <summary>親を取得します。</summary>
        public ValInitList Parent { get { return parent; } }
        /// <summary>親を取得します。</summary>
        IValInitList IValInitItem.Parent { get { return parent; } }
        /// <summary>値システムを取得します。</summary>
        public virtual IValSystem ValSys { get { return Parent?.ValSys; } }

        /// <summary>ストアを取得または設定します。</summary>
        public IValStore Store { get { return store; } set { _SetStore(value); } }
        /// <summary>値のアドレスのエラーを取得または設定します。</summary>
        public IValError NameError { get { return nameerror; } set { _SetNameError(value); } }
        /// <summary>値のエラーを取得または設定します。</summary>
        public IValError ValueError { get { return valueerror; } set { _SetValueError(value); } }
        /// <summary>データ型を取得または設定します。</summary>
        public IValDataType DataType { get { return datatype; } set { _SetDataType(value); } }
        /// <summary>値のアドレスを取得または設定します。</summary>
        public string Name { get { return name; } set { _SetName(value); } }
        /// <summary>設定値を取得または設定します。</summary>
        public string SetValue { get { return setvalue; } set { _SetSetValue(value); } }
        /// <summary>バイナリの書き込み値を取得または設定します。</summary>
        public uint BinaryWrite { get { return binarywrite; } set { _SetBinaryWrite(value); } }
        /// <summary>選択可能なデータ型の一覧を取得します。</summary>
        public virtual IEnumerable<IValDataType> DataTypes {
            // The checks run in order, so access type wins over base type. Example: a CV store at
            // index 250 with neither word-bit access type gets ListCV200, and at index 199 it gets
            // ListCV. A null store yields an empty array.
            get {
                if (Store == null)              return new IValDataType[0];
                if (Store.Acc.E == Enum_IValAccessType.IsWordBit)    return ValDataType.ListWordBit;
                if (Store.Acc.E == Enum_IValAccessType.IsBitWord)     return ValDataType.ListBitWord;
                if (Store.Bas.DefaultDataType.E == Enum_IValDataType.BOOL)   return ValDataType.ListM;
                if (Store.Bas.E == Enum_IValBaseType.TV)                    return ValDataType.ListTV;
                if (Store.Bas.E == Enum_IValBaseType.CV && Store.Idx < 200) return ValDataType.ListCV;
                if (Store.Bas.E == Enum_IValBaseType.CV && Store.Idx >= 200)return ValDataType.ListCV200;
                return ValDataType.ListD;
            }
        }
        /// <summary>ストアを設定します。</summary>
        protected virtual void _SetStore(IValStore value) {
            // Moves the change subscription from the old store's owning info to the new one, so
            // only the current info notifies this row.
            if (store?.Parent != null) store.Parent.PropertyChanged -= OnInfoPropertyChanged;
            store = value;
            if (store?.Parent != null) store.Parent.PropertyChanged += OnInfoPropertyChanged;
            IvProp("Store");
            IvProp("ShowValue");
            InvalidateCompile();
        }
        /// <summary>値のアドレスのエラーを設定します。</summary>
        protected virtual void _SetNameError(IValError value) { nameerror = value; IvProp("NameError"); }
        /// <summary>値のエラーを設定します。</summary>
        protected virtual void _SetValueError(IValError value) { valueerror = value; IvProp("ValueError"); }
        /// <summary>値のアドレスを設定します。</summary>
        protected virtual void _SetName(string value) {
            name = value; IvProp("Name");
            // Keeps the current data type before the resets below, so the first lookup can try the
            // type the row already had.
            IValDataType datatype = DataType; IValAna ana = ValSys.GetAna(name);
            // Store is cleared before SetValue, so clearing the text returns early without parsing
            // and the existing BinaryWrite is kept.
            NameError = ana.Error; Store = null; SetValue = string.Empty; ValueError = null;
            if (NameError != null) return;
            // Up to three lookups are tried: the kept type, then the type the user set on the
            // value info (or DWord for CV at index 200 or above, else the analyzed type), then
            // that fallback alone. If all fail, the value system's last error becomes the name
            // error.
            if (datatype != null) Store = ValSys.GetStore(name, datatype);
            if (Store == null)  { DataType = ValSys.GetInfo(name)?.DataTypeFromUser ?? ((ana.Bas.E == Enum_IValBaseType.CV && ana.Idx >= 200) ? ValDataType.DWord : ana.Dat); Store = ValSys.GetStore(name, DataType); }
            if (Store == null)  { DataType = (ana.Bas.E == Enum_IValBaseType.CV && ana.Idx >= 200) ? ValDataType.DWord : ana.Dat; Store = ValSys.GetStore(name, DataType); }
            if (Store == null)  NameError = ValSys.GetLastError();
            // Rebuilds the text from the kept raw value under the resolved type. That text is
            // parsed again through SetValue, which refreshes BinaryWrite for the new store.
            _SetSetValue_FromBinaryWrite();
            App.MC.Pro?.NoticeModify();
        }
        /// <summary>設定値を設定します。</summary>
        protected virtual void _SetSetValue(string value) {
            setvalue = value; IvProp("SetValue");
            if (Store == null) return;
            // Parses the text against the store's type. On error, BinaryWrite keeps its previous
            // value. A result that is not float, int or uint also leaves it unchanged.
            IValAna ana = new ValAna(Store, setvalue, Enum_IValAna.Value); ValueError = ana.Error;
            if (ValueError != null) return;
            // A float is stored as the integer that QConverters.IFP.ToSource returns for it, not
            // as a truncated number.
            if (ana.Val is float)   BinaryWrite = (uint)QConverters.IFP.ToSource((float)ana.Val);
            if (ana.Val is int)     BinaryWrite = (uint)(int)ana.Val;
            if (ana.Val is uint)    BinaryWrite = (uint)ana.Val;
            InvalidateCompile();
        }
        /// <summary>バイナリの設定値から設定を行います。</summary>
        protected virtual void _SetSetValue_FromBinaryWrite() {
            // Formats the raw value by type. Example: 0xFFFF gives "-1" as WORD, "65535" as UWORD
            // and "0xFFFF" as HEX. A null or unlisted type leaves the text as it is.
            switch (datatype?.E) {
            case Enum_IValDataType.BOOL:     SetValue = (binarywrite > 0) ? "ON" : "OFF";    break;
            case Enum_IValDataType.WORD:       SetValue = ((short)BinaryWrite).ToString();     break;
            case Enum_IValDataType.UWORD:       SetValue = ((ushort)BinaryWrite).ToString();    break;
            case Enum_IValDataType.DWORD:      SetValue = ((int)BinaryWrite).ToString();       break;
            case Enum_IValDataType.UDWORD:       SetValue = BinaryWrite + "";                    break;
            case Enum_IValDataType.HEX: SetValue = string.Format("0x{0:X4}", (ushort)binarywrite);  break;
            case Enum_IValDataType.DHEX:SetValue = string.Format("0x{0:X8}", binarywrite);          break;
            case Enum_IValDataType.FLOAT:      SetValue = QConverters.IFP.ToTarget((int)binarywrite) + ""; break;
            }
        }
        /// <summary>バイナリの書き込み値を設定します。</summary>
        protected virtual void _SetBinaryWrite(uint value) { binarywrite = value; IvProp("BinaryWrite"); }
        /// <summary>データ型を設定します。</summary>
        protected virtual void _SetDataType(IValDataType value) {
            // Assigning the same instance again does nothing, which also stops re-entry from the
            // lookups below.
            if (datatype == value) return; datatype = value; IvProp("DataType");
            IValInfo vi = Store?.Parent;
            // The new store comes from the current store's owning info. If the lookup fails, Store
            // becomes null and the name error comes from that info, or else from the value system.
            if (Store != null) { Store = vi.GetStore(Name, datatype); if (Store == null) NameError = vi?.GetLastError() ?? ValSys?.GetLastError(); }
            _SetSetValue_FromBinaryWrite();
            App.MC.Pro?.NoticeModify();
        }

        /// <summary>ヘッダに自身の情報を書き込みます。</summary>
        public void Save(ValInitItemHeader header) {
            FileFormat.AllocHeaderString(header, 0, Name);
            FileFormat.AllocHeaderString(header, 1, SetValue);
            // A null data type is saved as code 0.
            header.bDataType = (byte)(DataType?.E ?? 0);
        }
        /// <summary>ヘッダから自身の情報を読み込みます。</summary>
        public void Load(ValInitItemHeader header) {
            // The order matters. Name resolves the store and clears the value, DataType then
            // re-resolves it, and SetValue is parsed last against the final store.
            Name = FileFormat.GetString(header.spName);
            // When Ladders.Lad.UsedDBCD is false, stored codes of 6 or more are shifted up by one.
            // Example: byte 6 loads as enum 7.
            DataType = ValDataType.Get((Enum_IValDataType)(header.bDataType + ((!Ladders.Lad.UsedDBCD && header.bDataType>=6) ? 1 : 0)));
            SetValue = FileFormat.GetString(header.spValue);
        }

        /// <summary>コンパイルが破棄されるのを知らせます。</summary>
        protected virtual void InvalidateCompile() {
            // Nothing is invalidated unless App.DAS.IsElementInitializeByProgram() is true.
            // Otherwise the project is found through the list and the system as parents.
            if (!App.DAS.IsElementInitializeByProgram()) return;
            Project proj = parent?.Parent?.Parent;
            if (proj == null) return;
            proj.InvalidateCompileFace();
        }

        /// <summary>C言語のプログラムに変換します。</summary>
        public void ToCCode(ICCodeBuilder cb) {
            if (Store == null) return;
            string basename = Store.ToCBase();
            string index = Store.ToCIndexFromBase();
            string value = $"{basename}[{index}]";
            // The raw value is used, not the text. A BOOL becomes 1 or 0. Example: "X[3] = 1;".
            if (Store.Dat.E == Enum_IValDataType.BOOL) {
                cb.WriteLine("{0} = {1};", value, binarywrite > 0 ? 1 : 0);
                return;
            }
            // A 2-byte value is written as 4 hex digits through a uint16_t pointer cast, and a
            // 4-byte value as 8 digits. Any other size writes nothing.
            if (Store.Dat.SizeOf == 2) {
                cb.WriteLine("*((uint16_t*)(&{0})) = 0x{1:X4};", value, (uint)((ushort)binarywrite));
                return;
            }
            if (Store.Dat.SizeOf == 4) {
                cb.WriteLine("*((uint32_t*)(&{0})) = 0x{1:X8};", value, binarywrite);
                return;
            }
        }

        /// <summary>プロパティが変更された時に発生します。</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>プロパティが更新されることを知らせます。</summary>
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
        /// <summary>プロパティが更新された時の処理を表します。</summary>
        protected virtual void OnInfoPropertyChanged(object sender, PropertyChangedEventArgs e){}
    }
}
