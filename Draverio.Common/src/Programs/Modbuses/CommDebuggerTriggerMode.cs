/*
 * Wraps a trigger-mode enum value so it displays as localized text: Normal and Single come from
 * resource strings, and other values fall back to the enum's own text.
 */
using System;

namespace Draverio.Common.Programs.Modbuses
{
    /// <summary>
    /// 调试器触发事件内嵌类型
    /// </summary>
    public struct CommDebuggerTriggerMode
    {
        private Enum_CommDebuggerTriggerMode e;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e"></param>
        public CommDebuggerTriggerMode(Enum_CommDebuggerTriggerMode _e) { e = _e; }
        /// <summary>
        /// 包含的枚举对象
        /// </summary>
        public Enum_CommDebuggerTriggerMode E { get { return e; } }
        /// <summary>
        /// 字符串化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            switch (e)
            {
                case Enum_CommDebuggerTriggerMode.Normal: return Properties.Resources.CommDebugger_TriggerMode_Normal;
                case Enum_CommDebuggerTriggerMode.Single: return Properties.Resources.CommDebugger_TriggerMode_Single;


                // An unlisted value returns its member name, or the number if the value has no
                // name.
                default: return e.ToString();
            }
        }
    }
}
