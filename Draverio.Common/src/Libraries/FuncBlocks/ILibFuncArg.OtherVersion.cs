/*
 * Describes one argument of an ILibFunc, reachable back through Parent. Every member is read-only,
 * pairing CName, CType and pointer details with an IValDataType and an IValAccessType.
 */
using System;

using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Files.Headers;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Libraries;

namespace Draverio.Common.Libraries.FuncBlocks
{
    public interface ILibFuncArg :
        IDisposable
    {
        ILibFunc Parent { get; }

        string CName { get; } // きっちり
        string CType { get; }
        bool IsPtr { get; }
        int PtrCount { get; }

        IValDataType DataType { get; }
        IValAccessType Access { get; }
    }
}
