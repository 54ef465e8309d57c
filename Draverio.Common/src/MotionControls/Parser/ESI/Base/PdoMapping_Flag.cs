using System;

namespace Draverio.Common.MotionControls.Parser.ESI.Base
{
#pragma warning disable CS1591
    /// <summary>
    /// 0 is T, so an unset field reads as a Tx mapping.
    /// </summary>
    [Serializable]
    public enum PdoMapping_Flag
    {
        /// <summary>
        /// is a TxPdo mapping entry
        /// </summary>
        T = 0,

        /// <summary>
        /// is a RxPdo mapping entry
        /// </summary>
        R = 1,

        /// <summary>
        /// may be TxPdo or RxPdo mapping entry
        /// </summary>
        TR = 2
    }
#pragma warning restore
}
