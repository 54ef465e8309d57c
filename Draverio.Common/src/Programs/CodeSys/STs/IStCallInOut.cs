/*
 * One argument of an ST call. E says whether it is an input or an output binding, and In and Out
 * hold the two sides.
 */
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// Call的参数的方向
    /// </summary>
    public enum Enum_StCallInOut
    {
        In,
        Out,
    }

    public interface IStCallInOut : IStObject, INotifyPropertyChanged
    {
        Enum_StCallInOut E { get; set; }

        IStObject In { get; set; }

        IStObject Out { get; set; }

    }
}
