/*
 * A value record that FindTask.Report fills for a ladder unit-type text hit. It holds the type,
 * the span, and the caller's IsDescription flag.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找命中元件类型相关文本区间
    /// </summary>
    public struct UnitTypeTextSegment : Common.Mains.Finds.IUnitTypeTextSegment
    {
        public ILadUnitType UnitType { get; set; }
        public int Start { get; set; }
        public int Count { get; set; }
        public bool IsDescription { get; set; }
    }
}
