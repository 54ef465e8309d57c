/*
 * Represents an operator expression as one operator applied to a list of operand children, and
 * builds that tree from a flat list of operands and the operators between them. Build finds the
 * loosest operator by GetPriority and splits the operands at its last run. BuildChild then
 * recurses into each part, returning a bare operand when a part holds only one. Lookups by text
 * offset first apply pending DownMove shifts and then binary-search the children, as GBlock does.
 */
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.GCode.Primaries
{
    public class GExpr : GObject, IGExpr
    {
        private Enum_GOperator oper;
        private List<IGObject> items = new List<IGObject>();
        /// <summary>
        /// Lower numbers bind more loosely: logical operators 0, comparisons 1, additive 2,
        /// multiplicative 3 and POW 4. Any other operator gets -1, so Build splits at it before any
        /// of these.
        /// </summary>
        public static int GetPriority(Enum_GOperator oper)
        {
            switch (oper)
            {
                case Enum_GOperator.OR:
                case Enum_GOperator.XOR:
                case Enum_GOperator.AND:
                    return 0;
                case Enum_GOperator.NE:
                case Enum_GOperator.LE:
                case Enum_GOperator.GE:
                case Enum_GOperator.LT:
                case Enum_GOperator.GT:
                case Enum_GOperator.EQ:
                    return 1;
                case Enum_GOperator.PLUS:
                case Enum_GOperator.MINUS:
                    return 2;
                case Enum_GOperator.STAR:
                case Enum_GOperator.SLASH:
                case Enum_GOperator.MOD:
                    return 3;
                case Enum_GOperator.POW:
                    return 4;
                default:
                    return -1;
            }
        }
        public Enum_GOperator Operator { get { return this.oper; } set { this.oper = value; } }
        public IList<IGObject> Items { get { return this.items; } }
        public int Count { get { return this.items.Count(); } }
        public IGObject this[int id]
        {
            get
            {
                if (id < 0 || id >= Count) return null;
                return this.items[id];
            }
        }
        public override string ToString()
        {
            return string.Format("GExpr({0})[{1}]", this.oper, this.Count);
        }
        /// <summary>
        /// opers[i] is the operator between _items[i] and _items[i+1], so count items use count-1
        /// operators from opers[start]. Splits at every occurrence of the last run of one loosest
        /// operator: a*b+c*d+e gives PLUS with children a*b, c*d and e, and a-b+c gives PLUS with
        /// children a-b and c, so operators of equal priority apply from left to right.
        /// </summary>
        public void Build(IList<GObject> _items, IList<Enum_GOperator> opers, int start, int count)
        {
            this.items.Clear();
            // No operands leave the expression empty; a single operand becomes its only child.
            if (count == 0) return;
            if (count == 1)
            {
                this.items.Add(BuildChild(_items, opers, start, count));
                return;
            }
            // The run starts with the first operator. The loop stops at start + count - 2, the
            // last operator between these operands.
            List<int> lastoperindics = new List<int> { start };
            int priomost = GetPriority(opers[start]);
            int mid = start;
            for (int i = start + 1; i < start + count - 1; i++)
            {
                // A looser operator discards the run found so far and starts a new one.
                if (GetPriority(opers[i]) < priomost)
                {
                    priomost = GetPriority(opers[i]);
                    lastoperindics.Clear();
                    lastoperindics.Add(i);
                }
                else if (GetPriority(opers[i]) == priomost)
                {
                    // A different operator of equal priority starts a new run, and what stands
                    // before it becomes the first child.
                    if (opers[i] != opers[lastoperindics[0]])
                    {
                        lastoperindics.Clear();
                    }
                    lastoperindics.Add(i);
                }
            }
            if (lastoperindics.Count() > 0)
                this.oper = opers[lastoperindics[0]];
            // Operator i follows operand i, so each split index ends a child at that operand and
            // the next child starts after it; e.g. a*b+c*d+e splits at indices 1 and 3 into
            // operands 0 to 1 and 2 to 3.
            foreach (int index in lastoperindics)
            {
                items.Add(BuildChild(_items, opers, mid, index - mid + 1));
                mid = index + 1;
            }
            // The operands after the last split form the final child, which is e in the example
            // above.
            if (mid < start + count)
                items.Add(BuildChild(_items, opers, mid, start + count - mid));
        }
        /// <summary>
        /// Returns a single operand itself. Otherwise it wraps operands start to start + count - 1
        /// in a new GExpr, whose text span runs from the first operand's start to the last
        /// operand's end, and builds that GExpr recursively.
        /// </summary>
        private GObject BuildChild(IList<GObject> _items, IList<Enum_GOperator> opers, int start, int count)
        {
            if (count == 1) return _items[start];
            GExpr expr = new GExpr();
            expr.Line = _items[start].Line;
            expr.Column = _items[start].Column;
            expr.TextOffset = _items[start].TextOffset;
            expr.TextLength = _items[start + count - 1].TextOffset + _items[start + count - 1].TextLength
                - expr.TextOffset;
            expr.Build(_items, opers, start, count);
            return expr;
        }
        /// <summary>
        /// Pushes the pending line and offset shift into each direct child GObject, then clears it.
        /// </summary>
        public override void DownMove()
        {
            base.DownMove();
            if (this.DownMoveLine == 0 && this.DownMoveTextOffset == 0) return;
            foreach (IGObject item in this.items)
            {
                if (item is GObject)
                    ((GObject)item)._DownMove(this.DownMoveLine, this.DownMoveTextOffset);
            }
            this.DownMoveLine = 0;
            this.DownMoveTextOffset = 0;
        }
        /// <summary>
        /// Binary search over the children by text offset, as in GBlock; returns -1 when no child
        /// contains start.
        /// </summary>
        public int GetContainsIndex(int start)
        {
            this.DownMove();
            int i = 0, j = Count - 1;
            while (i + 1 < j)
            {
                int mid = (i + j) >> 1;
                IGObject obj = this[mid];
                if (obj.Contains(start))
                    return mid;
                if (start < obj.TextOffset) j = mid - 1;
                else if (start >= obj.TextOffset + obj.TextLength) i = mid + 1;
            }
            if (i >= 0 && i < Count && this[i].Contains(start)) return i;
            if (j >= 0 && j < Count && this[j].Contains(start)) return j;
            return -1;
        }
        public IGObject GetContains(int start)
        {
            return this[this.GetContainsIndex(start)];
        }
        public override IGObject GetObject(int start)
        {
            return this.GetContains(start)?.GetObject(start) ?? base.GetObject(start);
        }
        public override IGObject GetObject(int start, Type type)
        {
            return this.GetContains(start)?.GetObject(start, type) ?? base.GetObject(start, type);
        }
        /// <summary>
        /// Visits the children covering start to start + count - 1, falling back to the first or
        /// last child when an end hits none.
        /// </summary>
        public override void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
            base.GetRelateds(list, obj, start, count);
            int left = this.GetContainsIndex(start), right = this.GetContainsIndex(start + count - 1);
            if (left < 0) left = 0;
            if (right < 0) right = Count - 1;
            for (int index = left; index <= right; index++)
            {
                this[index]?.GetRelateds(list, obj, start, count);
            }
        }
        /// <summary>
        /// Uses the same child range and fallback as GetRelateds.
        /// </summary>
        public override void GetErrors(IList<IGObject> list, int start, int count)
        {
            base.GetErrors(list, start, count);
            int left = this.GetContainsIndex(start), right = this.GetContainsIndex(start + count - 1);
            if (left < 0) left = 0;
            if (right < 0) right = Count - 1;
            for (int index = left; index <= right; index++)
            {
                this[index]?.GetErrors(list, start, count);
            }
        }
    }
}
