/*
 * Declares a disposable state graph for a project that maps integer keys to integer lists.
 */
using System;
using System.Collections.Generic;
namespace Draverio.Common.Programs.SFCs.Analyses2
{
    /// <summary>
    /// 狀態圖。
    /// </summary>
    public interface IStateGraph : IDisposable
    {
        IProject Project { get; }
        IDictionary<int, List<int>> Transforms { get; }
    }
}
