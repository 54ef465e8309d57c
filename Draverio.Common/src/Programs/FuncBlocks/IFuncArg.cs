/*
 * Describes one function argument by its C name and type, its pointer depth and its value data
 * type and access. GetStructType takes a pointer level.
 */
using System;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.FuncBlocks;

public interface
    IFuncArg
    :
    IDisposable
{
    IFunc Parent { get; }
    string CName { get; }
    string CType { get; }
    bool IsPtr { get; }
    int PtrCount { get; }
    IValDataType DataType { get; }
    IValAccessType Access { get; }
    string GetFullTypeName();
    IFuncStruct GetStructType( int ptrlevel );
}
