
namespace Draverio.Common.Programs.Modbuses
{
    /// <summary>
    /// 调试器套接字编号内嵌类型
    /// </summary>
    public struct CommDebuggerSocketNumber
    {
        private Enum_CommDebuggerSocketNumber e;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e"></param>
        public CommDebuggerSocketNumber(Enum_CommDebuggerSocketNumber _e) { e = _e; }
        /// <summary>
        /// 包含的枚举对象
        /// </summary>
        public Enum_CommDebuggerSocketNumber E { get { return e; } }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // DEFAULT is shown as "0" rather than its member name; every other member shows its
            // enum name.
            if (e == Enum_CommDebuggerSocketNumber.DEFAULT) return "0";
            return e.ToString();
        }
    }
}
