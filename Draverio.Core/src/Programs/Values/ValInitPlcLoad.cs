/*
 * Holds one setting for reading values automatically: a base type, a data type, a start index and
 * a count. The data types offered depend on the base type and the start. Text properties let a
 * user edit the start in the base type's own notation and the count as a decimal. Every setter
 * raises PropertyChanged for the properties that depend on it. The setting is persisted by saving
 * the two types as their ToString text and matching that text again on load.
 */
using Draverio.Common.Files;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Programs.Values {
    /// <summary>値の自動取得に関する設定を取得します。</summary>
    public class ValInitPlcLoad : IValInitPlcLoad {
        // キー
        private IValBaseType bas;
        private IValDataType dat;
        private int start;
        private int count;

        /// <summary>インスタンスを準備します。</summary>
        public ValInitPlcLoad() { bas = BasList.FirstOrDefault(); dat = DatList.FirstOrDefault(); start = 0; count = 0; }

        /// <summary>値種別を取得または設定します。</summary>
        public IValBaseType Bas { get { return bas; } set { _SetBas(value); } }
        /// <summary>値種別の一覧を取得します。</summary>
        public IList<IValBaseType> BasList { get { return ValBaseType.ListVar.Cast<IValBaseType>().ToList(); } }
        /// <summary>データ型を取得または設定します。</summary>
        public IValDataType Dat { get { return dat; } set { _SetDat(value); } }
        /// <summary>データ型の一覧を取得します。</summary>
        public IList<IValDataType> DatList {
            get {
                // BOOL base types get ListM, CV starting at 200 or above gets ListCV200, and all
                // others get ListD. The constructor sets bas before calling this, so the first
                // data type comes from the right list.
                if (Bas == null) return new List<IValDataType>();
                if (Bas.DefaultDataType.E == Enum_IValDataType.BOOL) return ValDataType.ListM.Cast<IValDataType>().ToList();
                if (Bas.E == Enum_IValBaseType.CV && Start >= 200) return ValDataType.ListCV200.Cast<IValDataType>().ToList();
                return ValDataType.ListD.Cast<IValDataType>().ToList();
            }
        }
        /// <summary>値の取得開始位置を取得または設定します。</summary>
        public int Start { get { return start; } set { _SetStart(value); } }
        /// <summary>値の取得個数を取得または設定します。</summary>
        public int Count { get { return count; } set { _SetCount(value); } }
        /// <summary>値の取得開始位置を表す文字列を取得または設定します。</summary>
        public string StartText {
            get { return bas?.I2S(start) ?? start.ToString(); }
            // Text that fails to parse is ignored, and the start keeps its previous value.
            // CountText behaves the same way.
            set { try { _SetStart(bas?.S2I(value) ?? int.Parse(value)); } catch (Exception) { } }
        }
        /// <summary>値の取得個数を表す文字列を取得または設定します。</summary>
        public string CountText {
            get { return count.ToString(); }
            set { try { _SetCount(int.Parse(value)); } catch (Exception) { } }
        }
        /// <summary>値種別を設定します。</summary>
        protected void _SetBas(IValBaseType value) {
            bas = value; IvProp("Bas"); IvProp("DatList"); IvProp("StartText");
            // If the current data type is not offered for the new base type, the first offered one
            // is chosen, or null if the list is empty.
            if (!DatList.Contains(Dat)) Dat = DatList.FirstOrDefault();
        }
        /// <summary>データ型を設定します。</summary>
        protected void _SetDat(IValDataType value) {
            dat = value; IvProp("Dat");
        }
        /// <summary>値の取得開始位置を設定します。</summary>
        protected void _SetStart(int value) {
            // Changing the start only announces a new DatList. Dat itself is checked again only
            // when Bas is set.
            start = value; IvProp("Start"); IvProp("StartText"); IvProp("DatList");
        }
        /// <summary>値の取得個数を設定します。</summary>
        protected void _SetCount(int value) {
            count = value; IvProp("Count"); IvProp("CountText");
        }

        /// <summary>ヘッダに書き込みます。</summary>
        public void Save(ValInitPlcLoadHeader hd) {
            // A missing type is saved as an empty string.
            FileFormat.AllocHeaderString(hd, 0, bas?.ToString() ?? string.Empty);
            FileFormat.AllocHeaderString(hd, 1, dat?.ToString() ?? string.Empty);
            hd.dwStart = start; hd.dwCount = count;
        }
        /// <summary>ヘッダから読み込みます。</summary>
        public void Load(ValInitPlcLoadHeader hd) {
            string bastext = FileFormat.GetString(hd.spBaseType); string dattext = FileFormat.GetString(hd.spDataType);
            // Bas is set before Dat, so the data type text is matched against the list for the
            // loaded base type. Text with no match falls back to the first entry.
            Bas = BasList.FirstOrDefault(_bas => _bas.ToString().Equals(bastext)) ?? BasList.FirstOrDefault();
            Dat = DatList.FirstOrDefault(_dat => _dat.ToString().Equals(dattext)) ?? DatList.FirstOrDefault();
            Start = hd.dwStart; Count = hd.dwCount;
        }

        /// <summary>プロパティが変更された時に発生します。</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>プロパティが更新されることを知らせます。</summary>
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
