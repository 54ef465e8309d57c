/*
 * Array type syntax. Of is the element type, and each range item gives Min and Max bound
 * expressions.
 */
using Draverio.Common.Collection;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    public interface IStDataTypeArray : IStDataType, IStObject, INotifyPropertyChanged, IQList<IStDataTypeArrayRange>
    {
        IStDataType Of { get; }

    }

    public interface IStDataTypeArrayRange : IStObject, INotifyPropertyChanged
    {
        IStExpr Min { get; }

        IStExpr Max { get; }

    }
}
