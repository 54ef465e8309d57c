/*
 * Declares the contract of a pulse virtual axis and of the items it lists. An axis exposes its
 * owning project, an id, a name, an enable flag, an axis number and a set of ladder values, and
 * offers copying through Clone and Load and a check through Assert.
 */
using System.Collections.Generic;
using Draverio.Common.Programs.Ladders;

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
        ILadVal enRegOffset { get; }
        ILadVal startFreq { get; }
        ILadVal targeFreq { get; }
        ILadVal curFreq { get; }
        ILadVal maxFreq { get; }
        ILadVal accTime { get; }
        ILadVal dccTime { get; }
        ILadVal curPos { get; }
        ILadVal stepLen { get; }
        ILadVal initPosOffset { get; }
        ILadVal manDec { get; }
        IList<IPlsVirtualAxisItem> Items { get; }
        IPlsVirtualAxis Clone();
        void Load(IPlsVirtualAxis that);
        /// <summary>
        /// Returns whether the axis passes the check; when it does not, error carries the message.
        /// </summary>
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
        /// <summary>
        /// Both values come back as object, so callers must cast them themselves.
        /// </summary>
        object GetInitialValue();
        object GetReadonlyValue();
        bool IsHex();
    }
}
