/*
 * Describes a finished extend-by-drag: the source column, the start and count of the rows being
 * repeated, and how many rows to fill, plus the range of columns the fill covers. The column range
 * can be widened only from inside this assembly. Expand stays publicly writable, and setting it to
 * zero or below makes MDataGridExpandRunner do nothing.
 */
namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// 拉动单元格,使得其向下扩张时,执行的命令.
    /// </summary>
    public class MDataGridExpandDropEventArgs
    {
        private int columnstart;
        private int columncount;
        private int column;
        private int start;
        private int count;
        private int expand;

        public MDataGridExpandDropEventArgs(int _column, int _start, int _count, int _expand)
        {
            this.column = _column;
            this.start = _start;
            this.count = _count;
            this.expand = _expand;
            // The default range covers only the source column: column 3 gives ColumnStart 3 and
            // ColumnCount 1.
            this.columnstart = this.column;
            this.columncount = 1;
        }

        /// <summary>
        /// 所影响到的范围的起点列
        /// 默认为与列的起始量相等
        /// </summary>
        public int ColumnStart
        {
            get { return this.columnstart; }
            internal set { this.columnstart = value; }
        }

        /// <summary>
        /// 所影响到的范围的列数
        /// 默认为<c>1</c>
        /// </summary>
        public int ColumnCount
        {
            get { return this.columncount; }
            internal set { this.columncount = value; }
        }

        /// <summary>
        /// 扩张的列
        /// </summary>
        public int Column
        {
            get { return this.column; }
        }

        /// <summary>
        /// 扩张之前的行的起始
        /// </summary>
        public int Start
        {
            get { return this.start; }
        }

        /// <summary>
        /// 扩张之前的行的数量
        /// </summary>
        /// <remarks>
        /// 实际会扩张出
        /// [<c>this.Expand</c>]*[<c>this.Count</c>]-[<c>this.Count</c>]
        /// 行
        /// </remarks>
        public int Count
        {
            get { return this.count; }
        }

        /// <summary>
        /// 右方+下方的规律扩张数量
        /// </summary>
        public int Expand
        {
            get { return this.expand; }
            set { this.expand = value; }
        }
    }
}
