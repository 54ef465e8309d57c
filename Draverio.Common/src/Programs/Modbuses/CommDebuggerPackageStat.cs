/*
 * Wraps a package status so it displays as localized resource text, with the enum member's own
 * name as the fallback.
 */
using Draverio.Common.Properties;

namespace Draverio.Common.Programs.Modbuses
{
    public struct CommDebuggerPackageStat
    {
        Enum_CommDebuggerPackageStat e;
        public CommDebuggerPackageStat(Enum_CommDebuggerPackageStat _e)
        {
            e = _e;
        }
        public Enum_CommDebuggerPackageStat E { get { return e; } }
        /// <summary>
        /// The default branch handles values cast from integers outside the four members:
        /// (Enum_CommDebuggerPackageStat)7 prints "7".
        /// </summary>
        public override string ToString()
        {
            switch (e)
            {
                case Enum_CommDebuggerPackageStat.Aborted:
                    return Resources.CommDebugger_PackageStatus_Aborted;
                case Enum_CommDebuggerPackageStat.Ready:
                    return Resources.CommDebugger_PackageStatus_Ready;
                case Enum_CommDebuggerPackageStat.Receiving:
                    return Resources.CommDebugger_PackageStatus_Receiving;
                case Enum_CommDebuggerPackageStat.ReceivedOk:
                    return Resources.CommDebugger_PackageStatus_ReceivedOk;
                default:
                    return e.ToString();
            }
        }
    }
    
    /// <summary>
    /// Members take implicit values 0 to 3 in declaration order, so Aborted is 0 and is also what
    /// default(CommDebuggerPackageStat) holds.
    /// </summary>
    public enum Enum_CommDebuggerPackageStat
    {
        Aborted,
        Ready,
        Receiving,
        ReceivedOk,
    }
}
