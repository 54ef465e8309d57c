/*
 * Wraps an Enum_ScanMode value and a separate IsKeepCycleTime flag.
 */
namespace Draverio.Common.MotionControls.Performances
{
    public interface IScanMode
    {
        Enum_ScanMode E { get; }

        bool IsKeepCycleTime { get; }
    }
}
