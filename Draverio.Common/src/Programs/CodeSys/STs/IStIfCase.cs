/*
 * One IF or ELSIF branch: a Condition plus the branch statements as list items.
 */
using Draverio.Common.Collection;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// if或elsif的条件判断::元语句
    /// </summary>
    public interface IStIfCase : IStObject, INotifyPropertyChanged, IQList<IStObject>
    {
        IStObject Condition { get; set; }

    }
}
