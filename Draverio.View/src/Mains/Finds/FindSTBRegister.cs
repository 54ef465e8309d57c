/*
 * A value record that FindTask.ReportRegister fills for an STB hit: the STB, the span's start and
 * count, and an address offset.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找命中STB寄存器名称
    /// </summary>
    public struct FindSTBRegister : Common.Mains.Finds.IFindSTBRegister
    {
        public ISTB STB { get; set; }
        public int Start { get; set; }
        public int Count { get; set; }
        public int AddressOffset { get; set; }
    }
}
