/*
 * Holds a parenthesized initial value as an ordered list of member-name and expression pairs, such
 * as those for a function block's members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<()形式による初期値指定 - ファンクションブロックの初期値>>
    /// </summary>
    public class StInitialRound: StInitialValue, IStInitialRound
    {
        private List<StInitialMember> items;

        public StInitialRound()
        {
            this.items = new List<StInitialMember>();
        }

        /// <summary>
        /// 初期値のリスト
        /// </summary>
        public IList<StInitialMember> Items => this.items;

        /// <summary>
        /// 初期値の個数
        /// </summary>
        public int Count => this.items.Count();

        /// <summary>
        /// 変数要素の初期値を取得する
        /// </summary>
        /// <param name="id">添え字</param>
        /// <returns>添え字が有効：IStInitialMember 無効: null</returns>
        public IStInitialMember this[int id] =>
            this.Test(id) ? this.items[id] : null;

        /// <summary>
        /// Accepts 0 to Count-1; any other id makes the indexer return null, so callers must check
        /// for null.
        /// </summary>
        private bool Test(int id)
        {
            return 0 <= id && id < this.Count;
        }
    }
}
