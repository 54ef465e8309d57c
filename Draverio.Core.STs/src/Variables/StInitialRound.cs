/*
 * Holds the entries of a parenthesised initialiser as an ordered list of StInitialMember items,
 * alongside the Expr inherited from StInitialValue. Items exposes the live list, so entries added
 * there are counted by Count and reachable through the indexer.
 */
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个小括弧内的初始化。
    /// </summary>
    public class StInitialRound : StInitialValue, IStInitialRound
    {

        private List<StInitialMember> items;

        /// <summary>
        /// 获取各初始化赋值项目。
        /// </summary>
        public IList<StInitialMember> Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// 获取初始化赋值项目个数。
        /// </summary>
        public Int32 Count
        {
            get
            {
                return items.Count();
            }
        }

        /// <summary>
        /// 按照编号获取一个初始化赋值项目。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IStInitialMember this[Int32 id]
        {
            get
            {
                // An index outside 0..Count-1 returns null rather than throwing, as the other
                // indexers in these classes do.
                if (id < 0 || id >= Count)
                    return null;
                return items[id];
            }
        }

        /// <summary>
        /// 使用核心对象初始化对象。
        /// </summary>
        /// <param name="_core">核心对象。</param>
        public StInitialRound(IStCore _core) : base(_core)
        {
            items = new List<StInitialMember>();
        }
    }
}
