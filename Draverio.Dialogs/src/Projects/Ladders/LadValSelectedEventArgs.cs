/*
 * Event data carrying the ladder value that LadUnitRectWidget reports as selected. It is fixed
 * when constructed, read-only and not checked for null.
 */
using Draverio.Common.Programs.Ladders;
using System;

namespace Draverio.Dialogs.Projects.Ladders
{
    /// <summary>
    /// 梯形图参数选中事件参数
    /// </summary>
    public class LadValSelectedEventArgs : EventArgs
    {
        private ILadVal ladval;

        public LadValSelectedEventArgs(ILadVal _ladval)
        {
            ladval = _ladval;
        }

        /// <summary>
        /// 选中的参数
        /// </summary>
        public ILadVal LadVal
        {
            get { return ladval; }
        }
    }
}
