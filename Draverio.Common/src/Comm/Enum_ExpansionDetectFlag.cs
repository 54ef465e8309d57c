/*
 * Passed to ExecuteEx to skip module detection, plug-in detection, or neither.
 */
namespace Draverio.Common.Comm
{
    public enum Enum_ExpansionDetectFlag
    {
        None,
        DontDetectModule,
        DontDetectPlugin,
    }
}
