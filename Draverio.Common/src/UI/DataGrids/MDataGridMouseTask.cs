namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// 框选区域所限定的不计数目
    /// </summary>
    public class MDataGridMouseTask
    {
        /// <summary>
        /// Only the start column and row are stored. The other end of the area is the mouse
        /// position at the time of use.
        /// </summary>
        private int sx;
        private int sy;

        /// <summary>
        /// 构造
        /// </summary>
        /// <remarks>
        /// 创建的区域为以([<paramref name="_sx"/>][<paramref name="_sy"/>])为起点,以鼠标实际位置为终点的向量
        /// </remarks>
        /// <param name="_sx">起点所在列</param>
        /// <param name="_sy">起点所在行</param>
        public MDataGridMouseTask(int _sx, int _sy)
        {
            this.sx = _sx;
            this.sy = _sy;
        }

        /// <summary>
        /// 筐选起始列
        /// </summary>
        public int SX
        {
            get { return this.sx; }
        }

        /// <summary>
        /// 框选起始行
        /// </summary>
        public int SY
        {
            get { return this.sy; }
        }
    }
}
