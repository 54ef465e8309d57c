/*
 * Represents an array literal whose elements are ST expressions, and derives its array type from
 * them during SyntaxCheck. Each element is checked in turn, and the element types are folded
 * pairwise through StErrorChecker under the comma operator. The result becomes an array of that
 * element type indexed 0 to Count-1. Type mismatches come back through Checker_Callback, which
 * reads the error list and text spans that SyntaxCheck keeps in fields while the check runs.
 */
namespace Draverio.Core.STs.Expressions {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Draverio.Common.Properties;
    using Draverio.Common.Programs.STs;
    using Draverio.Core.STs.Variables;

    /// <summary>
    /// This is a class or struct for storing ST object strunct
    /// ST対象構造体を保持する為のクラス或いは構造体
    /// </summary>
    public class StConstArray : StExpr, IStConstArray {

        private List<IStObject> elements = new List<IStObject>();

        /// <summary>
        /// Holds the caller's error list only while SyntaxCheck runs, so Checker_Callback can add
        /// to it. It is null at other times.
        /// </summary>
        private IList<IStError> errors;
        /// <summary>
        /// Text spans used by Checker_Callback. The right span is the current element. The left
        /// span runs from the second element's start to the current element's end.
        /// </summary>
        private int leftindex;
        private int leftlength;
        private int rightindex;
        private int rightlength;

        public StConstArray(IStCore _core) : base(_core) {
        }

        public IList<IStObject> Elements {
            get { return elements; }
        }

        public override void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker) {

            base.SyntaxCheck(errors, extrachecker);

            var _error_checker = new StErrorChecker(core);
            _error_checker.Callback += Checker_Callback;
            this.errors = errors;
            IStObject _lastobj = this;
            Enum_StError _enumerror = 0;
            try {

                // A non-expression element, including null, stops the whole check with error code
                // 0. A null element leaves _lastobj null, and the catch then reports the error
                // against this array instead.
                foreach (var _element in elements) {
                    _lastobj = _element;
                    if (!(_element is IStExpr)) {
                        _enumerror = 0;
                        throw new Exception(Resources.Message_MustBeExprInConstArray);
                    }
                    _element.SyntaxCheck(errors, extrachecker);
                }

                _lastobj = this;
                IStType _ltype = null;

                this.Oper = new StOper(core, Enum_StOper.CalcComma);
                for (int _index = 0; _index < elements.Count(); ++_index) {
                    var _element = elements[_index] as IStExpr;
                    _lastobj = _element;
                    if (_element.Type == null) {
                        _enumerror = Enum_StError.ExpressionWithoutTypeInDataTypeArray;
                        throw new Exception(Resources.Message_MissDataType);
                    }
                    rightindex = _element.TextIndex;
                    rightlength = _element.TextLength;
                    // CheckOperatorMiddle receives the type folded so far and the current
                    // element's type, and returns the new folded type. Any mismatch it reports
                    // arrives through Checker_Callback.
                    _ltype = _error_checker.CheckOperatorMiddle(Oper, _index, _ltype, _element.Type);
                    if (_index == 1) {
                        leftindex = rightindex;
                    }
                    leftlength = rightindex + rightlength - leftindex;
                }

                _lastobj = this;
                // An empty array never enters the loop, so _ltype stays null and the array is
                // reported as missing a data type.
                if (_ltype?.DataType == null) {
                    _enumerror = Enum_StError.ExpressionWithoutTypeInDataTypeArray;
                    throw new Exception(Resources.Message_MissDataType);
                }

                var _type_array = new StDataTypeArray(core);
                _type_array.Of = _ltype.DataType as StDataType;

                var _range = new StDataTypeArrayRange(core);

                var _type = new StType(Enum_StType.Variable, new StDataType(core) { Text = "DINT" });

                _range.Min = new StConst(core) {
                    Type = _type,
                    Text = "0",
                };
                // For three elements the range is 0 to 2, with both bounds as DINT constants that
                // share one StType.
                _range.Max = new StConst(core) {
                    Type = _type,
                    Text = (Elements.Count - 1).ToString(),
                };
                _type_array.Ranges.Add(_range);

                Type = new StType(_type_array);
            }
            catch (Exception _exception) {
                var _error = new StError(core, _enumerror);
                _error.Message = _exception.Message;
                if (_lastobj == null) {
                    _lastobj = this;
                }
                _error.Index = _lastobj.TextIndex;
                _error.Length = _lastobj.TextLength;
                errors.Add(_error);
            }
            // Runs after the catch, so the handler is detached and the error list released even
            // when a check failed.
            _error_checker.Callback -= Checker_Callback;
            this.errors = null;
        }

        private void Checker_Callback(object sender, StErrorCheckerCallbackErrorEventArgs e) {

            var _error = new StError(core, e.EnumError);
            if (e.ConvertSource != null && e.ConvertTarget != null) {
                _error.Message = string.Format(Resources.Format_CannotConvert_0From_1To, e.ConvertSource.ToString(), e.ConvertTarget.ToString());
            }

            if (e.IsLeft) {
                _error.Index = leftindex;
                _error.Length = leftlength;
            }
            else {
                _error.Index = rightindex;
                _error.Length = rightlength;
            }
            errors.Add(_error);
        }
    }
}
