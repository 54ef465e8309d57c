/*
 * Holds one IntPtr slot per exported callback, named like the Handler_ delegates in this
 * namespace.
 */
using System;

namespace Draverio.Simulate.Contexts
{
    /// <summary>
    /// 仿真导出方法
    /// </summary>
    public struct SimulateExportMethods
    {
        /// <summary>
        /// 断点中断
        /// </summary>
        public IntPtr BPCycle;

        /// <summary>
        /// CP中断
        /// </summary>
        public IntPtr CPCycle;

        public IntPtr CallEnter;
        public IntPtr CallLeave;

        /// <summary>
        /// No delegate shares these names; Handler_RTC_Info has the matching ref RTC_Info
        /// signature.
        /// </summary>
        public IntPtr GetRTC;
        public IntPtr SetRTC;

        public IntPtr GetMs;

        public IntPtr RaiseError;
        public IntPtr Print;
        public IntPtr PrintI1;
        public IntPtr PrintI2;
        public IntPtr PrintI3;
    }
}
