/*
 * Marks a run of array elements left out of an initial value list, using the count in SkipCount.
 * It inherits Expr from StInitialValue and stores any integer, including zero or a negative value,
 * without checking it.
 */
using Draverio.Common.Programs.STs;
using System;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个初始化跳过的项目。
    /// </summary>
    public class StInitialArraySkip : StInitialValue, IStInitialArraySkip
    {

        private Int32 skipcount;

        /// <summary>
        /// 获取或设置跳过的数量。
        /// </summary>
        public Int32 SkipCount
        {
            get
            {
                return skipcount;
            }
            set
            {
                skipcount = value;
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StInitialArraySkip(IStCore _core) : base(_core)
        {
        }
    }
}
