using System;

namespace Draverio.Common.Programs.CodeSys.LDs
{
    /// <summary>
    /// Flag、ブロック、コイルの変換に関する属性を表す
    /// </summary>
	[Flags]
    public enum Enum_LDBaseLogicAttributes
    {
        /// <summary>
        /// No attribute; the flags below may be combined.
        /// </summary>
        None = 0,
        P = 1 << 0,
        N = 1 << 1,
        S = 1 << 2,
        R = 1 << 3,
        I = 1 << 4,
        Negative = 1 << 5,
        // Names 006 (CodeSys POU editor) uses
        F = 1 << 6,
        // Names 025 (CodeSys POU model) uses
        NONE = None, SET = S, Set = S, RESET = R, Reset = R, INVERT = I,
    }
}
