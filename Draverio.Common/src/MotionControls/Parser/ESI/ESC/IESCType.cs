namespace Draverio.Common.MotionControls.Parser.ESI.ESC
{
    /// <summary>
    /// The type of Slave device's ESC
    /// </summary>
    public interface IESCType
    {
        /// <summary>
        /// Wraps the ESC type enum for lists and binding.
        /// </summary>
        Enum_ESCType E { get; }
    }
}
