/*
 * One disposable argument with a back-reference to its function, C name and type text, pointer
 * count, and data and access types.
 */
using System;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Libraries.FuncBlocks
  {
  public interface ILibFuncArg : IDisposable
    {
    ILibFunc Parent { get; }
    string CName { get; }
    string CType { get; }
    bool IsPtr { get; }
    int PtrCount { get; }
    IValDataType DataType { get; }
    IValAccessType Access { get; }
    }
  }
