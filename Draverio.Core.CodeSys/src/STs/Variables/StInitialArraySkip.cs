/*
 * Initial-value entry that carries only a count in SkipCount; nothing here reads or checks it, so
 * a zero or negative count is kept as set.
 */
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// 配列下限の添え字の位置に存在する値
    /// </summary>
    public class StInitialArraySkip: StInitialValue, IStInitialArraySkip
    {
        //@null

        /// <summary>
        /// 数字を読み取った個数
        /// </summary>
        private int skipcount;



        /// <summary>
        /// 数字を読み取った個数
        /// </summary>
        public int SkipCount
        {
            set => this.skipcount = value;
            get => this.skipcount;
        }
    }
}
