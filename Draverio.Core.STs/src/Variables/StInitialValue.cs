/*
 * Holds one initial value as a single expression and serves as the base of StInitialRound and
 * StInitialArraySkip. StVariableDeclear reads Expr when it checks that an initial value fits the
 * declared type.
 */
using Draverio.Common.Programs.STs;
using Draverio.Common.Properties;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个初始值。
    /// </summary>
    public class StInitialValue : StObject, IStInitialValue
    {

        private IStExpr expr;

        /// <summary>
        /// 获取或设置初始化表达式。
        /// </summary>
        public IStExpr Expr
        {
            get
            {
                return expr;
            }
            set
            {
                expr = value;
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StInitialValue(IStCore _core) : base(_core)
        {
        }
    }
}
