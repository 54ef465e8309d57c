using System;

namespace Draverio.Common.Programs.Ladders
{
    /// <summary>
    /// 行注释文字区范围变化事件参数
    /// </summary>
    public class RowCommentHeightChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_net"></param>
        /// <param name="_row"></param>
        /// <param name="_countdelta"></param>
        /// <param name="_heightdelta"></param>
        public RowCommentHeightChangedEventArgs(ILadNet _net, ILadRow _row, int _countdelta, double _heightdelta) { Net = _net; Row = _row; CountDelta = _countdelta; HeightDelta = _heightdelta; }
        /// <summary>
        /// 网络
        /// </summary>
        public ILadNet Net { get; private set; }
        /// <summary>
        /// 行
        /// </summary>
        public ILadRow Row { get; private set; }
        /// <summary>
        /// 变化行数
        /// </summary>
        public int CountDelta { get; private set; }
        /// <summary>
        /// 变化高度
        /// </summary>
        public double HeightDelta { get; private set; }
    }
}
