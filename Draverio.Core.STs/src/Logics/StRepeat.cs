namespace Draverio.Core.STs.Logics {
    using Draverio.Common.Properties;
    using Draverio.Common.Programs.STs;
    using Draverio.Core.STs.Expressions;
    using Draverio.Core.STs.Variables;

    /// <summary>
    /// This is a class or struct for storing ST object strunct
    /// ST対象構造体を保持する為のクラス或いは構造体
    /// </summary>
    public class StRepeat : StWhile, IStRepeat {

        /// <summary>
        /// REPEAT reuses the WHILE shape; only the interface tells them apart, and StControl uses
        /// that to find loops.
        /// </summary>
        public StRepeat(IStCore _core)
            : base(_core) {
        }

        IStObject IStRepeat.Condition {
            get { return Condition; }
            set { Condition = (StObject)value; }
        }
    }
}
