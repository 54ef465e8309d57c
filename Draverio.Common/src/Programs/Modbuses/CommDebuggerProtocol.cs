
/*
 * Wraps a debugger protocol enum value so it displays as localized text. ToString maps five named
 * protocols to resource strings and falls back to the enum's own text for any other value.
 */
namespace Draverio.Common.Programs.Modbuses
{
    /// <summary>
    /// 调试器协议内嵌类型
    /// </summary>
    public struct CommDebuggerProtocol
    {
        private Enum_CommDebuggerProtocol e;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e"></param>
        public CommDebuggerProtocol(Enum_CommDebuggerProtocol _e) { e = _e; }
        /// <summary>
        /// 包含的枚举对象
        /// </summary>
        public Enum_CommDebuggerProtocol E { get { return e; } }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            switch (e)
            {
                case Enum_CommDebuggerProtocol.None: return Properties.Resources.CommDebugger_Protocol_None;
                case Enum_CommDebuggerProtocol.FreePort: return Properties.Resources.CommDebugger_Protocol_FreePort;
                // The member MitarixFGsSlave maps to the resource
                // CommDebugger_Protocol_MitarixFGs, whose name has no Slave suffix.
                case Enum_CommDebuggerProtocol.MitarixFGsSlave: return Properties.Resources.CommDebugger_Protocol_MitarixFGs;
                // The master and slave Modbus members each have their own resource string.
                case Enum_CommDebuggerProtocol.ModbusMaste: return Properties.Resources.CommDebugger_Protocol_ModbusMaste;
                case Enum_CommDebuggerProtocol.ModbusSlave: return Properties.Resources.CommDebugger_Protocol_ModbusSlave;


                // An unlisted value returns its member name, or the number if the value has no
                // name.
                default: return e.ToString();
            }
        }
    }
}
