using System;

namespace Draverio.Common.Programs.Ladders
{
    /// <summary>
    /// 实际高度变化事件参数
    /// </summary>
    public class NetActualHeightChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_net"></param>
        /// <param name="_delta"></param>
        public NetActualHeightChangedEventArgs(ILadNet _net, double _delta) { Net = _net; Delta = _delta; }
        /// <summary>
        /// 网络
        /// </summary>
        public ILadNet Net { get; private set; }
        /// <summary>
        /// 变化高度
        /// </summary>
        public double Delta { get; private set; }
    }
}
