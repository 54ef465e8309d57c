using System;

namespace Draverio.Translators.Step7
{
    /// <summary>表示函数块的参数类型。</summary>
    public enum Enum_ArgumentDataType2
    {
        /// <summary>表示字节类型。</summary>
        Unsignal = 0,
        /// <summary>表示字类型。</summary>
        Signal = 0x1,
        /// <summary>表示布尔类型。</summary>
        Bool = 0x3,
        /// <summary>表示实数类型。</summary>
        Real = 0x4,
        /// <summary>表示字符串类型。</summary>
        String = 0x64,
    }
}
