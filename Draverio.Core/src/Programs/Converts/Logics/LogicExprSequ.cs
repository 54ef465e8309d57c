/*
 * Flattens a logic expression tree into the left-to-right list of its leaf expressions and answers
 * layout questions about any contiguous run of those leaves. The constructor records the node
 * where each pair of neighbouring leaves splits, and the child index where the right-hand leaf's
 * branch starts. _Measure turns a leaf range start..end into a series of (node, first child, last
 * child) ranges, innermost first. Every ladder, statement-list and block method folds a callback
 * over that series, carrying running sizes or a partly built block from one range to the next.
 * MeasureLad and MeasureStl measure the whole root first so the child sizes read by their
 * callbacks are current.
 */
namespace Draverio.Core.Programs.Converts.Logics
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Draverio.Common.Collection;
    using Draverio.Common.Programs.Converts.Logics;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.FBDs;
    using Draverio.Common.Programs.STLs;
    using Draverio.Common.Programs.Converts.FBDs;
    using Draverio.Core.Programs.Converts.FBDs;
    
    public class LogicExprSequ : ILogicExprSequ, IQList<ILogicExpr>
    {
        #region Property

        /// <summary>
        /// Leaf expressions (Count 0) in depth-first, left-to-right order; Count and the indexer
        /// are based on this list.
        /// </summary>
        private List<ILogicExpr> items;
        /// <summary>
        /// opers[k] is the node where the branches holding leaf k and leaf k+1 split, so this list
        /// has one entry fewer than items.
        /// </summary>
        private List<ILogicExpr> opers;
        /// <summary>
        /// nexts[k] is the child index of opers[k] whose subtree begins with leaf k+1.
        /// </summary>
        private List<int> nexts;
        private LogicNet parent;
        private ILogicExpr root;

        public LogicExprSequ(ILogicExpr _root)
        {
            root = _root;
            // root.Parent must be a LogicNet; the cast throws otherwise.
            parent = (LogicNet)root.Parent;
            items = new List<ILogicExpr>();
            opers = new List<ILogicExpr>();
            nexts = new List<int>();

            // Explicit stack walk instead of recursion; each entry pairs a node with the child
            // index to resume at.
            List<ILogicExpr> stackexprs = new List<ILogicExpr>();
            List<int> stackindexs = new List<int>();
            ILogicExpr expr = root;
            int index = 0;
            while (expr != null)
            {
                if (index < expr.Count)
                {
                    // Only the first descent after a new leaf is recorded, which is the split node
                    // between that leaf and the next; deeper descents into child 0 are skipped
                    // because opers has caught up. Example: And(Or(a, b), c) gives items a, b, c,
                    // opers Or, root and nexts 1, 1.
                    if (opers.Count() < items.Count())
                    {
                        opers.Add(expr);
                        nexts.Add(index);
                    }
                    stackexprs.Add(expr);
                    // Storing index + 1 makes popping back continue with the next sibling.
                    stackindexs.Add(index + 1);
                    expr = expr[index];
                    index = 0;
                    continue;
                }
                else
                {
                    // Nodes with children are only passed through, never added as items.
                    if (expr.Count == 0){ items.Add(expr); }
                    if (stackexprs.Count() == 0) { break; }
                    expr = stackexprs.LastOrDefault();
                    index = stackindexs.LastOrDefault();
                    stackexprs.RemoveAt(stackexprs.Count() - 1);
                    stackindexs.RemoveAt(stackindexs.Count() - 1);
                    continue;
                }
            }
        }

        public void Dispose()
        {
            items?.Clear();
            opers?.Clear();
            nexts?.Clear();
            root = null;
            parent = null;
            items = null;
            opers = null;
            nexts = null;
        }

        public override string ToString()
        {
            // Dispose leaves the lists null, so this guard keeps ToString usable afterwards.
            if (items == null || opers == null || nexts == null){ return "disposed"; }

            StringBuilder builder = new StringBuilder();
            // Each position prints the leaf, then the kind and child index of the following split;
            // the last leaf has no split after it, so it prints alone.
            for (int i = 0; i < Count; i++)
            {
                if (i < items.Count())
                {
                    builder.Append(items[i]);
                    builder.Append(" ");
                }
                if (i < opers.Count())
                {
                    builder.Append(opers[i].E);
                    builder.Append(" ");
                }
                if (i < nexts.Count())
                {
                    builder.Append(nexts[i]);
                    builder.Append(" ");
                }
            }
            return builder.ToString();
        }

        #endregion

        #region Get

        public LogicNet Parent { get { return parent; } }
        ILogicNet ILogicExprSequ.Parent { get { return Parent; } }
        public ILogicExpr Root { get { return root; } }

        public int Count { get { return items.Count(); } }
        public ILogicExpr this[int id]
        {
            get
            {
                // Out-of-range ids give null here, null from GetO and 0 from GetI, rather than
                // throwing.
                if (id < 0 || id >= items.Count()) { return null; }
                return items[id];
            }
        }
        public ILogicExpr GetO(int id)
        {
            if (id < 0 || id >= opers.Count()) { return null; }
            return opers[id];
        }
        public int GetI(int id)
        {
            if (id < 0 || id >= nexts.Count()) { return 0; }
            return nexts[id];
        }

        #endregion

        #region Ladder

        public ILadUnit GetFusionUnit(int tick, int start, int end)
        {
            // A leaf root has no split nodes, so only the single range 0..0 can be answered.
            if (root.Count == 0)
            {
                if (start == 0 && end == 0) { return root.GetFusionUnit(tick); }
                return null;
            }

            ILadUnit fusionunit = null;
            _Measure(start, end, (ILogicExpr e, int i0, int i1) =>
            {
                // Once a unit is found, later ranges are ignored; within a range children are
                // tried from last to first.
                if (fusionunit != null) { return; }
                for (int i = i1; i >= i0; i--)
                {
                    if (e[i] != null)
                    {
                        ILadUnit unit = e[i].GetFusionUnit(tick);
                        if (unit != null) { fusionunit = unit; }
                        if (fusionunit != null) { return; }
                    }
                }
            });
            return fusionunit;
        }

        /// <summary>
        /// Returns the first unit found scanning each range right to left, except that a special
        /// from an Or child at position 1 or later inside an And replaces it; sp receives the first
        /// special any child reports.
        /// </summary>
        public ILadUnit GetSpInstEffectBeforeOr(int start, int end, out ILadUnit sp)
        {
            sp = null;
            if (root.Count == 0)
            {
                if (start == 0 && end == 0) { return root.GetSpInstEffectBeforeOr(out sp); }
                // A leaf root outside range 0..0 still reports itself through sp when it is
                // special.
                if (root.IsSpecial()){ sp = root.V3GetLadUnit(); }
                return null;
            }

            ILadUnit fusionunit = null;
            ILadUnit foundsp = null;
            _Measure(start, end, (ILogicExpr e, int i0, int i1) =>
            {
                for (int i = i1; i >= i0; i--)
                {
                    if (e[i] != null)
                    {
                        ILadUnit stackfoundsp = null;
                        ILadUnit unit = e[i].GetSpInstEffectBeforeOr(out stackfoundsp);
                        if (fusionunit == null && unit != null) { fusionunit = unit; }
                        if (foundsp == null && stackfoundsp != null) { foundsp = stackfoundsp; }
                        if (stackfoundsp != null && i > 0 && e[i].E == Enum_ILogicExpr.Or && e.E == Enum_ILogicExpr.And){ fusionunit = stackfoundsp; }
                    }
                }
            });
            sp = foundsp;
            return fusionunit;
        }

        #endregion

        #region Measure

        /// <summary>
        /// Scratch stacks shared by every instance; they are cleared on each call that takes the
        /// start &gt; 0 path.
        /// </summary>
        private static List<ILogicExpr> _stack_expr = new List<ILogicExpr>();
        private static List<int> _stack_start = new List<int>();
        private static List<int> _stack_end = new List<int>();

        /// <summary>
        /// Ranges reach the callback innermost first, so a callback keeping running totals treats
        /// the part already covered as the left or upper neighbour of the next range. Example, root
        /// And(Or(a, b), c), start 1, end 2: expr0 is Or with index0 1, expr1 is root with index1
        /// 1, so the callback gets (Or, 1, 1) for b, then (root, 1, 1) for c.
        /// </summary>
        protected void _Measure(int start, int end, Action<ILogicExpr, int, int> callback)
        {
            if (start <= 0)
            {
                if (end >= Count - 1)
                {
                    if (callback != null) { callback(root, 0, root.Count - 1); }
                    return;
                }

                // Leaves 0..end are taken as the children of the split after end that come before
                // nexts[end]. Example with the tree above, start 0, end 1: the range is (root, 0,
                // 0), covering Or(a, b).
                ILogicExpr lastend = GetO(end);
                int index = GetI(end);
                if (callback != null) { callback(lastend, 0, index - 1); }
                return;
            }
            else
            {
                ILogicExpr expr0 = GetO(start - 1);
                ILogicExpr expr1 = (end >= Count - 1) ? root : GetO(end);
                int index0 = GetI(start - 1);
                int index1 = (end >= Count - 1) ? expr1.Count - 1 : GetI(end) - 1;
                _stack_expr.Clear();
                _stack_start.Clear();
                _stack_end.Clear();

                // Both ends fall under the same node, so one range is enough.
                if (expr0 == expr1) { if (callback != null) { callback(expr1, index0, index1); } return; }
                if (callback != null){ callback(expr0, index0, expr0.Count - 1); }
                // Walk from expr1 down its first-child chain to expr0; at each level child 0 holds
                // the part already covered, so the stacked ranges start at 1.
                while (expr1 != expr0)
                {
                    _stack_expr.Add(expr1);
                    _stack_start.Add(1);
                    _stack_end.Add(index1);

                    expr1 = expr1[0];
                    index1 = expr1.Count - 1;
                }
                // Reverse order reports deeper nodes before their ancestors.
                for (int i = _stack_expr.Count() - 1; i >= 0; i--) { if (callback != null){ callback(_stack_expr[i], _stack_start[i], _stack_end[i]); } }
            }
        }

        public void MeasureClear(int start, int end)
        {
            root.InvalidateMeasure();
        }

        public void MeasureLad(ILadNet ladnet, int start, int end, out int width, out int height)
        {
            int w0 = 0, h0 = 0, w1 = 0, h1 = 0;

            width = 0;
            height = 0;
            // Measuring the whole tree first makes every child's Width and Height current for the
            // callback.
            root.MeasureLad(ladnet, null);
            if (root.Count == 0)
            {
                if (start == 0 && end == 0) { width = root.Width; height = root.Height; }
                return;
            }

            _Measure(start, end, (ILogicExpr e, int i0, int i1) =>
            {
                // A range that starts mid-sequence and lands on an Or would split its branches, so
                // the net is flagged ConvertInvalid while sizing continues.
                if (start > 0 && e.E == Enum_ILogicExpr.Or && i0 <= i1) { parent.Error = new LogicError(Enum_ILogicError.ConvertInvalid); }

                w1 = w0;
                h1 = h0;
                // And places children beside the covered part: widths add, height is the tallest.
                // Or stacks them below it: heights add, width is the widest. Example, start 1, end
                // 2 over And(Or(a, b), c) with 1x1 leaves: (Or, 1, 1) gives 1x1, then (root, 1, 1)
                // gives 2x1.
                if (e.E == Enum_ILogicExpr.And)
                {
                    for (int i = i0; i <= i1; i++)
                    {
                        if (e[i] != null)
                        {
                            w1 += e[i].Width;
                            h1 = Math.Max(h1, e[i].Height);
                        }
                    }
                }
                else if (e.E == Enum_ILogicExpr.Or)
                {
                    for (int i = i0; i <= i1; i++)
                    {
                        if (e[i] != null)
                        {
                            h1 += e[i].Height;
                            w1 = Math.Max(w1, e[i].Width);
                        }
                    }
                }
                else if (e.E == Enum_ILogicExpr.Ex)
                {
                    // An Ex node cannot be split, so a range not covering all its children is
                    // flagged and the node's full size is used.
                    if (i0 > 0 || i1 + 1 < e.Count) { parent.Error = new LogicError(Enum_ILogicError.ConvertInvalid); }

                    w1 = e.Width;
                    h1 = e.Height;
                }

                w0 = w1;
                h0 = h1;
            });
            width = w0;
            height = h0;
        }

        public void MeasureFbd(IFbdNet fbdnet, int start, int end, out int width, out int height, ref IFbdSide side)
        {
            width = 0;
            height = 0;
        }

        public void MeasureStl(IStlNet stlnet, int start, int end, out int height)
        {
            int _height = 0;

            // Measuring first makes the heights summed below current.
            root.MeasureStl(stlnet, null);
            _Measure(start, end, (ILogicExpr e, int i0, int i1) =>
            {
                // Statement list height is the plain sum of the covered children, whatever the
                // operator.
                // A leaf root arrives with the empty range 0..-1, so its own height is used.
                if (e.Count == 0) { _height += e.Height; }
                for (int i = i0; i <= i1; i++){ _height += e[i]?.Height ?? 0; }
            });
            height = _height;
        }

        #endregion

        #region Arrange

        public void ArrangeLad(ILadNet ladnet, int start, int end, int x, int y, int width, int height)
        {
            int w0 = 0, h0 = 0, w1 = 0, h1 = 0;
            
            if (root.Count == 0)
            {
                if (start == 0 && end == 0) { root.ArrangeLad(ladnet, null, x, y); }
                return;
            }

            // Uses the same fold as MeasureLad, placing each child at the running offset from x,
            // y.
            _Measure(start, end, (ILogicExpr e, int i0, int i1) =>
            {
                w1 = w0;
                h1 = h0;
                if (e.E == Enum_ILogicExpr.And)
                {
                    for (int i = i0; i <= i1; i++)
                    {
                        if (e[i] != null)
                        {
                            e[i].ArrangeLad(ladnet, e, x + w1, y);
                            w1 += e[i].Width;
                            h1 = Math.Max(h1, e[i].Height);
                        }
                    }
                }
                else if (e.E == Enum_ILogicExpr.Or)
                {
                    ILogicExpr lastvalid = null;
                    for (int i = i0; i <= i1; i++)
                    {
                        if (e[i] != null)
                        {
                            lastvalid = e[i];
                            e[i].ArrangeLad(ladnet, e, x, y + h1);
                            h1 += e[i].Height;
                            w1 = Math.Max(w1, e[i].Width);
                        }
                    }
                    // Vertical rails join the Or's top row to the top row of its last branch: at x
                    // - 1 on the left when x > 0, and at the right edge x + w1 - 1.
                    if (lastvalid != null && h1 - lastvalid.Height > 0){ if (x > 0) { ladnet.SetV(x - 1, y, y + h1 - lastvalid.Height); } ladnet.SetV(x + w1 - 1, y, y + h1 - lastvalid.Height); }
                    // Rewinding to the Or's first row lets the second pass walk the same branch
                    // rows as the first.
                    h1 = h0;
                    for (int i = i0; i <= i1; i++)
                    {
                        if (e[i] != null)
                        {
                            // A branch narrower than the Or gets a horizontal line on its top row
                            // out to the common right edge.
                            if (e[i].Width < w1){ ladnet.SetH(y + h1, x + e[i].Width, x + w1); }
                            h1 += e[i].Height;
                        }
                    }
                }
                else if (e.E == Enum_ILogicExpr.Ex)
                {
                    // Ex is placed as one unit, with itself as parent.
                    e.ArrangeLad(ladnet, e, x, y);
                    w1 = e.Width;
                    h1 = e.Height;
                }
                
                w0 = w1;
                h0 = h1;
            });
        }

        public void ArrangeFbd(IFbdNet fbdnet, int start, int end, int x, int y, int width, int height, ref IFbdSide side)
        {
        }

        public void ArrangeStl(IStlNet stlnet, int start, int end, int y, int height)
        {
            _Measure(start, end, (ILogicExpr e, int i0, int i1) =>
            {
                // A leaf arrives with an empty child range, so it arranges itself.
                if (e.Count == 0) { e.ArrangeStl(stlnet, e); }
                for (int i = i0; i <= i1; i++){ e[i]?.ArrangeStl(stlnet, e); }
            });
        }

        public IFbdBlock BuildFbdBlock(IFbdNet fbdnet, int start, int end, bool routed)
        {
            // Routed replaces Empty when requested; either block is returned as is for an empty
            // range.
            FbdBlock block = new FbdBlock(Enum_FbdBlock.Empty);
            if (routed) { block = new FbdBlock(Enum_FbdBlock.Routed); }

            if (start > end) { return block; }
            if (root.Count == 0) { return root.BuildFbdBlock(fbdnet, block); }

            _Measure(start, end, (ILogicExpr e, int i0, int i1) =>
            {
                // Each range extends the block built by the ranges before it, innermost first.
                if (e != null) { block = e.BuildFbdBlock(fbdnet, block, i0, i1) as FbdBlock; }
            });
            return block;
        }

        #endregion

    }
}
