/*
 * Monitor relation for one element of an array-typed parent, and Index selects which element.
 */
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.Values;
using System.Windows;

namespace Draverio.Common.Programs.CodeSys.Monitors
{
    /// <summary>
    /// 数组元素
    /// </summary>
    public interface ICsMonitorArrayElement : ICsMonitorRelative
    {
        int Index { get; }

    }

}
