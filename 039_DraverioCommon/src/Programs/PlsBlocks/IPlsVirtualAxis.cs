using System.Collections.Generic;

namespace Draverio.Common.Programs.PlsBlocks
{
    /// <summary>
    /// 脉冲虚拟轴：一个轴号的设定值，项目里的对话框编辑它的副本。
    /// </summary>
    public interface IPlsVirtualAxis
    {
        IProject Parent { get; }
        int PlsId { get; set; }
        string SubName { get; set; }
        bool IsEnable { get; set; }
        int axisNum { get; set; }
        IList<IPlsVirtualAxisItem> Items { get; }
        IPlsVirtualAxis Clone();
        void Load(IPlsVirtualAxis that);
        bool Assert(out string error);
    }

    /// <summary>
    /// 脉冲虚拟轴的一项数据。
    /// </summary>
    public interface IPlsVirtualAxisItem
    {
        string Name { get; }
        string Address { get; }
        int Data { get; set; }
        string Text { get; }
    }
}
