/*
 * Pairs a member name with the expression that initializes it, one entry of a round-bracket
 * initial value; both start null and are stored without checks.
 */
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<変数要素への初期値指定>> 
    /// </summary>
    public class StInitialMember : StObject, IStInitialMember
    {
        // @name
        IStName name;

        // @expr
        IStExpr expr;

        /// <summary>
        /// 名前
        /// </summary>
        public IStName Name
        {
            get => this.name;
            set => this.name = value;
        }

        /// <summary>
        /// 式
        /// </summary>
        public IStExpr Expr
        {
            get => this.expr;
            set => this.expr = value;
        }
    }
}
