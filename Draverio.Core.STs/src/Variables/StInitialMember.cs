/*
 * Pairs a member name with the expression that initialises it, as one entry of the list held by
 * StInitialRound. Both references are simply stored and returned. Nothing here checks that the
 * name exists or that the expression's type fits.
 */
using Draverio.Common.Programs.STs;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个初始化赋值项目。
    /// </summary>
    public class StInitialMember : StObject, IStInitialMember
    {

        private IStName name;
        private IStExpr expr;

        /// <summary>
        /// 获取或设置变量的名称。
        /// </summary>
        public IStName Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// 获取或设置初始化值表达式。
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
        public StInitialMember(IStCore _core) : base(_core)
        {
        }
    }
}
