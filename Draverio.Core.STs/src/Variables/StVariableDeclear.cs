/*
 * Holds one declaration line: a list of names sharing one address, data type and initial value.
 * CreateVariable turns a chosen name into a StVariable view. SyntaxCheck validates the initial
 * value in three passes. It rejects any node of the expression tree bound to a block variable. It
 * asks StErrorChecker whether the expression's type converts automatically to the declared type.
 * For array-to-array initialisation, it reports a source with more elements than the target.
 * Conversion errors arrive through a callback that appends to the caller's error list, which is
 * held in a field only while that check runs.
 */
using Draverio.Common.Properties;
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个变量描述列。
    /// </summary>
    public class StVariableDeclear : StObject, IStVariableDeclear
    {

        private List<IStName> names;
        private IStAddress address;
        private IStDataType datatype;
        private IStInitialValue initialvalue;
        /// <summary>
        /// Holds the caller's error list only for the duration of CheckAutoConversion, so
        /// Checker_Callback can append to it; it is cleared afterwards.
        /// </summary>
        private IList<IStError> errors;

        /// <summary>
        /// 获取同类变量的名称列表。
        /// </summary>
        public IList<IStName> Names
        {
            get
            {
                return names;
            }
        }

        /// <summary>
        /// 获取或设置此变量的地址。
        /// </summary>
        public IStAddress Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }

        /// <summary>
        /// 获取或设置此变量的数据类型。
        /// </summary>
        public IStDataType DataType
        {
            get
            {
                return datatype;
            }
            set
            {
                datatype = value;
            }
        }

        /// <summary>
        /// 获取或设置变量的初始化值。
        /// </summary>
        public IStInitialValue InitialValue
        {
            get
            {
                return initialvalue;
            }
            set
            {
                initialvalue = value;
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StVariableDeclear(IStCore _core) : base(_core)
        {
            names = new List<IStName>();
        }

        /// <summary>
        /// 创建一个变量。
        /// </summary>
        /// <param name="group"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public IStVariable CreateVariable(IStVariableGroup group, Int32 index)
        {
            // The group is cast with as, so a group of another IStVariableGroup type leaves the
            // variable with a null group. The index is not checked against Names.
            return new StVariable(group as StVariableGroup, this, index);
        }

        /// <summary>
        /// 检查此对象内部的合法性。
        /// </summary>
        /// <param name="errors"></param>
        /// <param name="extrachecker"></param>
        public override void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker)
        {
            base.SyntaxCheck(errors, extrachecker);
            // The checks below all need an initial expression; without one, only the base check
            // runs.
            if (InitialValue?.Expr != null)
            {
                InitialValue.Expr.SyntaxCheck(errors, extrachecker);
                List<IStExpr> exprs = new List<IStExpr> { InitialValue.Expr };
                // Breadth-first walk. The loop re-reads exprs.Count, so children appended during
                // an iteration are visited later. Each node is checked as it is reached, and null
                // children are skipped.
                for (int i = 0; i < exprs.Count; i++)
                {
                    IStExpr expr = exprs[i];
                    // A block variable anywhere inside the initial value is reported at that
                    // node's own text span, not at the whole expression.
                    if (expr.DataContext is IStBlockVariable)
                    {
                        StError error = new StError(core, Enum_StError.NotAllowOperator);
                        error.Index = expr.TextIndex;
                        error.Length = expr.TextLength;
                        errors.Add(error);
                    }
                    for (int j = 0; j < expr.Count; j++)
                        if (expr[j] != null)
                            exprs.Add(expr[j]);
                }
                // The conversion check needs both the declared type and the expression's type, and
                // is skipped if either is missing.
                if (DataType != null && InitialValue.Expr.Type != null)
                {
                    StErrorChecker checker = new StErrorChecker(core);
                    // The field must be set before the check starts, because the callback appends
                    // to it. Detaching the handler and clearing the field afterwards leaves no
                    // reference to the caller's list.
                    this.errors = errors;
                    checker.Callback += Checker_Callback;
                    checker.CheckAutoConversion(InitialValue.Expr.Type, DataType);
                    checker.Callback -= Checker_Callback;
                    this.errors = null;
                }
                if (DataType is IStDataTypeArray)
                {
                    if (InitialValue.Expr.Type?.DataType is IStDataTypeArray)
                    {
                        IStDataTypeArray dst = (DataType as IStDataTypeArray);
                        IStDataTypeArray src = (InitialValue.Expr.Type.DataType as IStDataTypeArray);
                        // Element counts come from TotalElements, which ignores ranges with
                        // non-constant bounds. Example: an ARRAY[1..3] initialised from a
                        // five-element array gives 3 < 5 and a HeadOut error on the initial
                        // expression. An equal or smaller source passes.
                        Int32 dstcount = dst.TotalElements;
                        Int32 srccount = src.TotalElements;
                        if (dstcount < srccount)
                        {
                            StError error = new StError(core, Enum_StError.HeadOut);
                            error.Index = InitialValue.Expr.TextIndex;
                            error.Length = InitialValue.Expr.TextLength;
                            errors.Add(error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 当类型转换检查函数进行回调的时候所触发的函数。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Checker_Callback(object sender, StErrorCheckerCallbackErrorEventArgs e)
        {
            StError error = new StError(core, e.EnumError);
            // The formatted message names both types by their Text. When either type is missing,
            // the message is not set here.
            if (e.ConvertSource != null && e.ConvertTarget != null)
                error.Message = string.Format(Resources.Format_CannotConvert_0From_1To, e.ConvertSource.Text, e.ConvertTarget.Text);
            // The span starts as the whole declaration and narrows to the initial expression when
            // one exists, which is always the case when called from SyntaxCheck.
            error.Index = TextIndex;
            error.Length = TextLength;
            if (InitialValue?.Expr != null)
            {
                error.Index = InitialValue.Expr.TextIndex;
                error.Length = InitialValue.Expr.TextLength;
            }
            errors.Add(error);
        }
    }
}
