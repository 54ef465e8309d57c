/*
 * A monitor relative section that marks its target as reached through a pointer, by setting its
 * kind to Pointer on construction.
 */
using Draverio.Common.Programs.CodeSys.Monitors;

namespace Draverio.Core.CodeSys.Monitors
{
    /// <summary>
    /// CodeSys監視ポインタ先インスタンス
    /// </summary>
    public class CsMonitorPointerInstance : CsMonitorRelative, ICsMonitorPointerInstance
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CsMonitorPointerInstance()
        {
            E=Enum_CsMonitorRelative.Pointer;
        }
    }
}
