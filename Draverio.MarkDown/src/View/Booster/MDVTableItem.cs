using System.Linq;
using System.Collections.Generic;
using Draverio.MarkDown.Core;

namespace Draverio.MarkDown.View.Booster
{
    using System;

    /// <summary>
    /// テーブルの行を表します。
    /// </summary>
    public class MDVTableRow
    {
        /// <summary>
        /// 親を取得します。
        /// </summary>
        private MDVTable parent;
        /// <summary>
        /// 行の番号を取得します。
        /// </summary>
        private int index;
        /// <summary>
        /// アイテムのリストを取得します。
        /// </summary>
        private readonly List<MDVTableItem> items = new List<MDVTableItem>();
        /// <summary>
        /// 結合を開始した行番号を取得設定します。
        /// </summary>
        private int rowspan = 1;

        /// <summary>
        /// MDVTableRowクラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="_parent">親。</param>
        /// <param name="_index">行の番号。</param>
        public MDVTableRow(MDVTable _parent, int _index)
        {
            this.parent = _parent;
            this.index = _index;
        }

        /// <summary>
        /// 親を取得します。
        /// </summary>
        public MDVTable Parent { get { return parent; } }
        /// <summary>
        /// 行の番号を取得します。
        /// </summary>
        public int Index { get { return index; } }
        /// <summary>
        /// アイテムのリストを取得します。
        /// </summary>
        public List<MDVTableItem> Items { get { return items; } }
        /// <summary>
        /// 結合を開始した行番号を取得設定します。
        /// </summary>
        public int RowSpan
        {
            // Starts at 1 and is stored as given, with no range check.
            get { return rowspan; }
            set { rowspan = value; }
        }
    }

    /// <summary>
    /// テーブルのアイテムを表します。
    /// </summary>
    public class MDVTableItem
    {
        /// <summary>
        /// 親を取得します。
        /// </summary>
        private MDVTableRow parent;
        /// <summary>
        /// 行内の番号を取得します。
        /// </summary>
        private int index;
        /// <summary>
        /// 基底となるプロパティを取得します。
        /// </summary>
        private MMDTextLine core;
        /// <summary>
        /// コンテンツを取得します。
        /// </summary>
        private MDVElement content;
        /// <summary>
        /// 左結合を実施するかどうかを取得します。
        /// </summary>
        private bool mergeleft;
        /// <summary>
        /// 上結合を実施するかどうかを取得します。
        /// </summary>
        private bool mergeup;
        /// <summary>
        /// 上結合を実施する場合に段落の位置を中央に寄せるかどうか取得します。
        /// </summary>
        private bool mergeupcenter;

        /// <summary>
        /// MDVTableItemクラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="_parent">親。</param>
        /// <param name="_core">基底となるプロパティ。</param>
        /// <param name="_index">行内の番号。</param>
        public MDVTableItem(MDVTableRow _parent, MMDTextLine _core, int _index)
        {
            this.parent = _parent;
            this.core = _core;
            this.index = _index;

            // The element index skips one row of columns so it stays clear of the caption indices:
            // with 4 columns, row 0 item 2 gets 4 * (0 + 1) + 2 = 6. It stays unique only while
            // the item index is below the column count.
            content = MDVElement.BuildFromMarkDown(core, parent.Parent, parent.Parent.Columns.Count * (parent.Index + 1) + index);

            // Unlike captions, only the reader is assigned to the content here.
            if (content != null)
                content.Reader = parent.Parent.Reader;

            // A null core leaves all merge flags false.
            if (core != null)
            {
                // Only the line itself or its first macro run is examined; later macro runs are
                // ignored.
                var cm = core as MMDMacro ?? core.Runs.FirstOrDefault(_run => _run is MMDMacro) as MMDMacro;

                // MERGE_UP_CENTER also sets mergeup, so code that tests MergeUp alone treats both
                // macros alike; a null macro matches no case.
                switch (cm?.E)
                {
                    case Enum_MMDMacro.MERGE_LEFT: mergeleft = true; break;
                    case Enum_MMDMacro.MERGE_UP: mergeup = true; break;
                    case Enum_MMDMacro.MERGE_UP_CENTER: mergeup = true; mergeupcenter = true; break;
                }
            }
        }

        /// <summary>
        /// 親を取得します。
        /// </summary>
        public MDVTableRow Parent { get { return parent; } }
        /// <summary>
        /// 行内の番号を取得します。
        /// </summary>
        public int Index { get { return index; } }
        /// <summary>
        /// 基底となるプロパティを取得します。
        /// </summary>
        public MMDTextLine Core { get { return core; } }
        /// <summary>
        /// コンテンツを取得します。
        /// </summary>
        public MDVElement Content { get { return content; } }
        /// <summary>
        /// 左結合を実施するかどうかを取得します。
        /// </summary>
        public bool MergeLeft { get { return mergeleft; } }
        /// <summary>
        /// 上結合を実施するかどうかを取得します。
        /// </summary>
        public bool MergeUp { get { return mergeup; } }
        /// <summary>
        /// 上結合を実施する場合に段落の位置を中央に寄せるかどうか取得します。
        /// </summary>
        public bool MergeUpCenter { get { return mergeupcenter; } }
    }
}
