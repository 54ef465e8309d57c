/*
 * ST identifier that resolves to a variable, a called POU or a built-in operator type, and
 * OperType excludes CallPou. Namespace is optional. CanBeVariable tells whether the name may stand
 * as a variable.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{
    public interface IStName : IStExpr, IStObject, INotifyPropertyChanged, IQList<IStExpr>
    {
        string Text { get; set; }

        ICsVar Variable { get; set; }

        /// <summary>
        /// 当作为函数调用时，使用的
        /// </summary>
        IPou CallPou { get; set; }

        /// <summary>
        /// 当作为内部运算符时，使用的，它与OperType和CallPou互斥
        /// </summary>
        ICsOperatorType OperType { get; set; }

        /// <summary>
        /// 命名空间，可有可无
        /// </summary>
        string Namespace { get; set; }

        bool CanBeVariable();

    }
}
