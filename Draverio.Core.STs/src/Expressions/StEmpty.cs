namespace Draverio.Core.STs.Expressions {
    using Draverio.Common.Properties;
    using Draverio.Common.Programs.STs;
    using Draverio.Core.STs.Variables;

    /// <summary>
    /// This is a class or struct for storing ST object strunct
    /// ST対象構造体を保持する為のクラス或いは構造体
    /// </summary>
    public class StEmpty : StExpr {

        /// <summary>
        /// Stands for an empty statement or expression; callers check IsEmpty and skip it.
        /// </summary>
        public StEmpty(IStCore _core) : base(_core) {
        }

        public override bool IsEmpty() {

            return true;
        }
    }
}
