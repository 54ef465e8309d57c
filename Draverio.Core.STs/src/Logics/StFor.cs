/*
 * Models a FOR loop: iterator, start, end and optional step expressions, a DOWNTO flag and the
 * body statements. The interface properties forward to the typed ones and cast on set. ForEach
 * visits the base, then each non-null header part in the order iterator, start, end, step, then
 * the body. SyntaxCheck runs the base check and then passes each body statement to
 * IndependentStatementCheck.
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
    public class StFor : StObject, IStFor {

        private StObject iterator;
        private StObject start;
        private StObject end;
        private StObject step;
        private List<StObject> statements;
        private bool isdownto;

        public StFor(IStCore _core)
            : base(_core) {
            this.statements = new List<StObject>();
        }

        public StObject Iterator {
            get { return iterator; }
            set { iterator = value; }
        }
        /// <summary>
        /// Setting through IStFor casts to StObject, so any other IStObject implementation throws
        /// InvalidCastException.
        /// </summary>
        IStObject IStFor.Iterator {
            get { return Iterator; }
            set { Iterator = (StObject)value; }
        }
        public StObject Start {
            get { return start; }
            set { start = value; }
        }
        IStObject IStFor.Start {
            get { return Start; }
            set { Start = (StObject)value; }
        }
        public StObject End {
            get { return end; }
            set { end = value; }
        }
        IStObject IStFor.End {
            get { return End; }
            set { End = (StObject)value; }
        }
        public StObject Step {
            get { return step; }
            set { step = value; }
        }
        IStObject IStFor.Step {
            get { return Step; }
            set { Step = (StObject)value; }
        }
        public IList<StObject> Statements {
            get { return statements; }
        }
        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public bool IsDownTo {
            get { return isdownto; }
            set { isdownto = value; }
        }

        public int Count {
            get { return this.statements.Count(); }
        }
        /// <summary>
        /// Indexes only the body statements. An index below 0, or at Count or above, yields null.
        /// </summary>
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
            // Each header part is checked for null on its own, so a loop without a step still
            // visits the other three.
            if (iterator != null && action != null) {
                action(iterator);
            }
            if (start != null && action != null) {
                action(start);
            }
            if (end != null && action != null) {
                action(end);
            }
            if (step != null && action != null) {
                action(step);
            }
            statements.ForEach(action);
        }

        public override void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker) {
            // After the loop's own base check, each body statement goes to
            // IndependentStatementCheck with the same error list.
            base.SyntaxCheck(errors, extrachecker);
            foreach (var _s in statements) {
                IndependentStatementCheck(errors, _s);
            }
        }
    }
}
