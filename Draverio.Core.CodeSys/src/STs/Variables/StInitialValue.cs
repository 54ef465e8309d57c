/*
 * Holds a single initial-value expression; the array, round and skip forms derive from it and
 * inherit this Expr alongside their own data.
 */
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<初期値指定>>
    /// </summary>
    public class StInitialValue: StObject, IStInitialValue
    {
        // 式
        private IStExpr expr;

        /// <summary>
        /// %exprを参照
        /// </summary>
        public IStExpr Expr
        {
            get => this.expr;
            set => this.expr = value;
        }
    }
}
