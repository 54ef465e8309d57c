namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// 要记录的命令集合
    /// </summary>
    public enum Enum_MDataGridSortTask
    {
        /// <summary>
        /// 升序排序
        /// </summary>
        Asc,

        /// <summary>
        /// 降序排序
        /// </summary>
        Desc,

        Increase = Asc,
        Decrease = Desc,
    }

    /// <summary>
    /// 对列进行排序命令
    /// </summary>
    public class MDataGridSortTask
    {
        private Enum_MDataGridSortTask e;
        private int columnid;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e">命令类型</param>
        /// <param name="_columnid">列的号码,或者<see cref="MDataGridColumn.ColumnId"/></param>
        public MDataGridSortTask(Enum_MDataGridSortTask _e, int _columnid)
        {
            this.e = _e;
            this.columnid = _columnid;
        }

        /// <summary>
        /// 命令类型
        /// </summary>
        public Enum_MDataGridSortTask E
        {
            get { return this.e; }
        }

        /// <summary>
        /// 列的号码,或者<see cref="MDataGridColumn.ColumnId"/>
        /// </summary>
        public int ColumnId
        {
            get { return this.columnid; }
        }
    }
}
