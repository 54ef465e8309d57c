/*
 * A struct of two Int32 fields, MsgNumber then MessagePtr.
 */
using System;

namespace Draverio.Simulate.Contexts
{
    /// <summary>
    /// 仿真环境（特殊功能区）
    /// </summary>
    public struct SimulateSpecial20
    {
        public Int32 MsgNumber;

        public Int32 MessagePtr;
    }
}
