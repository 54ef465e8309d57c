/*
 * Collects the hits of one search run. Each Report or ReportRegister overload wraps the hit
 * object, or a segment struct built from its span, in a FindResult tagged with a result kind and
 * the task's format. It then appends that result to the list under a private lock, so concurrent
 * reports from several threads do not corrupt it. Sort orders the list under the same lock.
 * Results and ResultCount read the list without that lock. The update flags and BatchTask are
 * plain fields for the caller to set and read.
 */
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.View.Mains.Finds
{
    /// <summary>
    /// 查找任务体
    /// </summary>
    public class FindTask : IFindTask
    {
        #region 构造

        /// <summary>
        /// Stored as given. Range is handed out through both the class and the IFindTask view.
        /// </summary>
        private FindRange range;
        /// <summary>
        /// Passed into every FindResult this task creates, so all hits share one format.
        /// </summary>
        private FindFormat format;
        private List<FindResult> results;
        private bool isupdatefind;
        private bool isupdatereplace;
        /// <summary>
        /// Not set in the constructor, so it starts false like the other two flags.
        /// </summary>
        private bool isupdateprotree;
        private ReplaceTask batchtask;
        /// <summary>
        /// The single lock taken by Sort and by every Report and ReportRegister overload that adds
        /// a result.
        /// </summary>
        private object resultlock = "结果输出锁";

        /// <summary>
        /// 简易构造函数
        /// </summary>
        public FindTask(FindRange _range, FindFormat _format)
        {
            this.range = _range;
            this.format = _format;
            this.results = new List<FindResult>();
            this.isupdatefind = false;
            this.isupdatereplace = false;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 获取查找范围选择（写入时请确保线程安全）
        /// </summary>
        public FindRange Range { get { return this.range; } }
        /// <summary>
        /// Exposes the concrete range through the interface without a copy.
        /// </summary>
        IFindRange IFindTask.Range { get { return this.Range; } }

        /// <summary>
        /// 获取查找格式选择（写入时请确保线程安全）
        /// </summary>
        public FindFormat Format { get { return this.format; } }
        IFindFormat IFindTask.Format { get { return this.Format; } }

        /// <summary>
        /// 获取查找结果显示
        /// </summary>
        public IList<FindResult> Results { get { return this.results; } }

        /// <summary>
        /// 获取查找结果数量
        /// </summary>
        public int ResultCount { get { return this.results.Count(); } }

        /// <summary>
        /// 获取或设置查找区域虚拟栈是否被更新
        /// </summary>
        public bool IsUpdateFind { get { return this.isupdatefind; } set { this.isupdatefind = value; } }

        /// <summary>
        /// 获取或设置替换区域虚拟栈是否被更新
        /// </summary>
        public bool IsUpdateReplace { get { return this.isupdatereplace; } set { this.isupdatereplace = value; } }

        /// <summary>
        /// 获取或设置工程区域Pro树是否被更新
        /// </summary>
        public bool IsUpdateProTree { get { return this.isupdateprotree; } set { this.isupdateprotree = value; } }

        /// <summary>
        /// 获取或设置批处理任务
        /// </summary>
        public ReplaceTask BatchTask { get { return this.batchtask; } set { this.batchtask = value; } }

        #endregion

        #region 方法

        /// <summary>
        /// 对命中结果排序
        /// </summary>
        public void Sort()
        {
            // Takes the lock so sorting cannot interleave with a concurrent Add.
            lock (this.resultlock)
            {
                // Uses FindResult's default comparison. List.Sort is unstable, so results that
                // compare equal may change order.
                this.results.Sort();
            }
        }

        /// <summary>
        /// 命中梯形图元件
        /// </summary>
        public void Report(Common.Programs.Ladders.ILadUnit unit)
        {
            lock (this.resultlock)
            {
                // Ladder units are stored as the hit object itself, tagged Lad.
                var res = new FindResult(Enum_FindResult.Lad, this.format, unit);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中STL语句
        /// </summary>
        public void Report(Common.Programs.STLs.IStlUnit unit)
        {
            lock (this.resultlock)
            {
                // STL statements are also tagged Lad, as are FBD statements below.
                var res = new FindResult(Enum_FindResult.Lad, this.format, unit);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中FBD语句
        /// </summary>
        public void Report(Common.Programs.FBDs.IFbdUnit unit)
        {
            lock (this.resultlock)
            {
                var res = new FindResult(Enum_FindResult.Lad, this.format, unit);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中功能块注释文本
        /// </summary>
        public void Report(Draverio.Common.Programs.FuncBlocks.IFuncBlock fbk, int start, int count)
        {
            lock (this.resultlock)
            {
                // Start and count describe the span inside the block's text. The struct is boxed
                // into the FindResult.
                var seg = new FindFuncBlockSegment() { Fbk = fbk, Start = start, Count = count };
                var res = new FindResult(Enum_FindResult.Text, this.format, seg);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中ST注释文本
        /// </summary>
        public void Report(Draverio.Common.Programs.STs.ISt st, int start, int count)
        {
            lock (this.resultlock)
            {
                // Same shape as the function-block case, but it records the ST object.
                var seg = new FindStSegment() { St = st, Start = start, Count = count };
                var res = new FindResult(Enum_FindResult.Text, this.format, seg);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中SFC块注释文本
        /// </summary>
        public void Report(Draverio.Common.Programs.Ladders.ISTB stb, int start, int count)
        {
            lock (this.resultlock)
            {
                // Same shape again, recording the STB.
                var seg = new FindSTBSegment() { STB = stb, Start = start, Count = count };
                var res = new FindResult(Enum_FindResult.Text, this.format, seg);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中功能块注释区域寄存器名称
        /// </summary>
        public void ReportRegister(Draverio.Common.Programs.FuncBlocks.IFuncBlock fbk, int start, int text_count, int addr_offset)
        {
            lock (this.resultlock)
            {
                // text_count becomes Count, and addr_offset is carried unchanged.
                var seg = new FindFuncBlockRegister() { Fbk = fbk, Start = start, Count = text_count, AddressOffset = addr_offset };
                var res = new FindResult(Enum_FindResult.Text, this.format, seg);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中ST注释区域寄存器名称
        /// </summary>
        public void ReportRegister(Draverio.Common.Programs.STs.ISt st, int start, int text_count, int addr_offset)
        {
            lock (this.resultlock)
            {
                var seg = new FindStRegister() { St = st, Start = start, Count = text_count, AddressOffset = addr_offset };
                var res = new FindResult(Enum_FindResult.Text, this.format, seg);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中STB注释区域寄存器名称
        /// </summary>
        public void ReportRegister(Draverio.Common.Programs.Ladders.ISTB stb, int start, int text_count, int addr_offset)
        {
            lock (this.resultlock)
            {
                var seg = new FindSTBRegister() { STB = stb, Start = start, Count = text_count, AddressOffset = addr_offset };
                var res = new FindResult(Enum_FindResult.Text, this.format, seg);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中任意块注释文本
        /// </summary>
        public void Report(object obj, int start, int count)
        {
            // Dispatches on the runtime type in the order STB, ST, function block. An object that
            // matches none of these is silently dropped. An object implementing more than one
            // interface is reported once, by the first match.
            if (obj is Common.Programs.Ladders.ISTB) { this.Report((Common.Programs.Ladders.ISTB)obj, start, count); }
            else if (obj is Common.Programs.STs.ISt) { this.Report((Common.Programs.STs.ISt)obj, start, count); }
            else if (obj is Common.Programs.FuncBlocks.IFuncBlock) { this.Report((Common.Programs.FuncBlocks.IFuncBlock)obj, start, count); }
        }

        /// <summary>
        /// 命中任意块注释区域寄存器名称
        /// </summary>
        public void ReportRegister(object obj, int start, int text_count, int addr_offset)
        {
            // Same dispatch order as Report(object, ...). An unmatched object adds no result.
            if (obj is Common.Programs.Ladders.ISTB) { this.ReportRegister((Common.Programs.Ladders.ISTB)obj, start, text_count, addr_offset); }
            else if (obj is Common.Programs.STs.ISt) { this.ReportRegister((Common.Programs.STs.ISt)obj, start, text_count, addr_offset); }
            else if (obj is Common.Programs.FuncBlocks.IFuncBlock) { this.ReportRegister((Common.Programs.FuncBlocks.IFuncBlock)obj, start, text_count, addr_offset); }
        }

        /// <summary>
        /// 命中Modbus通用映射
        /// </summary>
        public void Report(Common.Programs.Modbuses.IModbusItem mbsitem)
        {
            lock (this.resultlock)
            {
                // Modbus items are stored directly, with no span, tagged Modbus.
                var res = new FindResult(Enum_FindResult.Modbus, this.format, mbsitem);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中Modbus远端映射
        /// </summary>
        public void Report(Common.Programs.Modbuses.ISDOModbusItem mbsitem)
        {
            lock (this.resultlock)
            {
                var res = new FindResult(Enum_FindResult.Modbus, this.format, mbsitem);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中梯形图元件类型中含有的文本
        /// </summary>
        public void Report(Common.Programs.Ladders.ILadUnitType unittype, int start, int count, bool isdescription)
        {
            lock (this.resultlock)
            {
                // IsDescription carries the caller's flag unchanged, so the span can be tied to
                // the right text of the unit type.
                var seg = new UnitTypeTextSegment() { UnitType = unittype, Start = start, Count = count, IsDescription = isdescription };
                var res = new FindResult(Enum_FindResult.Text, this.format, seg);
                this.results.Add(res);
            }
        }

        /// <summary>
        /// 命中G代码程序文本
        /// </summary>
        public void Report(Common.MotionControls.GCode.IGProgram gprog, int start, int count)
        {
            lock (this.resultlock)
            {
                // Records the G-code program with the matched span's start and count.
                var seg = new GProgramSegment() { Program = gprog, Start = start, Count = count };
                var res = new FindResult(Enum_FindResult.Text, this.format, seg);
                this.results.Add(res);
            }
        }

        #endregion
    }
}
