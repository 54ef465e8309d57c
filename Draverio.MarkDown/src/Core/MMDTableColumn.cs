/*
 * Describes one table column for drawing beneath the table: its alignment, an optional caption
 * line and its widest cell in characters. A new column is left-aligned, has no caption and starts
 * at width 2, so every cell length compared against it must reach past the delimiter's own two
 * colon characters to widen it.
 */
namespace Draverio.MarkDown.Core
{
	/// <summary>
	/// 表の下でまとめて描画するための表列
	/// </summary>
    public class MMDTableColumn
    {
        #region TableColumn.Alignment
        /// <summary>
        /// 表に記載し終わった後の文字寄せ方向を調べる
        /// </summary>
        public Enum_Alignment Alignment { get { return this.alignment; } set { this.alignment = value; } }
        private Enum_Alignment alignment;
        #endregion

        #region TableColumn.Caption
        /// <summary>
        /// 見出し
        /// または見出しがない場合はnull
        /// </summary>
        public MMDTextLine Caption { get { return this.caption; } set { this.caption = value; } }
        private MMDTextLine caption;
        #endregion

        #region TableColumn.Width
        /// <summary>
        /// 表項目の最大文字数
        /// </summary>
        public int Width { get { return this.width; } set { this.width = value; } }
        private int width;
        #endregion

        /// <summary>
        /// インスタンス作成
        /// </summary>
        public MMDTableColumn()
        {
            this.alignment = Enum_Alignment.Left;
            this.caption = null;
            this.width = 2; // :---: でも 2文字分使われている
        }
    }
}
