using System;

namespace Draverio.Common.Programs.CodeSys
{

    /// <summary>
    /// 入出力引数部分の変換子を表す。
    /// </summary>
    [Flags]
    public enum Enum_PouArgConv
    {
        /// <summary>なし</summary>
        None = 0,
        /// <summary>立上り</summary>
        P = 1 << 0,
        /// <summary>立下り</summary>
        N = 1 << 1,
        /// <summary>
        /// Set: latches the target on when the condition is true.
        /// </summary>
        S = 1 << 2,
        /// <summary>
        /// Reset: clears a latched target when the condition is true.
        /// </summary>
        R = 1 << 3,
        /// <summary>反転</summary>
        I = 1 << 4,
        Fn = 1 << 5,
        // Names 025 (CodeSys POU model) uses
        Fe = N, Neg = I,
    }
}
