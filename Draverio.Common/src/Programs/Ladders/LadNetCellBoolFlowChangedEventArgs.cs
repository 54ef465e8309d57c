using System;

namespace Draverio.Common.Programs.Ladders
{
    /// <summary>
    /// 梯形图网络线路通断标记变更事件参数
    /// </summary>
    public class LadNetCellBoolFlowChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The net and cell position are fixed at construction and only read back; X is the column,
        /// Y the row.
        /// </summary>
        private ILadNet ladnet;
        private int x;
        private int y;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_ladnet"></param>
        /// <param name="_x"></param>
        /// <param name="_y"></param>
        public LadNetCellBoolFlowChangedEventArgs(ILadNet _ladnet, int _x, int _y) { ladnet = _ladnet; x = _x; y = _y; }
        /// <summary>
        /// 梯形图
        /// </summary>
        public ILadNet LadNet { get { return ladnet; } }
        /// <summary>
        /// 横格位置
        /// </summary>
        public int X { get { return x; } }
        /// <summary>
        /// 行位置
        /// </summary>
        public int Y { get { return y; } }
    }
}
