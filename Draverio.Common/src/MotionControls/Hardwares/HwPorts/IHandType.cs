/*
 * Pairs a hand type code with its short-name value.
 */
namespace Draverio.Common.MotionControls.Hardwares.HwPorts
{
    public interface IHandType
    {
        Enum_HandType E { get; }
        Enum_HandXValue X { get; }
    }
}
