using System;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// 鼠标拖拽行或列时记录的信息
    /// </summary>
    public class MDataGridMoveEventArgs : System.EventArgs
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_row">被拖拽的行的起始在原始列自</param>
        /// <param name="_rowcount">被拖拽行的数量</param>
        /// <param name="_column">被拖拽的列的起始在原始行中</param>
        /// <param name="_columncount">被拖拽列的数量</param>
        /// <param name="_targetx">被拖拽的对象现在所在的x</param>
        /// <param name="_targety">被拖拽的对象现在所在的y</param>
        public MDataGridMoveEventArgs(int _row, int _rowcount, int _column, int _columncount, int _targetx, int _targety)
        {
            // All values are fixed at construction. MDataGridMoveRunner reads TargetY as the row
            // to insert before, numbered as in the list before the move, and a Row past the end as
            // a request to add a new item.
            this.Row = _row;
            this.RowCount = _rowcount;
            this.Column = _column;
            this.ColumnCount = _columncount;
            this.TargetX = _targetx;
            this.TargetY = _targety;
        }

        /// <summary>
        /// 被拖拽的行的起始在原始列自
        /// </summary>
        public int Row { get; private set; }

        /// <summary>
        /// 被拖拽行的数量
        /// </summary>
        public int RowCount { get; private set; }

        /// <summary>
        /// 被拖拽的列的起始在原始行中
        /// </summary>
        public int Column { get; private set; }

        /// <summary>
        /// 被拖拽列的数量
        /// </summary>
        public int ColumnCount { get; private set; }

        /// <summary>
        /// 被拖拽的对象现在所在的x
        /// </summary>
        public int TargetX { get; private set; }

        /// <summary>
        /// 被拖拽的对象现在所在的y
        /// </summary>
        public int TargetY { get; private set; }
    }
}
