/*
 * Program kind codes, consecutive from 0xE8 for MAIN to 0xEA for INT.
 */
namespace Draverio.Translators.Step7
{
    public enum Enum_Program
    {
        /// <summary>代表主程序</summary>
        MAIN = 0xe8,
        /// <summary>代表子程序</summary>
        SBR = 0xe9,
        /// <summary>代表中断程序</summary>
        INT = 0xea,
    }
}
