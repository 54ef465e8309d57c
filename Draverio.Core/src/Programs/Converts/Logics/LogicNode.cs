/*
 * Represents one node of a logic net, holding its owning net, a numeric ID, two tick counters, an
 * expression and two edge lists: edges that end at the node and edges that start from it. Eat
 * merges another node into this one by pointing that node's edges at this node and taking them
 * into its own lists, so nodes can be collapsed while the edges stay connected. Dispose drops the
 * expression, empties and releases both lists and detaches the parent, after which BackEdges and
 * NextEdges return null.
 */
using System;
using System.Collections.Generic;

using Draverio.Common.Programs.Converts.Logics;

namespace Draverio.Core.Programs.Converts.Logics
{
    /// <summary>
    /// 逻辑节点
    /// </summary>
    public class LogicNode : ILogicNode, IDisposable
    {
        private LogicNet parent;
        private int id;
        private int tick0;
        private int tick1;
        /// <summary>
        /// Edges whose To is this node, as Eat keeps them; BackEdges hands out this same list
        /// rather than a copy.
        /// </summary>
        private List<ILogicEdge> backedges;
        /// <summary>
        /// Edges whose From is this node; NextEdges returns this same list, so callers edit it
        /// directly.
        /// </summary>
        private List<ILogicEdge> nextedges;
        private ILogicExpr expr;

        /// <summary>
        /// 新建逻辑节点
        /// </summary>
        public LogicNode(LogicNet _parent)
        {
            parent = _parent;
            id = 0;
            backedges = new List<ILogicEdge>();
            nextedges = new List<ILogicEdge>();
            tick0 = 0;
            tick1 = 0;
            // Goes through the Expr setter, so the first assignment follows the same _SetExpr path
            // as later ones.
            Expr = null;
        }

        public void Dispose()
        {
            Expr = null;
            // The null checks let a second Dispose call pass without throwing, since the first
            // sets both lists to null.
            if (backedges != null)
                backedges.Clear();
            if (nextedges != null)
                nextedges.Clear();
            parent = null;
            backedges = null;
            nextedges = null;
            tick0 = 0;
            tick1 = 0;
        }

        public override string ToString()
        {
            // Yields, for example, "LogicNode:7" for a node whose ID is 7.
            return string.Format("LogicNode:{0}",
                id);
        }

        /// <summary>
        /// 结点
        /// </summary>
        public LogicNet Parent
        {
            get
            {
                return parent;
            }
        }
        ILogicNet ILogicNode.Parent
        {
            get
            {
                return Parent;
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// 时间1
        /// </summary>
        public int Tick0
        {
            get
            {
                return tick0;
            }
            set
            {
                tick0 = value;
            }
        }

        /// <summary>
        /// 时间2
        /// </summary>
        public int Tick1
        {
            get
            {
                return tick1;
            }
            set
            {
                tick1 = value;
            }
        }

        /// <summary>
        /// 返回边
        /// </summary>
        public IList<ILogicEdge> BackEdges
        {
            get
            {
                return backedges;
            }
        }

        /// <summary>
        /// 出去的边
        /// </summary>
        public IList<ILogicEdge> NextEdges
        {
            get
            {
                return nextedges;
            }
        }

        /// <summary>
        /// 表达式
        /// </summary>
        public ILogicExpr Expr
        {
            get
            {
                return expr;
            }
            set
            {
                _SetExpr(value);
            }
        }
        /// <summary>
        /// The only place the expression field is written; the constructor and Dispose both reach
        /// it through Expr.
        /// </summary>
        protected void _SetExpr(ILogicExpr value)
        {
            expr = value;
        }

        /// <summary>
        /// 吃掉
        /// </summary>
        public void Eat(ILogicNode that)
        {
            // The absorbed node's outgoing edges are re-anchored to start here and its incoming
            // edges to end here before the lists are appended, so the moved edges already point at
            // this node when they join its lists.
            foreach (ILogicEdge ie in that.NextEdges)
            {
                ie.From = this;
            }
            foreach (ILogicEdge ie in that.BackEdges)
            {
                ie.To = this;
            }
            // The same edge objects are added, not copies, and the other node's own lists are left
            // as they were.
            nextedges.AddRange(that.NextEdges);
            backedges.AddRange(that.BackEdges);
        }
    }
}
