/*
 * Pairs a monitored quantity code with its ladder value RW.
 */
namespace Draverio.Common.MotionControls.LadderAxis
{
    public interface ILadderAxisMonitorProperty
    {
        Enum_LadderAxisMonitorProperty E { get; }
        Draverio.Common.Programs.Ladders.ILadVal RW { get; }
    }
}
