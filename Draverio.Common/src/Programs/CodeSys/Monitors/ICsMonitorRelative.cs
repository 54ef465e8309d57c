/*
 * Links a derived monitor object to the parent it was expanded from. E tells whether the link is
 * an array element, a pointer instance or a value.
 */
namespace Draverio.Common.Programs.CodeSys.Monitors
{

    public interface ICsMonitorRelative
    {
        Enum_CsMonitorRelative E { get; }

        ICsMonitorObject Parent { get; }

    }

    public enum Enum_CsMonitorRelative
    {
        ArrayElement,
        PointerInstance,
        Value,
        // Names 025 (CodeSys POU model) uses
        Pointer = PointerInstance,
    }

}
