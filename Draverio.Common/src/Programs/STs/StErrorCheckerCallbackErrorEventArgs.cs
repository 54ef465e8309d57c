using System;

namespace Draverio.Common.Programs.STs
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
        /// 转换源
        /// </summary>
        public IStDataType ConvertSource { get; set; }
        /// <summary>
        /// 转换目标
        /// </summary>
        public IStDataType ConvertTarget { get; set; }
        /// <summary>
        /// 错误类型
        /// </summary>
        public Enum_StError EnumError { get; set; } = Enum_StError.UnsupportedDataType;
    }
}
