namespace Draverio.Common.MotionControls.Parser.ESI.ESC
{
    /// <summary>
    /// Status of slave ESC
    /// </summary>
    public enum Enum_ESCStatus
    {
        /// <summary>
        /// The states are single bits so that status values can be compared bitwise; 0 means no
        /// state known.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Initialize
        /// </summary>
        Init = 0x01,

        /// <summary>
        /// Pre-operational
        /// </summary>
        Pre_Op = 0x02,

        /// <summary>
        /// Safe-operation
        /// </summary>
        Safe_Op = 0x04,

        /// <summary>
        /// Operational
        /// </summary>
        Op = 0x08,
        InitializingCtrl = 0x10,
    }
}
