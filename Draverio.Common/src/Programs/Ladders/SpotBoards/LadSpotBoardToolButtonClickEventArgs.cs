using System;

namespace Draverio.Common.Programs.Ladders.SpotBoards
{
    /// <summary>
    /// 梯形图触点盒工具按钮单击事件参数
    /// </summary>
    public class LadSpotBoardToolButtonClickEventArgs : EventArgs
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e"></param>
        public LadSpotBoardToolButtonClickEventArgs(Enum_LadSpotBoardToolButton _e) { E = _e; }
        /// <summary>
        /// 被单击的按钮
        /// </summary>
        public Enum_LadSpotBoardToolButton E { get; private set; }
    }
}
