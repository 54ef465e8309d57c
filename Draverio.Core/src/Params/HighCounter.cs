/*
 * Abstract base for one high-speed counter's cycle settings: whether cycling is enabled, plus its
 * minimum and maximum bounds. Subclasses supply the counter kind E and a file header allocator.
 * Values move between instances, HighCounterHeader structs and system registers, where the
 * counter's ID selects the slot, and each property write raises PropertyChanged.
 */
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System.ComponentModel;

namespace Draverio.Core.Params
{
    /// <summary>
    /// 高速計数器參數。
    /// </summary>
    public abstract class HighCounter : IHighCounter
    {
        #region 内部成员

        // 父类。
        protected HighCounterParams parent;
        // 索引。
        protected int id;
        // 启用循环。
        protected bool enablecycle;
        // 指针最小値。
        protected int cyclemininum;
        // 指针最大値。
        protected int cyclemaxinum;

        // 机种信息文件。
        public abstract Draverio.Common.Params.Enum_HighCounter E { get; }
        // 分配文件头。
        public abstract LocatedFileHeader AllocFileHeader();
        #endregion

        #region 构造 / 解构

        /// <summary>
        /// Starts with cycling off and bounds of 0 to 65535. The constructor writes the fields
        /// directly, so no notifications fire.
        /// </summary>
        public HighCounter(HighCounterParams _parent, int _id)
        {
            this.parent = _parent;
            this.id = _id;
            this.enablecycle = false;
            this.cyclemininum = 0;
            this.cyclemaxinum = 65535;
        }

        #endregion

        #region 属性

        // 父类。
        public HighCounterParams Parent => parent;
        IHighCounterParams IHighCounter.Parent => parent;

        // 索引。
        public int ID => id;

        // 启用循环。
        public bool EnableCycle { get => enablecycle; set => _SetEnableCycle(value); }

        // 指针最小値。
        public int CycleMininum { get => cyclemininum; set => _SetCycleMininum(value); }

        // 指针最大値。
        public int CycleMaxinum { get => cyclemaxinum; set => _SetCycleMaxinum(value); }

        // (内部)。
        protected void _SetEnableCycle(bool value) { enablecycle = value; IvProp("EnableCycle"); }
        protected void _SetCycleMininum(int value) { cyclemininum = value; IvProp("CycleMininum"); }
        protected void _SetCycleMaxinum(int value) { cyclemaxinum = value; IvProp("CycleMaxinum"); }


        #endregion
        
        #region 打开 / 保存(文件형태)

        /// <summary>
        /// Copies through the setters, so each value raises its own notification.
        /// </summary>
        public virtual void Load(IHighCounter that)
        {
            EnableCycle = that.EnableCycle;
            CycleMininum = that.CycleMininum;
            CycleMaxinum = that.CycleMaxinum;
        }

        /// <summary>
        /// Only a dwEnableCycle greater than zero enables cycling; Save writes 1 or 0.
        /// </summary>
        public virtual void Load(HighCounterHeader hd)
        {
            EnableCycle = hd.dwEnableCycle > 0;
            CycleMininum = hd.dwCycleMininum;
            CycleMaxinum = hd.dwCycleMaxinum;
        }

        public virtual void Save(HighCounterHeader hd)
        {
            hd.dwEnableCycle = EnableCycle ? 1 : 0;
            hd.dwCycleMininum = CycleMininum;
            hd.dwCycleMaxinum = CycleMaxinum;
        }

        #endregion

        #region 保存 / 加载(內存형태)

        /// <summary>
        /// Counter id reads word id of FSD600 and reads its int bounds at offset id*2 of FSD619 and
        /// FSD657, so the bounds of consecutive counters are two offset units apart.
        /// </summary>
        public virtual void Load(IValSystem vs)
        {
            uint val = vs.Read<ushort>(vs["FSD600"], id);
            // The cycle enable is bit 4 of the word, and the other bits are ignored. For example,
            // a word of 0x0010 enables cycling.
            EnableCycle = ((val >> 4) & 1) != 0;
            CycleMininum = vs.Read<int>(vs["FSD619"], id * 2);
            CycleMaxinum = vs.Read<int>(vs["FSD657"], id * 2);
        }

        /// <summary>
        /// Rebuilds the FSD600 word from zero with at most bit 4 set, so any other bits previously
        /// stored in that word are written back as 0.
        /// </summary>
        public virtual void Save(IValSystem vs)
        {
            uint val = 0x0000;
            val |= (uint)(EnableCycle ? 1 : 0) << 4;
            vs.Write<ushort>(vs["FSD600"], (ushort)val, id);
            vs.Write<int>(vs["FSD619"], CycleMininum, id * 2);
            vs.Write<int>(vs["FSD657"], CycleMaxinum, id * 2);
        }

        #endregion

        #region 属性变更

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// (内部)
        /// </summary>
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
