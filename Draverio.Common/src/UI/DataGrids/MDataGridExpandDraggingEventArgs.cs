/*
 * Carries the data for a drag that extends a cell downward: the column, the start and count of the
 * rows being copied, and the expand amount. A handler fills Text with the text the current cell
 * should preview. Only Text can change after construction.
 */
namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// 拉动单元格,使得其向下扩张时,执行的命令
    /// </summary>
    public class MDataGridExpandDraggingEventArgs : System.EventArgs
    {
        private int column;
        private int start;
        private int count;
        private int expand;
        private string text;

        public MDataGridExpandDraggingEventArgs(int _column, int _start, int _count, int _expand)
        {
            this.column = _column;
            this.start = _start;
            this.count = _count;
            this.expand = _expand;
            // Text starts as null; both paths of MDataGridExpandRunner.Execute for this type
            // overwrite it.
            this.text = null;
        }

        /// <summary>
        /// 扩张的列
        /// </summary>
        public int Column
        {
            get { return this.column; }
        }

        /// <summary>
        /// 被复制的行的起始
        /// </summary>
        public int Start
        {
            get { return this.start; }
        }

        /// <summary>
        /// 被复制的行的数量
        /// </summary>
        public int Count
        {
            get { return this.count; }
        }

        /// <summary>
        /// 右方+下方的扩张数量
        /// </summary>
        public int Expand
        {
            get { return this.expand; }
        }

        /// <summary>
        /// 扩张时,当前单元格应该显示的文字
        /// 默认为<c>null</c>
        /// </summary>
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
    }
}
