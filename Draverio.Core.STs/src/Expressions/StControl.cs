/*
 * Represents a control statement such as break or continue, selected by the E value. Both
 * syntax-check entry points fix its type as a BOOL constant without any error checking, and the
 * node is not writable. GrammerCheck does the validation: a break or continue must have a loop
 * among its ancestors.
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
    public class StControl : StExpr, IStControl {

        private Enum_StControl e;

        public StControl(IStCore _core)
            : base(_core) {
            core = _core;
        }

        public Enum_StControl E {
            get { return e; }
            set { e = value; }
        }

        /// <summary>
        /// Returns a String that represents the current Object.
        /// 現在のオブジェクトを表す文字列を返す (Object のメソッドをオーバーライド)。
        /// </summary>
        /// <returns>A String that represents the current Object. 現在のオブジェクトを表す文字列。</returns>
        public override string ToString() {
            // Upper-cases the enum member name, so Break prints as BREAK.
            return e.ToString().ToUpper();
        }

        public override bool IsWritable() {
            return false;
        }

        public override void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker) {

            // not check before because of convertion class attribution
            // 型クラスの変換のため、事前にエラーチェックしていない

            var _datatype = new StDataType(core) {
                Text = "BOOL",
            };
            // Neither syntax-check override calls its base, so the base checks do not run for this
            // node.
            this.type = new StType(Enum_StType.Constant, _datatype);
        }
        public override void SyntaxCheckRelatePrevious(IList<IStError> errors, IStExtraChecker extrachecker, IStExpr previous) {

            // not check before because of convertion class attribution
            // 型クラスの変換のため、事前にエラーチェックしていない

            var _datatype = new StDataType(core) {
                Text = "BOOL",
            };
            this.type = new StType(Enum_StType.Constant, _datatype);
        }

        public override void GrammerCheck(IList<IStError> errors, IStExtraChecker extrachecker, IList<IStObject> ancestors) {

            base.GrammerCheck(errors, extrachecker, ancestors);
            // Only Break and Continue are checked. Other E values get only the base grammar check.
            if (E == Enum_StControl.Break || E == Enum_StControl.Continue) {
                // Any entry in the ancestors list that is a WHILE, REPEAT or FOR satisfies the
                // rule, so the loop need not be the first entry. StRepeat derives from StWhile, so
                // the IStWhile test already matches it.
                if (!ancestors.Any(
                    x => {
                        if (x is IStWhile) {
                            return true;
                        }
                        if (x is IStRepeat) {
                            return true;
                        }
                        if (x is IStFor) {
                            return true;
                        }
                        return false;
                    }
                    )) {
                    // Adds one error, built against this node.
                    var _ebuilder = new StErrorBuilder(core);
                    if (E == Enum_StControl.Continue) {
                        errors.Add(_ebuilder.CreateError(this, Enum_StError.NoLoopToContinue, Resources.Message_NoLoopToContinue));
                    }
                    if (E == Enum_StControl.Break) {
                        errors.Add(_ebuilder.CreateError(this, Enum_StError.NoLoopToBreak, Resources.Message_NoLoopToBreak));
                    }
                }
            }
        }
    }
}
