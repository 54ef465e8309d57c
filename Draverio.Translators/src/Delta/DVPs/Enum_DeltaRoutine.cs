/*
 * Lists the routine kinds a Delta PLC program can hold, with one extra alias name.
 */
namespace Draverio.Translators.Delta.DVPs
{
    /// <summary>表示台达PLC所存在的子程序的种类。</summary>
    public enum Enum_DeltaRoutine
    {
        /// <summary>代表台达PLC的主程序。</summary>
        Main,
        /// <summary>代表台达PLC的普通程序。</summary>
        Sbr,
        /// <summary>代表台达PLC的定时中断程序。</summary>
        Int,
        /// <summary>
        /// Sub takes Sbr's value, so the two names compare equal and cannot be told apart.
        /// </summary>
        Sub = Sbr,
    }
}
