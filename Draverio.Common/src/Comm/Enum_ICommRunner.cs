/*
 * The current job of an ICommRunner: idle, monitoring, or a segment transfer.
 */
namespace Draverio.Common.Comm
{
    public enum Enum_ICommRunner
    {
        Free,
        Monitor,
        LadExRead,
        LadExWrite,
        ImmeDataSegmentsRead,
        ImmeDataSegmentsWrite,
    }
}
