namespace Draverio.Core.STs.Logics {
    using Draverio.Common.Properties;
    using Draverio.Common.Programs.STs;
    using Draverio.Core.STs.Expressions;
    using Draverio.Core.STs.Variables;

    /// <summary>
    /// This is a class or struct for storing ST object strunct
    /// ST対象構造体を保持する為のクラス或いは構造体
    /// </summary>
    public class StWhile : StIfCase, IStWhile {

        /// <summary>
        /// Counts as a loop for StControl, which lets BREAK and CONTINUE appear inside its body.
        /// </summary>
        public StWhile(IStCore _core)
            : base(_core) {
        }

        IStObject IStWhile.Condition {
            get { return Condition; }
            set { Condition = (StObject)value; }
        }
    }
}
