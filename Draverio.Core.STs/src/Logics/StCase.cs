/*
 * Models a CASE statement as a selector value plus an ordered list of StCaseOf branches. The
 * indexer returns null instead of throwing for an index out of range. ForEach visits the base,
 * then the selector if it is set, then each branch in list order.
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
    public class StCase : StObject, IStCase {

        protected StObject entervalue;
        protected List<StCaseOf> cases;

        public StCase(IStCore _core) : base(_core) {
            this.entervalue = null;
            this.cases = new List<StCaseOf>();
        }

        public StObject EnterValue {
            get { return entervalue; }
            set { entervalue = value; }
        }
        IStObject IStCase.EnterValue {
            get { return EnterValue; }
            set { EnterValue = (StObject)value; }
        }
        /// <summary>
        /// Returns the live list, so branches added here show up at once in Count and the indexer.
        /// </summary>
        public IList<StCaseOf> Cases {
            get { return cases; }
        }

        public int Count {
            get { return this.cases.Count(); }
        }
        public IStCaseOf this[int id] {
            get {
                if (id < 0 || id >= this.Count) {
                    return null;
                }
                return this.cases[id];
            }
        }
        public override void ForEach(Action<IStObject> action) {
            base.ForEach(action);
            // A null selector is skipped rather than passed to the action.
            if (entervalue != null) {
                action(entervalue);
            }
            cases.ForEach(action);
        }
    }
}
