
namespace Draverio.Common.Programs.Modbuses
{
    /// <summary>
    /// 调试器ACK包过滤器内嵌类型
    /// </summary>
    public struct CommDebuggerAckFilter
    {
        private Enum_CommDebuggerACK e;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e"></param>
        public CommDebuggerAckFilter(Enum_CommDebuggerACK _e) { e = _e; }
        /// <summary>
        /// 包含的枚举对象
        /// </summary>
        public Enum_CommDebuggerACK E { get { return e; } }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The filter is shown by its enum member name; no localized text is looked up here.
            return e.ToString();
        }
    }
}
