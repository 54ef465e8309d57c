///
/// 消息：
/// NONE
///
/// 事件：
/// NONE

#region << 引用 >>
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Monitors;
using System;
#endregion

namespace Draverio.Core.CodeSys.Monitors
{
    /// <summary>
    /// Holds a single index value and nothing else; the parameterless constructor leaves the index
    /// at zero until a caller assigns it.
    /// </summary>
    public class CsMonitorEmpty : ICsMonitorEmpty
    {
        #region --- var ---
        int index;
        #endregion

        #region --- constructor ---
        public CsMonitorEmpty()
        {
        }
        #endregion

        #region << public >>
        #region --- Index ---
        /// <summary>
        /// Reads and writes the backing field directly with no range check, so negative or
        /// out-of-range values are stored as given.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
        #endregion
        #endregion
    }
}
