/*
 * Holds a pair of logic nodes, a start and an end, as one entry that Clone can duplicate.
 */
using System.Linq;
using Draverio.Common.Programs.Converts.Logics;

namespace Draverio.Core.Programs.Converts.Logics
{
    /// <summary>
    /// 堆栈
    /// </summary>
    public class LogicStackItem : ILogicStackItem
    {
        private ILogicNode from;
        private ILogicNode to;

        /// <summary>
        /// 开始
        /// </summary>
        public ILogicNode From
        {
            get
            {
                return from;
            }
            set
            {
                from = value;
            }
        }

        /// <summary>
        /// 到
        /// </summary>
        public ILogicNode To
        {
            get
            {
                return to;
            }
            set
            {
                to = value;
            }
        }

        /// <summary>
        /// 复制
        /// </summary>
        public ILogicStackItem Clone()
        {
            // Shallow copy: the new item refers to the same From and To nodes, so changes made
            // inside those nodes show through both items, while reassigning From or To on one item
            // leaves the other alone.
            return new LogicStackItem()
            {
                From = From,
                To = To,
            };
        }
    }
}
