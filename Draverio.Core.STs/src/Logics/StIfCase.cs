/*
 * Models one IF branch as a condition and a body of statements. It is the base of StWhile and,
 * through it, StRepeat, which reuse the same condition, body, traversal and check. ForEach visits
 * the base, the condition if it is set, then each statement. SyntaxCheck runs the base check and
 * then IndependentStatementCheck on every statement.
 */
namespace Draverio.Core.STs.Logics {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Draverio.Common.Properties;
    using Draverio.Common.Programs.STs;
    using Draverio.Core.STs.Expressions;
    using Draverio.Core.STs.Variables;

    /// <summary>
    /// This is a class or struct for storing ST object strunct
    /// ST対象構造体を保持する為のクラス或いは構造体
    /// </summary>
    public class StIfCase : StObject, IStIfCase {

        protected StObject condition;
        protected List<StObject> statements;

        public StIfCase(IStCore _core) : base(_core) {
            // A null condition is allowed, and ForEach skips it.
            this.condition = null;
            this.statements = new List<StObject>();
        }

        public StObject Condition {
            get { return condition; }
            set { condition = value; }
        }
        IStObject IStIfCase.Condition {
            get { return Condition; }
            set { Condition = (StObject)value; }
        }

        public IList<StObject> Statements {
            get { return statements; }
        }

        /// <summary>
        /// Counts only the statements, not the condition, so the indexer reaches statements 0 to
        /// Count-1.
        /// </summary>
        public int Count {
            get { return this.statements.Count(); }
        }
        public IStObject this[int id] {
            get {
                if (id < 0 || id >= this.Count) {
                    return null;
                }
                return this.statements[id];
            }
        }

        public override void ForEach(Action<IStObject> action) {
            base.ForEach(action);
            if (condition != null && action != null) {
                action(condition);
            }
            statements.ForEach(action);
        }

        public override void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker) {
            base.SyntaxCheck(errors, extrachecker);
            // These checks use the caller's error list, so their errors join those of the base
            // check.
            foreach (var _s in statements) {
                IndependentStatementCheck(errors, _s);
            }
        }
    }
}
