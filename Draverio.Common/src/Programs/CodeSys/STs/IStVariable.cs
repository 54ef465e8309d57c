/*
 * Variable declaration syntax. One declaration names one or more variables that share an optional
 * address, a type and an initial value. A group collects declarations under one section kind, with
 * constant, retain and persistent flags.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{

    public interface IStVariableDeclear : IStObject, INotifyPropertyChanged
    {
        IList<IStName> Names { get; }

        IStAddress Address { get; }

        IStDataType DataType { get; }

        IStInitialValue InitialValue { get; }

    }

    public interface IStVariableGroup : IStObject, INotifyPropertyChanged, IQList<IStVariableDeclear>
    {
        Enum_CsVar MainAttribute { get; }
        
        bool IsConstant { get; }

        bool IsRetain { get; }

        bool IsPersistent { get; }
    }

}
