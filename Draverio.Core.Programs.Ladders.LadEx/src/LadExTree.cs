/*
 * A named tree node for the ladder extension menu that can carry an optional data object. It holds
 * a constant-length flag, which starts true, and a list of child nodes. Through IQList it gives
 * read-only, index-based access to those children, while Children exposes the list itself for
 * building the tree.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs
{
    /// <summary>
    /// 梯形图树形菜单。
    /// </summary>
    public class LadExTree : ILadExTree, IQList<ILadExTree>
    {
        private string name;
        private object data;
        private bool isconstlength;
        /// <summary>
        /// Typed as LadExTree, not the interface, so Children can return it directly.
        /// </summary>
        private List<LadExTree> children;

        /// <summary>
        /// 初始化梯形图树形菜单。
        /// </summary>
        /// <param name="_name">名称。</param>
        /// <param name="_data">菜单对应的数据。</param>
        /// <summary>
        /// 初始化不带数据的梯形图树形菜单。
        /// </summary>
        public LadExTree(string _name) : this(_name, null) { }

        /// <summary>
        /// Children start empty and IsConstLength starts true, so callers must clear it explicitly
        /// when a node has variable length.
        /// </summary>
        public LadExTree(string _name, object _data)
        {
            name = _name;
            data = _data;
            isconstlength = true;
            children = new List<LadExTree>();
        }

        #region ILadExTree 成员

        public string Name
        {
            get { return name; }
        }

        public object Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public bool IsConstLength
        {
            get
            {
                return isconstlength;
            }
            set
            {
                isconstlength = value;
            }
        }

        /// <summary>
        /// Returns the live list, so nodes added here show up at once in Count and the indexer.
        /// </summary>
        public IList<LadExTree> Children
        {
            get { return children; }
        }
        #endregion


        #region IQList<ILadExTree> 成员

        public int Count
        {
            get { return children.Count(); }
        }

        public ILadExTree this[int id]
        {
            get
            {
                // Out-of-range ids return null instead of throwing. For example, with Count 2, ids
                // -1 and 2 both give null.
                if (id < 0 || id >= Count) return null;
                return children[id];
            }
        }
        #endregion
    }
}
