/*
 * A value record that FindTask.ReportRegister fills for a function-block hit: the block, the
 * matched span's start and count, and an address offset.
 */
using Draverio.Common.Programs.FuncBlocks;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找命中功能块寄存器名称
    /// </summary>
    public struct FindFuncBlockRegister : Common.Mains.Finds.IFindFuncBlockRegister
    {
        public IFuncBlock Fbk { get; set; }
        public int Start { get; set; }
        public int Count { get; set; }
        public int AddressOffset { get; set; }
    }
}
