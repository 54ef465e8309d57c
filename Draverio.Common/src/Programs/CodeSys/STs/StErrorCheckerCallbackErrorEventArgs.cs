using System;

namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// ST语言错误检查回调发生错误事件参数
    /// </summary>
    public class StErrorCheckerCallbackErrorEventArgs: EventArgs
    {
        /// <summary>
        /// 是否左侧
        /// </summary>
        public bool IsLeft { get; set; }
        /// <summary>
        /// 错误类型
        /// </summary>
        public Enum_StError EnumError { get; set; } = Enum_StError.UnsupportedDataType;
    }
}
