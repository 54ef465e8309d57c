/*
 * Lists the four access modes, write, read and their monitor forms, and wraps one of them as an
 * interface.
 */
namespace Draverio.Common.Programs.GXWorks3;

public enum Enum_GXW3LadAccessMode
{
    Write = 0,
    Read = 1,
    MonitorWrite = 2,
    MonitorRead = 3
}
public interface IGXW3LadAccessMode
{
    Enum_GXW3LadAccessMode E { get; }
}
