/*
 * ST FOR loop. Iterator, Start, End and Step hold the loop header, and the list items hold the
 * body statements.
 */
using Draverio.Common.Collection;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// for迭代器::元语句
    /// </summary>
    public interface IStFor : IStObject, INotifyPropertyChanged, IQList<IStObject>
    {
        IStObject Iterator { get; set; }

        IStObject Start { get; set; }

        IStObject End { get; set; }

        IStObject Step { get; set; }

    }
}
