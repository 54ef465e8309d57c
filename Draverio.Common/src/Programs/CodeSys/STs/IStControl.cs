/*
 * ST control statement in which E picks exit, continue or return; the upper-case names are aliases
 * that share the same values.
 */
using Draverio.Common.Collection;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    public enum Enum_StControl
    {
        // 只有Cond才有的控制
        Exit,
        Continue,

        // 函数体的控制
        Return,
        BREAK = Exit, CONTINUE = Continue, RETURN = Return,
    }

    public interface IStControl : IStExpr, IStObject, INotifyPropertyChanged, IQList<IStExpr>
    {
        Enum_StControl E { get; }

    }

}
