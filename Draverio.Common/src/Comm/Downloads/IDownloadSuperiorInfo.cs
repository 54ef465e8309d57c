/*
 * A download outcome with its message and a string-to-bool password check.
 */
using System;

namespace Draverio.Common.Comm.Downloads
{
    public interface IDownloadSuperiorInfo
    {
        Enum_DownloadSuperiorInfo E { get; }
        string Message { get; }
        Func<string, bool> PasswordAssert { get; }
    }
}
