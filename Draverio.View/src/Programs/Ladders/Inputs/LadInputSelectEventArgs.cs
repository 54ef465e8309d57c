using System;

namespace Draverio.View.Programs.Ladders.Inputs
{
    /// <summary>
    /// 梯图输入工具的选择事件参数
    /// </summary>
    public class LadInputSelectEventArgs : EventArgs
    {
        public LadInputSelectEventArgs(object _data)
        {
            Data = _data;
        }

        /// <summary>
        /// The picked entry of the selector's list: a unit type (ILadUnitType, IFbdUnitType), an
        /// outline (ILadUnitOutline) or a shape (ILadUnitShape).
        /// </summary>
        public object Data { get; private set; }
    }
}
