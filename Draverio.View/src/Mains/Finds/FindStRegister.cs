/*
 * A value record that FindTask.ReportRegister fills for an ST hit: the ST, the span's start and
 * count, and an address offset.
 */
using Draverio.Common.Programs.STs;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找命中ST寄存器名称
    /// </summary>
    public struct FindStRegister : Common.Mains.Finds.IFindStRegister
    {
        public ISt St { get; set; }
        public int Start { get; set; }
        public int Count { get; set; }
        public int AddressOffset { get; set; }
    }
}
