/*
 * ST expression node with an operator, a resolved type, the C name and offset assigned during
 * generation, and its children as list items. ToCExpr renders the node as C, and ToCAssign renders
 * an assignment to it from another expression, which IsWritable must allow first.
 */
using Draverio.Common.Collection;
using Draverio.Common.Compile.CodeSys;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{

    public interface IStExpr : IStObject, INotifyPropertyChanged, IQList<IStExpr>
    {
        IStOper Oper { get; set; }

        IStType Type { get; set; }

        string CName { get; set; }

        int COffset { get; set; }

        /// <summary>
        /// Syntax check that also receives the preceding expression and appends any problems it
        /// finds to errors.
        /// </summary>
        void SyntaxCheckRelatePrevious(IList<IStError> errors, IPou localpou, IStExpr previous);

        /// <summary>
        /// 用于赋值时，判断左值能否作为左值
        /// </summary>
        /// <returns></returns>
        bool IsWritable();

        /// <summary>
        /// 生成C表达式
        /// </summary>
        /// <returns></returns>
        string ToCExpr();

        /// <summary>
        /// 生成赋值语句
        /// </summary>
        /// <returns></returns>
        string ToCAssign(IStExpr that);

        /// <summary>
        /// Appends an error of the given kind for this node to errors.
        /// </summary>
        void ReportError(IList<IStError> errors, Enum_StError enumerror);
    }

}
