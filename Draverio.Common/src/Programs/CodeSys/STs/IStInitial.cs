/*
 * Initializer parts for variable declarations: a value expression, a named member with its
 * expression for member-wise initializers, and an array skip that carries SkipCount.
 */
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    public interface IStInitialArraySkip : IStInitialValue, IStObject, INotifyPropertyChanged
    {
        int SkipCount { get; }

    }


    public interface IStInitialMember : IStObject, INotifyPropertyChanged
    {
        IStName Name { get; }

        IStExpr Expr { get; }

    }


    public interface IStInitialValue : IStObject, INotifyPropertyChanged
    {
        IStExpr Expr { get; }

    }

}
