/*
 * Holds an array-style initial value as an ordered list of element initial values, each of which
 * may be any IStInitialValue, including a nested array form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.CodeSys.Values;

namespace Draverio.Core.CodeSys.STs.Variables
{
    /// <summary>
    /// <<配列形式による初期値指定>>
    /// </summary>
    public class StInitialArray: StInitialValue, IStInitialArray
    {
        private List<IStInitialValue> items;



        public StInitialArray()
        {
            this.items = new List<IStInitialValue>();
        }

        /// <summary>
        /// 初期値のリスト
        /// </summary>
        public IList<IStInitialValue> Items => this.items;

        /// <summary>
        /// 初期値の個数
        /// </summary>
        public int Count => this.items.Count();

        /// <summary>
        /// 配列要素の初期値を取得する
        /// </summary>
        /// <param name="id">添え字</param>
        /// <returns>添え字が有効：IStInitialValue 無効: null</returns>
        public IStInitialValue this[int id] =>
            this.Test(id) ? this.items[id] : null;

        /// <summary>
        /// Accepts 0 to Count-1; any other id makes the indexer return null rather than throw.
        /// </summary>
        private bool Test(int id)
        {
            return 0 <= id && id < this.Count;
        }
    }
}
