using System;

namespace Draverio.Simulate.Contexts
{
    /// <summary>
    /// 仿真导入方法
    /// </summary>
    public struct SimulateImportMethods
    {
        /// <summary>
        /// 清除沿标记
        /// </summary>
        public IntPtr ClearEdge;

        /// <summary>
        /// 执行梯形内码
        /// </summary>
        public IntPtr RunLadder;
    }
}
