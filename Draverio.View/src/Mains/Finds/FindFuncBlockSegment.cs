/*
 * A value record that FindTask.Report fills for a function-block text hit: the block plus the
 * start and count of the matched span.
 */
using Draverio.Common.Programs.FuncBlocks;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找命中功能块注释文本区间
    /// </summary>
    public struct FindFuncBlockSegment : Common.Mains.Finds.IFindFuncBlockSegment
    {
        public IFuncBlock Fbk { get; set; }
        public int Start { get; set; }
        public int Count { get; set; }
    }
}
