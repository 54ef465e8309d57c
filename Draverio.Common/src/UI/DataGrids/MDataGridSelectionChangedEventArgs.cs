/*
 * Carries the details of an MDataGrid selection change: the previous and new selection rectangles,
 * plus the row and column of the previous and new active cell. All six values are set once in the
 * constructor and exposed through read-only properties.
 */
using Draverio.Common.Maths;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// MDataGridの選択範囲が変更された際に発生するイベントの情報です。
    /// </summary>
    public class MDataGridSelectionChangedEventArgs
    {
        /// <summary>
        /// The old and new selection ranges are kept as whole rectangles, separate from the active
        /// cell position.
        /// </summary>
        private IntRect oldrect;
        private IntRect newrect;
        /// <summary>
        /// The active cell's row and column are stored as separate integers next to the rectangles.
        /// </summary>
        private int oldrow;
        private int newrow;
        private int oldcolumn;
        private int newcolumn;

        /// <summary>
        /// Arguments come in old/new pairs in the order rectangle, row, column, so callers must
        /// keep that order or the before and after values are swapped.
        /// </summary>
        public MDataGridSelectionChangedEventArgs(IntRect _oldrect, IntRect _newrect, int _oldrow, int _newrow, int _oldcolumn, int _newcolumn)
        {
            oldrect = _oldrect;
            newrect = _newrect;
            oldrow = _oldrow;
            newrow = _newrow;
            oldcolumn = _oldcolumn;
            newcolumn = _newcolumn;
        }

        /// <summary>
        /// 前セルの範囲
        /// </summary>
        public IntRect OldRect { get { return oldrect; } }
        /// <summary>
        /// 後セルの範囲
        /// </summary>
        public IntRect NewRect { get { return newrect; } }
        /// <summary>
        /// 前アクティブセルの行
        /// </summary>
        public int OldRow { get { return oldrow; } }
        /// <summary>
        /// 後アクティブセルの行
        /// </summary>
        public int NewRow { get { return newrow; } }
        /// <summary>
        /// 前アクティブセルの列
        /// </summary>
        public int OldColumn { get { return oldcolumn; } }
        /// <summary>
        /// 後アクティブセルの列
        /// </summary>
        public int NewColmun { get { return newcolumn; } }
    }
}
