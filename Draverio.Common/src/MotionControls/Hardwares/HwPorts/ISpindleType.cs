/*
 * Pairs a spindle type code with its short-name value.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface ISpindleType
    {
        Enum_SpindleType E { get; }
        Enum_SpindleXValue X { get; }
    }
}
