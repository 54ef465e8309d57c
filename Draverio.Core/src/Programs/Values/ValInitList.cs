/*
 * Represents a named value initialization table that holds ValInitItem rows, a comment and a use
 * flag. It raises PropertyChanged for its own settable properties. Save allocates one item header
 * per row and links the list header to the first one. Load walks the headers in sequence and
 * rebuilds the rows, with each row taking this list as its parent. Create adds a row bound to a
 * given store. Dispose disposes every row before dropping all references.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace Draverio.Core.Programs.Values {
    /// <summary>値の初期化テーブルを表します。</summary>
    public class ValInitList : IValInitList, IQList<IValInitItem> {
        /// <summary>データ使用中を表すビットです。</summary>
        public const int FLAG_ISUSED = 1 << 0;

        // 親
        private ValInitSystem parent;
        // キー
        private IValSystem valsys;
        private bool isused;
        private string name;
        private string comment;
        private List<ValInitItem> items;

        /// <summary>インスタンスを準備します。</summary>
        /// <param name="_parent">親</param>
        /// <param name="_valsys">値システム</param>
        public ValInitList(ValInitSystem _parent, IValSystem _valsys) { parent = _parent; valsys = _valsys; name = Draverio.Common.Properties.Resources.NewTable; comment = string.Empty; isused = true; items = new List<ValInitItem>(); }
        /// <summary>インスタンスを終了します。</summary>
        public void Dispose() { if (items != null) foreach (ValInitItem it in items) it.Dispose(); items?.Clear(); parent = null; valsys = null; name = null; comment = null; items = null; }

        /// <summary>親を取得または設定します。</summary>
        public ValInitSystem Parent { get { return parent; } set { _SetParent(value); } }
        /// <summary>親を取得します。</summary>
        IValInitSystem IValInitList.Parent { get { return Parent; } }
        /// <summary>値システムを取得します。</summary>
        public IValSystem ValSys { get { return valsys; } }
        /// <summary>使用する状態かどうかを取得または設定します。</summary>
        public bool IsUsed { get { return isused; } set { _SetIsUsed(value); } }
        /// <summary>名前を取得または設定します。</summary>
        public string Name { get { return name; } set { _SetName(value); } }
        /// <summary>コメントを取得または設定します。</summary>
        public string Comment { get { return comment; } set { _SetComment(value); } }
        /// <summary>内容を取得します。</summary>
        public IList<ValInitItem> Items { get { return items; } }
        /// <summary>内容の要素数を取得します。</summary>
        public int Count { get { return items.Count(); } }
        /// <summary>指定した要素数が指す値を取得します。</summary>
        /// <param name="id">要素番号</param>
        public IValInitItem this[int id] { get { return (id >= 0 && id < Count) ? items[id] : null; } }

        /// <summary>親を取得または設定します。</summary>
        protected void _SetParent(ValInitSystem value) { parent = value; IvProp("Parent"); }
        /// <summary>使用する状態かどうかを設定します。</summary>
        protected void _SetIsUsed(bool value) { isused = value; IvProp("IsUsed"); }
        /// <summary>名前を設定します。</summary>
        protected void _SetName(string value) { name = value; IvProp("Name"); }
        /// <summary>コメントを設定します。</summary>
        protected void _SetComment(string value) { comment = value; IvProp("Comment"); }

        /// <summary>ヘッダに自身の情報を書き込みます。</summary>
        /// <remarks>この処理は、全てのヘッダに対して呼び出す必要があります。</remarks>
        public void Save(ValInitListHeader header) {
            FileFormat.AllocHeaderString(header, 0, Name);
            // Item headers are allocated in row order. Load reaches each one by adding the
            // previous header's size, so it relies on them lying one after another.
            LocatedFileHeader[] lItems = Items.Select(item => FileFormat.AllocHeader(FileHeaderTypes.DCTVALINITITEM)).ToArray();
            // An empty table stores -1 as the item pointer. The use flag is the only flag bit
            // written.
            header.dwItemsCount = Count; header.lpItems = lItems.FirstOrDefault()?.LPHeader ?? -1; header.dwFlags = 0;
            if (isused) header.dwFlags |= FLAG_ISUSED;
            for (int i=0; i<Count; i++) { ValInitItemHeader subhd = (ValInitItemHeader)lItems[i].Header; items[i].Save(subhd); }
        }
        /// <summary>ヘッダから自身の情報を読み込みます。</summary>
        [HandleProcessCorruptedStateExceptions]
        public void Load(ValInitListHeader header) {
            // Any exception raised while reading, including corrupted-state ones allowed by the
            // attribute, leaves the table named "#Exception!" with no rows.
            try {
                Name = FileFormat.GetString(header.spName); IsUsed = (header.dwFlags & FLAG_ISUSED) != 0;
                items.Clear();
                int lpItems = header.lpItems;
                // At most 65536 rows are read, whatever count the header claims.
                for (int i=0; i<Math.Min(65536, header.dwItemsCount); i++) {
                    ValInitItemHeader subhd = (ValInitItemHeader)FileFormat.GetHeader(lpItems, FileHeaderTypes.DCTVALINITITEM);
                    ValInitItem it = new ValInitItem(this);
                    it.Load(subhd); items.Add(it);
                    // Moves to the next item header by the size of the one just read.
                    lpItems += subhd.HeaderSize; }
            } catch (Exception) { Name = "#Exception!"; items.Clear(); }
        }
        /// <summary>指定した値を使用する項目を作成します。</summary>
        public IValInitItem Create(IValStore vs) {
            ValInitItem item = new ValInitItem(this);
            // Name is set before DataType. The name lookup resolves a store from fallbacks, and
            // setting the store's type afterwards re-resolves the store under it.
            item.Name = vs.ShowName;
            item.DataType = vs.Dat;
            Items.Add(item); return item;
        }
        /// <summary>項目を全て削除します。</summary>
        public void Clear() { items.Clear(); }


        /// <summary>プロパティが変更された時に発生します。</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>プロパティが更新されることを知らせます。</summary>
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
