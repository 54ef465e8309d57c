/*
 * Models one CASE branch: a list of match conditions, the statements run for it, and an IsElse
 * flag. Count and the indexer cover only the statements, not the conditions. ForEach visits the
 * base, then every condition, then every statement.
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
    public class StCaseOf : StObject, IStCaseOf {

        /// <summary>
        /// Conditions are kept as IStObject while statements must be StObject, so the two lists
        /// accept different element types.
        /// </summary>
        protected List<IStObject> conditions;
        protected List<StObject> statements;
        protected bool iselse;

        public StCaseOf(IStCore _core)
            : base(_core) {
            this.conditions = new List<IStObject>();
            this.statements = new List<StObject>();
        }

        public IList<IStObject> Conditions {
            get { return conditions; }
        }
        public IList<StObject> Statements {
            get { return statements; }
        }
        /// <summary>
        /// The flag is stored apart from Conditions, and nothing here ties an else branch to an
        /// empty condition list.
        /// </summary>
        public bool IsElse {
            get { return iselse; }
            set { iselse = value; }
        }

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
            conditions.ForEach(action);
            statements.ForEach(action);
        }
    }
}
