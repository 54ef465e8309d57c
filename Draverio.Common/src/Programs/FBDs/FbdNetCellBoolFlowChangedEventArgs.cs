using System;

namespace Draverio.Common.Programs.FBDs
{
    /// <summary>
    /// 功能块网络线路通断标记变更事件参数
    /// </summary>
    public class FbdNetCellBoolFlowChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The net and cell position are fixed at construction and only read back; X is the column,
        /// Y the row.
        /// </summary>
        private IFbdNet fbdnet;
        private int x;
        private int y;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_fbdnet"></param>
        /// <param name="_x"></param>
        /// <param name="_y"></param>
        public FbdNetCellBoolFlowChangedEventArgs(IFbdNet _fbdnet, int _x, int _y) { fbdnet = _fbdnet; x = _x; y = _y; }
        /// <summary>
        /// 功能块网络
        /// </summary>
        public IFbdNet FbdNet { get { return fbdnet; } }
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
