/*
 * Wraps the header cell of one table column for display. The constructor builds the cell's content
 * from the column's caption markdown and attaches it to the parent table and that table's reader.
 * It maps the column's alignment to a WPF TextAlignment and checks whether the caption carries a
 * merge-left macro. All state is fixed in the constructor and exposed through read-only
 * properties.
 */
using System.Linq;
using Draverio.MarkDown.Core;

namespace Draverio.MarkDown.View.Booster
{
    using System;
    using System.Windows;

    /// <summary>
    /// テーブルのヘッダーを表します。
    /// </summary>
    public class MDVTableCaption
    {
        /// <summary>
        /// 親を取得します。
        /// </summary>
        private MDVTable parent;
        /// <summary>
        /// 基底となるプロパティを取得します。
        /// </summary>
        private MMDTableColumn core;
        /// <summary>
        /// 列の番号を取得します。
        /// </summary>
        private int index;
        /// <summary>
        /// キャプションのコンテンツを取得します。
        /// </summary>
        private MDVElement content;
        /// <summary>
        /// コンテンツ配置を取得します。
        /// </summary>
        private TextAlignment alignment;
        /// <summary>
        /// 結合を実施するかどうかを取得します。
        /// </summary>
        private bool mergeleft;

        /// <summary>
        /// MDVTableCaptionクラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="_parent">親。</param>
        /// <param name="_core">キャプションの基底となるプロパティ。</param>
        /// <param name="_index">列の番号。</param>
        public MDVTableCaption(MDVTable _parent, MMDTableColumn _core, int _index)
        {
            this.parent = _parent;
            this.core = _core;
            this.index = _index;
            // The column index is also passed here as the content's position. The result can be
            // null, so the wiring below is guarded.
            this.content = MDVElement.BuildFromMarkDown(core.Caption, parent, _index);

            if (content != null)
            {
                // Parent, index and reader are set only when content was built. A caption that
                // yields no element gets no reader.
                content.Parent = parent;
                content.IndexOfParent = index;

                content.Reader = parent.Reader;
            }

            // Only three alignment values are mapped. Any other value leaves alignment at
            // default(TextAlignment), which is Left.
            switch (core.Alignment)
            {
                case Enum_Alignment.Left: alignment = TextAlignment.Left; break;
                case Enum_Alignment.Right: alignment = TextAlignment.Right; break;
                case Enum_Alignment.Center: alignment = TextAlignment.Center; break;
            }

            if (core.Caption != null)
            {
                // Uses the caption itself if it is a macro, otherwise the first macro run in it.
                // If neither exists, `as` yields null.
                var cm = core.Caption as MMDMacro ?? core.Caption.Runs.FirstOrDefault(_run => _run is MMDMacro) as MMDMacro;

                // With cm null the null-conditional comparison is false, so mergeleft stays false.
                if (cm?.E == Enum_MMDMacro.MERGE_LEFT)
                    mergeleft = true;
            }
        }

        /// <summary>
        /// 親を取得します。
        /// </summary>
        public MDVTable Parent { get { return parent; } }
        /// <summary>
        /// 基底となるプロパティを取得します。
        /// </summary>
        public MMDTableColumn Core { get { return core; } }
        /// <summary>
        /// 列の番号を取得します。
        /// </summary>
        public int Index { get { return index; } }
        /// <summary>
        /// キャプションのコンテンツを取得します。
        /// </summary>
        public MDVElement Content { get { return content; } }
        /// <summary>
        /// コンテンツ配置を取得します。
        /// </summary>
        public TextAlignment Alignment { get { return alignment; } }
        /// <summary>
        /// 結合を実施するかどうかを取得します。
        /// </summary>
        public bool MergeLeft { get { return mergeleft; } }
    }
}
