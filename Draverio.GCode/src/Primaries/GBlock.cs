/*
 * Holds a sequence of parsed G-code objects and can fold a flat sequence into nested blocks, each
 * opened by a head statement and closed by its matching tail. Archive walks the items with an
 * explicit stack, packages each matched head-to-tail run into a new GBlock through Package, and
 * records the ELSEIF/ELSE split points of an IF…ENDIF block. Change reacts to a text edit in one
 * of two ways: it hands the edit to a single child block that encloses it, or it re-parses the
 * affected lines and shifts the later children. Position shifts for descendants wait in
 * DownMoveLine and DownMoveTextOffset until DownMove pushes them down, which happens before any
 * lookup by text offset.
 */
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.GCode.Primaries
{
    public class GBlock : GObject, IGBlock
    {
        public static GObject Package(IGO head, IGO tail, IList<IGObject> list, int start, int count)
        {
            GBlock o = new GBlock();

            o.Line = head.Line;
            o.LineHeight = tail.Line + tail.LineHeight - head.Line;
            o.Column = head.Column;
            o.TextOffset = head.TextOffset;
            o.TextLength = tail.TextOffset + tail.TextLength - head.TextOffset;

            o.items.Clear();
            o.items.Add(head);
            for (int index = start; index < start + count; index++) o.items.Add(list[index]);
            o.items.Add(tail);

            return o;
        }

        /// <summary>
        /// Returns the index in heads of the newest head that IsHeadOf the given object, or -1 when
        /// the object is not an IGO or cannot close a block. The search runs from the end so that
        /// the innermost open head wins.
        /// </summary>
        private static int GetIndexOfHead(IGObject maybetail, List<IGO> heads, List<int> headindics)
        {
            if (!(maybetail is IGO)) return -1;
            IGO igo = (IGO)maybetail;
            if (!igo.CanTail()) return -1;
            for (int num = heads.Count() - 1; num >= 0; num -= 1)
            {
                IGO head = heads[num];
                int headindic = headindics[num];
                if (head.IsHeadOf(igo)) return num;
            }
            return -1;
        }
        public IList<IGObject> Items { get { return this.items; } }
        /// <summary>
        /// Indices into Items of the ELSEIF/ELSE branches that Archive finds for an IF…ENDIF block.
        /// </summary>
        public IList<int> SpIndics { get { return this.spindics; } }
        private List<IGObject> items = new List<IGObject>();
        private List<int> spindics = new List<int>();
        /// <summary>
        /// Non-null only when there are at least two items, the first and last are both IGO, and
        /// the first IsHeadOf the last; Tail mirrors this with IsTailOf.
        /// </summary>
        public IGO Head
        {
            get
            {
                if (this.items.Count() < 2) return null;
                IGO head = this.items.FirstOrDefault() as IGO;
                IGO tail = this.items.LastOrDefault() as IGO;
                if (head == null) return null;
                if (tail == null) return null;
                if (!head.IsHeadOf(tail)) return null;
                return head;
            }
        }
        public IGO Tail
        {
            get
            {
                if (this.items.Count() < 2) return null;
                IGO head = this.items.FirstOrDefault() as IGO;
                IGO tail = this.items.LastOrDefault() as IGO;
                if (head == null) return null;
                if (tail == null) return null;
                if (!tail.IsTailOf(head)) return null;
                return tail;
            }
        }
        public int Count { get { return this.items.Count(); } }
        public IGObject this[int id]
        {
            get
            {
                // Out-of-range ids, including the -1 that GetContainsIndex returns, give null
                // instead of throwing.
                if (id < 0 || id >= Count) return null;
                return this.items[id];
            }
        }
        public override string ToString()
        {
            if (Head != null && Tail != null)
                return string.Format("{0}[{1}]{2}", Head.E, this.Count, Tail.E);
            return string.Format("GBlock[{0}]", this.Count);
        }
        /// <summary>
        /// Copies the base state and, when that is another GBlock, replaces this block's items with
        /// the same item references that block holds.
        /// </summary>
        public override void Load(GObject that)
        {
            base.Load(that);
            if (!(that is GBlock)) return;
            GBlock _that = (GBlock)that;
            this.items.Clear();
            foreach (IGObject item in _that.Items)
            {
                this.items.Add(item);
            }
        }

        /// <summary>
        /// Updates the block after an edit at start, where count old characters became count +
        /// delta new ones. text is the edited text, while the children still carry their old
        /// offsets.
        /// </summary>
        public override void Change(IList<char> text, int start, int count, int delta)
        {
            base.Change(text, start, count, delta);
            
            // Widens the edit to whole lines: back to just after the previous newline, and forward
            // in the new text to the next carriage return or newline.
            while (start - 1 >= 0 && text[start - 1] != '\n')
            {
                start -= 1;
                count += 1;
            }
            while (start + count + delta < text.Count && (text[start + count + delta] != '\r' && text[start + count + delta] != '\n'))
            {
                count += 1;
            }

            // Narrows [left, right] from both ends, skipping children that lie wholly before or
            // wholly after the edited range, so that only the children the edit touches remain; if
            // it touches none, the loop ends with left > right.
            int left = 0, right = Count - 1;
            while (left <= right)
            {
                IGObject item1 = this.items[left];
                IGObject item2 = this.items[right];
                if (item1.TextOffset + item1.TextLength <= start)
                {
                    left += 1;
                    continue;
                }
                if (item2.TextOffset >= start + count) { right -= 1; continue; }
                break;
            }
            while (left - 1 >= 0 && this.items[left - 1] is IGSyntaxError) left -= 1;
            while (right + 1 < this.items.Count() && this.items[right + 1] is IGSyntaxError) right += 1;
            // Syntax errors next to the touched children were pulled in just above so that they
            // get re-parsed as well. When exactly one child, a block, encloses the whole widened
            // range, the edit is passed down to it, and only the later siblings are shifted, by
            // its line change and by delta.
            if (left == right && this.items[left] is GBlock && this.items[left].TextOffset <= start && start + count <= this.items[left].TextOffset + this.items[left].TextLength)
            {
                GBlock o = (GBlock)this.items[left];
                int oldLineHeight = o.LineHeight;
                o.Change(text, start, count, delta);
                int deltaLineHeight = o.LineHeight - oldLineHeight;

                this.LineHeight += deltaLineHeight;
                this.TextLength += delta;
                for (int i = right + 1; i < this.items.Count(); i++)
                {
                    IGObject obj = this.items[i];
                    // Later siblings move now, and their DownMove fields collect the same shift
                    // for their own descendants, which DownMove applies later.
                    obj.Line += deltaLineHeight;
                    obj.TextOffset += delta;
                    obj.DownMoveLine += deltaLineHeight;
                    obj.DownMoveTextOffset += delta;
                }
                return;
            }
            // Otherwise children outside [left, right] are kept and everything between them is
            // parsed again from the text, so the region grows to the whole of each child it
            // touches and to whole lines, until it cuts no child and no line.
            while (true)
            {
                // Skipped while left > right, when the edit touched no child and only the line
                // widening below applies.
                if (left <= right)
                {
                    int regionEnd = Math.Max(start + count, this.items[right].TextOffset + this.items[right].TextLength);
                    start = Math.Min(start, this.items[left].TextOffset);
                    count = regionEnd - start;
                }
                while (start - 1 >= 0 && text[start - 1] != '\n') { start -= 1; count += 1; }
                while (start + count + delta < text.Count && text[start + count + delta] != '\r' && text[start + count + delta] != '\n') count += 1;
                // A block that begins or ends within a line keeps the rest of that line out.
                if (start < this.TextOffset) { count -= this.TextOffset - start; start = this.TextOffset; }
                count = Math.Min(count, this.TextOffset + this.TextLength - start);
                bool grown = false;
                // Any neighbour that now overlaps the region joins [left, right], and the loop
                // repeats until a pass adds none.
                while (left - 1 >= 0 && this.items[left - 1].TextOffset + this.items[left - 1].TextLength > start) { left -= 1; grown = true; }
                while (right + 1 < this.items.Count && this.items[right + 1].TextOffset < start + count) { right += 1; grown = true; }
                if (!grown) break;
            }
            // Children before left and after right survive unchanged; only the run between them is
            // replaced.
            IList<IGObject> headObjects = new List<IGObject>();
            IList<IGObject> tailObjects = new List<IGObject>();
            for (int i = 0; i < left; i++) headObjects.Add(this.items[i]);
            for (int i = right + 1; i < items.Count; i++) tailObjects.Add(this.items[i]);
            IGObject headLast = headObjects.LastOrDefault();
            IGObject tailFirst = tailObjects.FirstOrDefault();
            // Parsing starts at the last line of headLast, or at the block's first line, plus any
            // newlines between there and start.
            int headLine = this.Line;
            int from = this.TextOffset;
            if (headLast != null)
            {
                // headLast lies wholly before start, so its offsets and the text up to start are
                // the same before and after the edit.
                headLine = headLast.Line + headLast.LineHeight - 1;
                from = headLast.TextOffset + headLast.TextLength;
            }
            for (int i = from; i < start; i++)
                if (text[i] == '\n') headLine += 1;

            // Line shift applied to every object after the re-parsed region: the line the first
            // kept trailing object (or the block's end) stands on now, less the line it stood on.
            int endOffset = tailFirst != null ? tailFirst.TextOffset + delta : Math.Min(text.Count, this.TextOffset + this.TextLength + delta);
            int endLine = headLine;
            for (int i = start; i < endOffset; i++)
                if (text[i] == '\n') endLine += 1;
            int deltaLine = endLine - (tailFirst?.Line ?? this.Line + this.LineHeight - 1);
            // Re-parses count + delta characters of the new text from start, numbering lines from
            // headLine.
            IList<IGObject> modifiedObjects = GObject.ParseList(text, start, count + delta, headLine);
            this.LineHeight += deltaLine;
            this.TextLength += delta;
            foreach (IGObject obj in tailObjects)
            {
                obj.Line += deltaLine;
                obj.TextOffset += delta;
                obj.DownMoveLine += deltaLine;
                obj.DownMoveTextOffset += delta;
            }
            // Rebuilds the items in this order: kept head children, newly parsed objects, then the
            // shifted tail children.
            this.items.Clear();
            foreach (IGObject obj in headObjects) this.items.Add(obj);
            foreach (IGObject obj in modifiedObjects) this.items.Add(obj);
            foreach (IGObject obj in tailObjects) this.items.Add(obj);
        }
        /// <summary>
        /// Folds the items into nested blocks in one left-to-right pass. stack holds the objects
        /// still to visit, with the next one at its end; newItems holds the result so far;
        /// headStack and headStackIndics hold the open heads and the positions in newItems where
        /// they stand.
        /// </summary>
        public void Archive()
        {
            List<IGObject> newItems = new List<IGObject>();
            List<IGObject> stack = new List<IGObject>();
            List<IGO> headStack = new List<IGO>();
            List<int> headStackIndics = new List<int>();
            // Pushes in reverse so that popping from the end yields the items in order.
            for (int num = this.Count - 1; num >= 0; num -= 1) stack.Add(this[num]);
            while (stack.Count() > 0)
            {
                IGObject pop = stack.LastOrDefault();
                stack.RemoveAt(stack.Count() - 1);
                int num = GetIndexOfHead(pop, headStack, headStackIndics);
                // A matching tail packages its head and everything added after it into one block,
                // which replaces them in newItems. Heads opened after the matched one are dropped
                // from headStack and end up as plain items inside the new block.
                if (num >= 0)
                {
                    IGO head = headStack[num];
                    IGO tail = (IGO)pop;
                    int headIndic = headStackIndics[num];
                    GObject obj = Package(head, tail,
                        newItems, headIndic + 1, newItems.Count() - headIndic - 1);
                    
                    newItems.RemoveRange(headIndic, newItems.Count() - headIndic);
                    newItems.Add(obj);

                    headStack.RemoveRange(num, headStack.Count() - num);
                    headStackIndics.RemoveRange(num, headStackIndics.Count() - num);
                }
                else
                {
                    // A child block without a valid head is flattened: its items are pushed back
                    // in reverse so they are visited in its place. Blocks with a head stay whole.
                    IGBlock block = pop as IGBlock;
                    if (block != null && block.Head != null) block = null;

                    if (block != null)
                    {
                        for (int index = block.Count - 1; index >= 0; index -= 1) stack.Add(block[index]);
                    }
                    else
                    {
                        if ((pop is IGO))
                        {
                            IGO ptr = (IGO)pop;
                            // An opening statement is remembered together with the index it is
                            // about to take in newItems.
                            if (ptr.CanHead())
                            {
                                headStack.Add(ptr);
                                headStackIndics.Add(newItems.Count());
                            }
                        }
                        newItems.Add(pop);
                    }
                }
            }
            // When everything collapses into a single block, this block takes on that block's
            // state instead of wrapping it; a single statement becomes its only item.
            if (newItems.Count() == 1 && newItems[0] is GBlock)
            {
                this.Load(newItems[0] as GObject);
            }
            else
            {
                this.items.Clear();
                this.items.AddRange(newItems);
            }

            // For an IF…ENDIF block, records the direct items that are ELSEIF or ELSE with the
            // same Name as the IF, stopping after the first such ELSE. Nested blocks were packaged
            // above, so their branches are not seen here.
            spindics.Clear();
            if (Head?.E == Enum_GO.IF && Tail?.E == Enum_GO.ENDIF)
            {
                IGO head = Head;
                for (int i = 0; i < this.Count; i++)
                {
                    IGObject obj = items[i];
                    if (obj is IGO)
                    {
                        IGO io = (IGO)obj;
                        if (io.E == Enum_GO.ELSEIF || io.E == Enum_GO.ELSE)
                        {
                            if (io.Name != null && head.Name != null && io.Name.Equals(head.Name))
                            {
                                spindics.Add(i);
                                if (io.E == Enum_GO.ELSE) break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Hands the pending line and offset shift to each direct child GObject through _DownMove,
        /// then clears it, so a repeat call does nothing until a new shift arrives.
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
        /// Binary search over the children by text offset, run after applying pending shifts. It
        /// returns the index of the child whose Contains holds for start, or -1 when none does. The
        /// loop stops once i and j are adjacent or equal, and those two are then checked directly;
        /// e.g. with three children where the middle one contains start, i is 0, j is 2, and mid 1
        /// is returned at once.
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
        /// <summary>
        /// Yields null when no child contains start, through the indexer's range check.
        /// </summary>
        public IGObject GetContains(int start)
        {
            return this[this.GetContainsIndex(start)];
        }
        /// <summary>
        /// Descends into the containing child, and falls back to the base lookup when there is none
        /// or the child finds nothing.
        /// </summary>
        public override IGObject GetObject(int start)
        {
            return this.GetContains(start)?.GetObject(start) ?? base.GetObject(start);
        }
        public override IGObject GetObject(int start, Type type)
        {
            return this.GetContains(start)?.GetObject(start, type) ?? base.GetObject(start, type);
        }
        /// <summary>
        /// A block of one line adds nothing and does not descend. A taller block adds itself only
        /// when it has a valid head and tail, then collects folds from its children.
        /// </summary>
        public override void GetFoldings(IList<IGObject> list)
        {
            base.GetFoldings(list);
            if (this.LineHeight <= 1) return;
            if (this.Head != null && this.Tail != null) list.Add(this);
            foreach (IGObject obj in this.items)
            {
                obj.GetFoldings(list);
            }
        }
        /// <summary>
        /// Visits the children that hold start and start + count - 1, using the first or last child
        /// when either end hits no child. When obj is this block's tail and the range starts at the
        /// first child, the head is added; when obj is the head and the range ends at the last
        /// child, the tail is added.
        /// </summary>
        public override void GetRelateds(IList<IGObject> list, IGObject obj, int start, int count)
        {
            base.GetRelateds(list, obj, start, count);
            int left = this.GetContainsIndex(start), right = this.GetContainsIndex(start + count - 1);
            if (left < 0) left = 0;
            if (right < 0) right = Count - 1;
            if (obj != null)
            {
                if (left == 0 && obj == this.Tail) list.Add(this.Head);
                if (right == Count - 1 && obj == this.Head) list.Add(this.Tail);
            }
            for (int index = left; index <= right; index++)
            {
                this[index]?.GetRelateds(list, obj, start, count);
            }
        }
        /// <summary>
        /// Collects errors from the same range of children as GetRelateds, with the same fallback
        /// to the first or last child.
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
