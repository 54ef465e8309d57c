/*
 * Describes one entry read from an XML element: a fixed flag, an index and optional sub-index, a
 * bit size, names, a comment and a data type. Load reads each known child into a field and ignores
 * the rest. The read-only properties derive a combined index string and a primary name from those
 * fields. The constructor sets empty defaults, so absent children give an empty name list and
 * empty strings. Clone copies every field into a new instance with its own name list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// エントリタイプ
    /// </summary>
    public class EntryType : IEntryType, IDisposable, ICloneable
    {
        /// <summary>
        /// 固定に出力されているか
        /// </summary>
        private bool _fixed;
        /// <summary>
        /// インデックス
        /// </summary>
        private HexDecValue index;
        /// <summary>
        /// サブインデックス
        /// </summary>
        private HexDecValue? subIndex;
        /// <summary>
        /// ビットサイズ
        /// </summary>
        private int bitsize;
        /// <summary>
        /// 名称
        /// </summary>
        private List<NameType> names;
        /// <summary>
        /// コメント
        /// </summary>
        private string comment;
        /// <summary>
        /// データ型
        /// </summary>
        private string dataType;

        /// <summary>
        /// インスタンスを初期化する
        /// </summary>
        public EntryType()
        {
            // 初期値を設定する
            this.names = new List<NameType>();
            // Comment and data type start as empty strings, not null, so an entry whose XML lacks
            // these elements returns string.Empty from Comment and DataType.
            this.comment = string.Empty;
            this.dataType = string.Empty;
        }
        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {
            // 子要素の登録を解除する
            this.names.Clear();
        }
        /// <summary>
        /// 固定か
        /// </summary>
        public bool Fixed { get { return this._fixed; } }
        /// <summary>
        /// インデックス
        /// </summary>
        public HexDecValue Index { get { return this.index; } }
        /// <summary>
        /// サブインデックス
        /// </summary>
        public HexDecValue? SubIndex { get { return this.subIndex; } }
        /// <summary>
        /// 総合インデックス
        /// </summary>
        public string Index_All { get { return $"{this.index}{(this.subIndex.HasValue ? $":{this.subIndex.Value.ToString(2, false)}" : "")}"; } }
        /// <summary>
        /// ビットサイズ
        /// </summary>
        public int BitSize { get { return this.bitsize; } }
        /// <summary>
        /// 名称リスト
        /// </summary>
        public IList<NameType> Names { get { return this.names; } }
        /// <summary>
        /// 名称
        /// </summary>
        public NameType Name { get { if (this.names != null && this.names.Count > 0) return this.names[0]; else return NameType.Empty; } }
        /// <summary>
        /// コメント
        /// </summary>
        public string Comment { get { return this.comment; } }
        /// <summary>
        /// データ型
        /// </summary>
        public string DataType { get { return this.dataType; } }

        /// <summary>
        /// エントリタイプを読み込む
        /// </summary>
        /// <param name="xe">XML要素</param>
        /// <returns>エントリタイプ</returns>
        public static EntryType Load(XElement xe)
        {
            // インスタンスを初期化する
            var r = new EntryType();
            // 全ての子要素を反復処理する
            foreach (var child in xe.Elements())
            {
                // 子要素の名前を取得する
                var name = child.Name.LocalName;
                // 名前分岐開始
                switch (name)
                {
                    // Fields not set by any child keep their defaults: false for Fixed, the
                    // default HexDecValue for Index because it is not nullable, null for SubIndex,
                    // and 0 for BitSize. With SubIndex null, Index_All shows the index text alone,
                    // with no colon part.
                    case "Fixed":
                        // 固定を読み取る
                        r._fixed = ESIParser.ParseStringToBool(child.Value);
                        break;
                    case "Index":
                        // インデックスを読み取る
                        r.index = HexDecValue.Parse(child.Value);
                        break;
                    case "SubIndex":
                        // サブインデックスを読み取る
                        r.subIndex = HexDecValue.Parse(child.Value);
                        break;
                    // int.Parse uses the current culture and throws FormatException for text that
                    // is not a plain whole number, such as a value with a hex prefix. It throws
                    // OverflowException for one beyond the int range. Either exception ends the
                    // whole Load.
                    case "BitSize":
                        // ビットサイズを読み取る
                        r.bitsize = int.Parse(child.Value);
                        break;
                    // Every Name element is appended. The Name property returns the first one, or
                    // NameType.Empty when none was read.
                    case "Name":
                        // 名称を読み取る
                        r.names.Add(NameType.Load(child));
                        break;
                    // Comment and DataType keep only the last occurrence, unlike Name, which
                    // collects every one.
                    case "Comment":
                        // コメントを読み取る
                        r.comment = child.Value;
                        break;
                    case "DataType":
                        // データ型を読み取る
                        r.dataType = child.Value;
                        break;
                }
            }
            // An element with no children still yields a usable entry carrying all the constructor
            // and field defaults.
            return r;
        }
        /// <summary>
        /// 複製を作成する
        /// </summary>
        /// <returns>複製</returns>
        public EntryType Clone()
        {
            // 基本情報をのみでインスタンスを初期化する
            var r = new EntryType
            {
                _fixed = this._fixed,
                index = this.index,
                subIndex = this.subIndex,
                bitsize = this.bitsize
            };
            // 名称を複製する
            r.names.AddRange(this.names);
            // コメント・データ型を渡す
            r.comment = this.comment;
            // The strings are assigned directly. Because strings are immutable, the copy and the
            // original cannot change each other through them. The name list above is new but holds
            // the same items.
            r.dataType = this.dataType;
            // 複製を返す
            return r;
        }
        /// <summary>
        /// 複製を作成する
        /// </summary>
        /// <returns>複製</returns>
        object ICloneable.Clone()
        {
            // 複製を返す
            return this.Clone();
        }
    }
}
