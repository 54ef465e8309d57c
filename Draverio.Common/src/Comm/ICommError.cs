/*
 * An error kind with a name and a message text.
 */
namespace Draverio.Common.Comm
{
    public interface ICommError
    {
        Enum_CommError E { get; }
        string Name { get; }
        string Message { get; }
    }
}
