/*
 * ST CASE statement. EnterValue is the selector, and each IStCaseOf branch holds its label
 * Conditions and its statements as list items.
 */
using Draverio.Common.Collection;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{

    public interface IStCase : IStObject, INotifyPropertyChanged, IQList<IStCaseOf>
    {
        IStObject EnterValue { get; set; }

    }


    public interface IStCaseOf : IStObject, INotifyPropertyChanged, IQList<IStObject>
    {
        IList<IStObject> Conditions { get; }

    }
}
