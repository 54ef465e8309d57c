
/*
 * Wraps a receive-status enum value so its text comes from localized resources. ToString maps four
 * named states to resource strings and falls back to the enum's own text for any other value.
 */
namespace Draverio.Common.Programs.Modbuses
{
    /// <summary>
    /// 调试器收包报文嵌入类型
    /// </summary>
    public struct CommDebuggerPackageReceiveStat
    {
        private Enum_CommDebuggerPackageReceiveStat e;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e"></param>
        public CommDebuggerPackageReceiveStat(Enum_CommDebuggerPackageReceiveStat _e) { e = _e; }
        /// <summary>
        /// 包含的枚举对象
        /// </summary>
        public Enum_CommDebuggerPackageReceiveStat E { get { return e; } }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Aborted and Ready use the same resource strings as the send-status type.
            switch (e)
            {
                case Enum_CommDebuggerPackageReceiveStat.Aborted: return Properties.Resources.CommDebugger_PackageStatus_Aborted;
                case Enum_CommDebuggerPackageReceiveStat.Ready: return Properties.Resources.CommDebugger_PackageStatus_Ready;
                case Enum_CommDebuggerPackageReceiveStat.Receiving: return Properties.Resources.CommDebugger_PackageStatus_Receiving;
                case Enum_CommDebuggerPackageReceiveStat.ReceivedOk: return Properties.Resources.CommDebugger_PackageStatus_ReceivedOk;


                // Any other value returns the member name, or the number if the value has no name.
                default: return e.ToString();
            }
        }
    }
}
