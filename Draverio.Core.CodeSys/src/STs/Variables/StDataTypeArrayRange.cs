/*
 * Holds the lower and upper index expressions of one array range; they are stored as expressions
 * and not evaluated or compared here, so a maximum below the minimum is kept as given.
 */
using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<配列の範囲指定 (index変数を用いて配列の配置を変換しているところ)>>
    /// </summary>
    public class StDataTypeArrayRange: StObject, IStDataTypeArrayRange
    {
        // 添え字の最小値
        IStExpr min;

        // 添え字の最大値
        IStExpr max;



        /// <summary>
        /// <<添え字の最小値>>
        /// </summary>
        public IStExpr Min
        {
            get => this.min;
            set => this.min = value;
        }

        /// <summary>
        /// <<添え字の最大値>>
        /// </summary>
        public IStExpr Max
        {
            get => this.max;
            set => this.max = value;
        }
    }
}
