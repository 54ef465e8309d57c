
/*
 * Wraps a send-status enum value so its text comes from localized resources. ToString maps four
 * named states to resource strings.
 */
namespace Draverio.Common.Programs.Modbuses
{
    /// <summary>
    /// 调试器发包报文状态内嵌类型
    /// </summary>
    public struct CommDebuggerPackageSendStat
    {
        private Enum_CommDebuggerPackageSendStat e;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e"></param>
        public CommDebuggerPackageSendStat(Enum_CommDebuggerPackageSendStat _e) { e = _e; }
        /// <summary>
        /// 包含的枚举对象
        /// </summary>
        public Enum_CommDebuggerPackageSendStat E { get { return e; } }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            switch (e)
            {
                // Aborted and Ready share their resource strings with the receive-status type.
                case Enum_CommDebuggerPackageSendStat.Aborted: return Properties.Resources.CommDebugger_PackageStatus_Aborted;
                case Enum_CommDebuggerPackageSendStat.Ready: return Properties.Resources.CommDebugger_PackageStatus_Ready;
                case Enum_CommDebuggerPackageSendStat.Sending: return Properties.Resources.CommDebugger_PackageStatus_Sending;
                case Enum_CommDebuggerPackageSendStat.SendOk: return Properties.Resources.CommDebugger_PackageStatus_SendOk;


                // This fallback calls base.ToString(), which returns the struct's full type name
                // rather than the enum member name that the receive and protocol types return.
                default: return base.ToString();
            }
        }
    }
}
