namespace Draverio.Common.MotionControls.Parser.ESI.ESC
{
    /// <summary>
    /// The type of Slave device's ESC
    /// </summary>
    public enum Enum_ESCType
    {
        /// <summary>
        /// users defined
        /// </summary>
        Normal = 0,

        /// <summary>
        /// IP Core
        /// </summary>
        IP_Core = 1,

        /// <summary>
        /// ET1100
        /// </summary>
        ET1100 = 2,

        /// <summary>
        /// ET1200
        /// </summary>
        ET1200 = 3,
    }
}
