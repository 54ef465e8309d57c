/*
 * Normal and Send alias Async, and Syn aliases Sync, so only three distinct values exist.
 */
namespace Draverio.Common.Comm
{
    public enum Enum_ICommAction
    {
        Async,
        AsyncImme,
        Sync,
        Normal = Async,
        Send = Async,
        Syn = Sync,
    }
}
