
namespace Draverio.Common.Programs.Modbuses
{
    /// <summary>
    /// 调试器网络协议内嵌类型
    /// </summary>
    public struct CommDebuggerProtocol_Net
    {
        private Enum_CommDebuggerProtocol_Net e;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e"></param>
        public CommDebuggerProtocol_Net(Enum_CommDebuggerProtocol_Net _e) { e = _e; }
        /// <summary>
        /// 包含的枚举对象
        /// </summary>
        public Enum_CommDebuggerProtocol_Net E { get { return e; } }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Network protocols get no localized text; the enum member name is shown as is, or the
            // number for an undefined value.
            return e.ToString();
        }
    }
}
