/*
 * Models an IF statement as an ordered list of StIfCase branches, each with its own condition and
 * statements. The indexer returns null for an index out of range, and ForEach visits the base and
 * then each branch in order.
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
    public class StIf : StObject, IStIf {

        protected List<StIfCase> cases;

        public StIf(IStCore _core)
            : base(_core) {
            this.cases = new List<StIfCase>();
        }

        /// <summary>
        /// Returns the live list, so adding a branch here changes Count and the indexer at once.
        /// </summary>
        public IList<StIfCase> Cases {
            get { return this.cases; }
        }

        public int Count {
            get { return this.cases.Count(); }
        }
        public IStIfCase this[int id] {
            get {
                if (id < 0 || id >= this.Count) {
                    return null;
                }
                return this.cases[id];
            }
        }

        public override void ForEach(Action<IStObject> action) {
            base.ForEach(action);
            cases.ForEach(action);
        }
    }
}
