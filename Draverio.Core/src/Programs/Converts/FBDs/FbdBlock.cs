/*
 * Lays out a tree of function-block diagram blocks on an integer grid and writes the resulting
 * wiring and unit boxes into an IFbdNet. Callers run Measure first. It resets the root at the
 * origin, lifts the RoutedEnum flags up from the leaves in MeasureFlagTransfer, and then sizes and
 * places every block recursively through MeasureOverride, shifting subtrees with Move. Arrange
 * then walks the same tree through ArrangeOverride: it pushes ConnectLeft/ConnectRight flags down
 * from parents, calls net.SetH, net.SetV and net.SetU, and copies value blocks' text into unit
 * pins via ValueAsInput, ValueAsOutput and ValueAsIndex. Positions, entry rows and flags are
 * mutable fields shared by both passes, so Arrange uses whatever coordinates the last Measure left
 * behind.
 */
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Converts.FBDs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.FBDs.FbdUnits;

namespace Draverio.Core.Programs.Converts.FBDs
{
    /// <summary>
    /// ブロック
    /// </summary>
    public class FbdBlock : IFbdBlock, IQList<IFbdBlock>
    {
        /// <summary>
        /// Block kind. It is not fixed: MeasureOverride can turn a Value holding a JMP or RET
        /// ladder unit into a Unit block, and that change persists after measuring.
        /// </summary>
        private Enum_FbdBlock e;
        private IFbdUnit unit;
        private ILadUnit ladunit;
        /// <summary>
        /// Flags from both passes. RoutedEnumLeft/Right are computed bottom-up in
        /// MeasureFlagTransfer. ConnectLeft/Right are set top-down by a parent's ArrangeOverride
        /// and cleared again at the start of the next MeasureFlagTransfer.
        /// </summary>
        private Enum_FbdBlockFlag flag;
        /// <summary>
        /// Grid column of the block's left edge, absolute rather than relative to the parent.
        /// Parents assign it before measuring a child, and Move shifts it.
        /// </summary>
        private int x;
        /// <summary>
        /// Grid row of the block's top edge, absolute. And, Branch and Unit restore it after
        /// shifting their content down, so it stays where the parent placed it.
        /// </summary>
        private int y;
        private int width;
        private int height;
        /// <summary>
        /// Row where the block's left-side span starts. It is copied from the first rectangular
        /// child and moved with the block, but no layout step here reads it.
        /// </summary>
        private int aa_lefty;
        private int aa_leftheight;
        /// <summary>
        /// Row where the block's right-side span starts, paired with aa_rightheight as the number
        /// of extra rows below it. Unit sets it from its output pins, and Unit measuring reads it
        /// from left neighbours to stretch a box so every right pin of the feeding block lines up.
        /// </summary>
        private int aa_righty;
        private int aa_rightheight;
        /// <summary>
        /// Absolute row where a wire enters the block from the left. Parents align a child by
        /// moving it until this row matches the previous block's outputentry.
        /// </summary>
        private int inputentry;
        /// <summary>
        /// Absolute row where the block's result leaves on the right. It becomes the target row for
        /// the inputentry of whatever is placed next.
        /// </summary>
        private int outputentry;
        /// <summary>
        /// Nearest rectangular block feeding this one from the left, reassigned on every measure
        /// pass. Unit measuring uses it to find the right-side span of a block that reaches it
        /// through a Routed input.
        /// </summary>
        private FbdBlock leftnear;
        /// <summary>
        /// Children in diagram order. For Unit, index 0 is the output side and indexes 1 and up are
        /// the inputs, with index 1 being the EN pin. For Branch, index 0 is the shared left part
        /// and the rest are parallel rows.
        /// </summary>
        private List<FbdBlock> children = new List<FbdBlock>();

        public FbdBlock(Enum_FbdBlock _e)
        {
            e = _e;
        }

        /// <summary>
        /// Debug text. Value shows its ladder unit, Unit shows the unit type and its ladder type,
        /// and other kinds show only the kind name.
        /// </summary>
        public override string ToString()
        {
            switch (e)
            {
                case Enum_FbdBlock.Value:
                    return string.Format("FbdBlock:Value:{0}", LadUnit);

                case Enum_FbdBlock.Unit:
                    return string.Format("FbdBlock:Unit:{0}:{1}", Unit?.Type?.E, Unit?.LadUnit?.Type?.E);

                default:
                    return string.Format("FbdBlock:{0}", e);
            }
        }

        /// <summary>
        /// ブロックタイプ
        /// </summary>
        public Enum_FbdBlock E => e;

        /// <summary>
        /// ユニット
        /// </summary>
        public IFbdUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// ラダー
        /// </summary>
        public ILadUnit LadUnit
        {
            get { return ladunit; }
            set { ladunit = value; }
        }

        /// <summary>
        /// Returns the live list, not a copy, so adding to it changes the tree that the next
        /// Measure lays out.
        /// </summary>
        public IList<FbdBlock> Children { get { return children; } }


        /// <summary>
        /// 数
        /// </summary>
        public int Count { get { return children.Count(); } }

        /// <summary>
        /// 項目
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>子</returns>
        public IFbdBlock this[int id]
        {
            get
            {
                // Out-of-range indexes, including any index on an empty block, give null instead
                // of throwing. The And and Unit arrange code depends on this when comparing
                // this[0] or this[Count - 1].
                if (id < 0 || id >= Count)
                {
                    return null;
                }
                return children[id];
            }
        }

        /// <summary>
        /// X座標
        /// </summary>
        public int X => x;

        /// <summary>
        /// Y座標
        /// </summary>
        public int Y => y;

        /// <summary>
        /// 幅
        /// </summary>
        public int Width => width;

        /// <summary>
        /// 高さ
        /// </summary>
        public int Height => height;

        /// <summary>
        /// 測定
        /// </summary>
        public void Measure(IFbdNet net)
        {
            // Only the root is reset to the origin and cleared. Children get their x, y and
            // leftnear from their parent inside MeasureOverride.
            x = 0;
            y = 0;
            leftnear = null;
            flag = Enum_FbdBlockFlag.None;
            // Flag propagation must finish before sizing, because MeasureOverride reads
            // RoutedEnumLeft on Unit inputs and RoutedEnumRight on Branch rows to pick entry rows.
            MeasureFlagTransfer();
            MeasureOverride(net, null);
        }

        /// <summary>
        /// 整列
        /// </summary>
        public void Arrange(IFbdNet net)
        {
            // Uses coordinates, entry rows and RoutedEnum flags from the last Measure, so Measure
            // must run first on the same tree and net.
            ArrangeOverride(net, null);
        }

        /// <summary>
        /// フラグチェック列挙
        /// </summary>
        protected virtual void MeasureFlagTransfer()
        {
            // Clears the connection flags left by a previous Arrange so the next arrange pass
            // starts from the parent's decision only.
            flag &= ~Enum_FbdBlockFlag.ConnectLeft;
            flag &= ~Enum_FbdBlockFlag.ConnectRight;
            // Post-order: children finish first, so each case below can read its children's final
            // flags.
            foreach (FbdBlock v in children)
            {
                v.MeasureFlagTransfer();
            }
            switch (e)
            {
                case Enum_FbdBlock.Routed:
                    // A Routed block is a pass-through cell, so both sides count as routed. It
                    // assigns the flag outright instead of OR-ing it.
                    flag = Enum_FbdBlockFlag.RoutedEnumLeft | Enum_FbdBlockFlag.RoutedEnumRight;
                    break;

                case Enum_FbdBlock.And:
                    // An And chain is routed on the left only if its first child is, and on the
                    // right only if its last child is. An empty And gets neither flag.
                    if (Count > 0)
                    {
                        FbdBlock front = children.FirstOrDefault();
                        FbdBlock back = children.LastOrDefault();
                        if ((front.flag & Enum_FbdBlockFlag.RoutedEnumLeft) != 0)
                        {
                            flag |= Enum_FbdBlockFlag.RoutedEnumLeft;
                        }
                        if ((back.flag & Enum_FbdBlockFlag.RoutedEnumRight) != 0)
                        {
                            flag |= Enum_FbdBlockFlag.RoutedEnumRight;
                        }
                    }
                    break;

                // Branch: the shared first child decides the left side, and any parallel row
                // (index 1 and up) that is routed on the right makes the whole branch routed on
                // the right.
                case Enum_FbdBlock.Branch:
                    foreach (FbdBlock v in children)
                    {
                        if (v == children[0])
                        {
                            if ((v.flag & Enum_FbdBlockFlag.RoutedEnumLeft) != 0)
                            {
                                flag |= Enum_FbdBlockFlag.RoutedEnumLeft;
                            }
                        }
                        else
                        {
                            if ((v.flag & Enum_FbdBlockFlag.RoutedEnumRight) != 0)
                            {
                                flag |= Enum_FbdBlockFlag.RoutedEnumRight;
                            }
                        }
                    }
                    break;

                // Unit: child 0 sits on the output side, so its right flag passes up. Input
                // children pass up their left flag. Pins hidden on a non-base unit are ignored.
                case Enum_FbdBlock.Unit:
                    foreach (FbdBlock v in children)
                    {
                        // Child 0 is the ENO/output side. On a non-base unit with ENO hidden it
                        // takes no part, and the same applies to child 1 (EN) when EN is hidden.
                        if (Count > 0 && v == children[0] && Unit != null && !Unit.IsBase && !Unit.IsShowENO)
                        {
                            continue;
                        }
                        if (Count > 1 && v == children[1] && Unit != null && !Unit.IsBase && !Unit.IsShowEN)
                        {
                            continue;
                        }
                        if (v == children[0])
                        {
                            if ((v.flag & Enum_FbdBlockFlag.RoutedEnumRight) != 0)
                            {
                                flag |= Enum_FbdBlockFlag.RoutedEnumRight;
                            }
                        }
                        else
                        {
                            if ((v.flag & Enum_FbdBlockFlag.RoutedEnumLeft) != 0)
                            {
                                flag |= Enum_FbdBlockFlag.RoutedEnumLeft;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 測定します
        /// </summary>
        /// <param name="net">ネット</param>
        /// <param name="parent">親</param>
        protected virtual void MeasureOverride(IFbdNet net, FbdBlock parent)
        {
            // A JMP or RET value becomes its own unit box unless it ends an And of two or more
            // whose previous child is rectangular. In that case it stays a Value and later becomes
            // that block's output through ValueAsOutput.
            if (e == Enum_FbdBlock.Value)
            {
                bool flag = false;
                switch (LadUnit?.Type?.E)
                {
                    case Enum_ILadUnitType.JMP:
                    case Enum_ILadUnitType.RET:
                        flag = true;
                        break;
                }
                if (flag)
                {
                    if (parent == null || parent.E != Enum_FbdBlock.And || parent.Count < 2 || this != parent[parent.Count-1] || !parent.Children[parent.Count - 2].IsRectangleBlock())
                    {
                        e = Enum_FbdBlock.Unit;
                        // Takes the box from the ladder unit. From here on the block is measured
                        // and arranged as a Unit.
                        unit = LadUnit.FbdUnit;
                    }
                }
            }

            switch (e)
            {
                case Enum_FbdBlock.Empty:
                case Enum_FbdBlock.Routed:
                case Enum_FbdBlock.Value:
                    // Leaf kinds take one cell, with both entry rows and both spans on their own
                    // row and no extra span height.
                    width = 1;
                    height = 1;
                    inputentry = y;
                    outputentry = y;
                    aa_lefty = y;
                    aa_leftheight = 0;
                    aa_righty = y;
                    aa_rightheight = 0;
                    break;

                case Enum_FbdBlock.And:
                {
                    // ey holds the row that the next child's inputentry must match. setx is the
                    // next free column. maxh and maxuph track how far children reach below and
                    // above the row y.
                    int ey = y;
                    int setx = x;
                    int maxh = 0;
                    int maxuph = 0;
                    FbdBlock prenear = leftnear;
                    FbdBlock firstrect = null;
                    FbdBlock lastrect = null;
                    for (int i = 0; i < Count; i++)
                    {
                        FbdBlock v = children[i];
                        if (i == 0)
                        {
                            // The first child keeps the chain's top-left corner and is not moved,
                            // so it never adds to maxuph.
                            v.x = x;
                            v.y = y;
                            v.leftnear = prenear;
                            v.MeasureOverride(net, this);
                            if (v.IsRectangleBlock())
                            {
                                setx = v.x + v.width;
                                maxh = v.y + v.height - y;
                            }
                        }
                        else
                        {
                            // Non-rectangular children (Value, Empty, Routed) do not advance setx,
                            // so they share a column with the next rectangular child instead of
                            // taking width of their own.
                            v.x = setx;
                            v.y = y;
                            v.leftnear = prenear;
                            v.MeasureOverride(net, this);
                            // Vertical alignment. For example, ey = 3 and a child measured at y =
                            // 0 with inputentry 1 gives Move(0, 2), which puts its inputentry on
                            // row 3. A negative delta can lift the child above y, and that is
                            // recorded in maxuph.
                            v.Move(0, ey - v.inputentry);
                            if (v.IsRectangleBlock())
                            {
                                setx = v.x + v.width;
                                maxuph = System.Math.Max(maxuph, y - v.y);
                                maxh = System.Math.Max(maxh, v.y + v.height - y);
                            }
                        }
                        // Every child, including a value cell, passes its output row on, so the
                        // next child lines up with it.
                        ey = v.outputentry;
                        if (v.IsRectangleBlock())
                        {
                            // Later children get the most recent rectangular sibling as their left
                            // neighbour. The first ones get the chain's own leftnear.
                            prenear = v;
                            if (firstrect == null)
                            {
                                firstrect = v;
                            }
                            lastrect = v;
                        }
                    }
                    // Width counts only rectangular children. With none, width and height are 0
                    // and the entry rows keep their previous values.
                    width = setx - x;
                    height = maxh;
                    if (firstrect != null)
                    {
                        inputentry = firstrect.inputentry;
                        aa_lefty = firstrect.aa_lefty;
                        aa_leftheight = firstrect.aa_leftheight;
                    }
                    if (lastrect != null)
                    {
                        outputentry = lastrect.outputentry;
                        aa_righty = lastrect.aa_righty;
                        aa_rightheight = lastrect.aa_rightheight;
                    }
                    // When a child rose above y, the whole chain is moved down by that amount and
                    // y is restored. The top edge stays put and the height grows instead. For
                    // example, maxuph 2 with height 4 gives height 6.
                    if (maxuph > 0)
                    {
                        Move(0, maxuph);
                        y -= maxuph;
                        height += maxuph;
                    }
                }
                break;

                case Enum_FbdBlock.Branch:
                {
                    // sety is the row that row 1 must meet, lastbottom stacks rows 2 and up, and
                    // elw/elh are the width and height measured from x and y.
                    int sety = 0;
                    int setx = 0;
                    int maxuph = 0;
                    int lastbottom = 0;
                    int elw = 0;
                    int elh = 0;
                    for (int i = 0; i < Count; i++)
                    {
                        FbdBlock v = children[i];
                        if (i == 0)
                        {
                            v.x = x;
                            v.y = y;
                            v.leftnear = leftnear;
                            v.MeasureOverride(net, this);
                            // Rows start right of the shared child. Two extra columns are kept
                            // after a rectangular or Routed child: ArrangeOverride puts net.SetV
                            // at v.x - 2 and a one-cell net.SetH at v.x - 1 for each row.
                            setx = v.IsRectangleBlock() ? (v.x + v.width) : x;
                            if (v.E != Enum_FbdBlock.Value && v.E != Enum_FbdBlock.Empty)
                            {
                                setx += 2;
                            }
                            elh = v.y + v.height - y;
                            // Row 1 is aligned to the shared child's output row, and the branch's
                            // left entry and left span come from the shared child.
                            sety = v.outputentry;
                            inputentry = v.inputentry;
                            aa_lefty = v.aa_lefty;
                            aa_leftheight = v.aa_leftheight;
                        }
                        else if (i == 1)
                        {
                            v.x = setx;
                            v.y = y;
                            v.leftnear = null;
                            v.MeasureOverride(net, this);
                            // Same alignment as in And. Only row 1 is aligned, so it continues
                            // straight from the shared child.
                            v.Move(0, sety - v.inputentry);
                            maxuph = System.Math.Max(maxuph, y - v.y);
                            elw = v.x + v.width - x;
                            elh = System.Math.Max(elh, v.y + v.height - y);
                            // Applied right after row 1, so the shared child and row 1 move down
                            // together. Later rows are then stacked from the shifted lastbottom.
                            if (maxuph > 0)
                            {
                                Move(0, maxuph);
                                y -= maxuph;
                                elh += maxuph;
                            }
                            lastbottom = v.y + v.height;
                        }
                        else
                        {
                            v.x = setx;
                            // Rows 2 and up are stacked directly under the previous row, at the
                            // same column, without alignment.
                            v.y = lastbottom;
                            v.leftnear = null;
                            v.MeasureOverride(net, this);
                            elw = System.Math.Max(elw, v.x + v.width - x);
                            elh = System.Math.Max(elh, v.y + v.height - y);
                            lastbottom = v.y + v.height;
                        }
                        // The branch's output row comes from the last parallel row flagged
                        // RoutedEnumRight, because each later match overwrites the earlier one.
                        if (i >= 1 && (v.flag & Enum_FbdBlockFlag.RoutedEnumRight) != 0)
                        {
                            outputentry = v.outputentry;
                            aa_righty = v.aa_righty;
                            aa_rightheight = v.aa_rightheight;
                        }
                    }
                    // The width is taken from the parallel rows. A branch with only the shared
                    // child ends with width 0.
                    width = elw;
                    height = elh;
                }
                break;

                case Enum_FbdBlock.Unit:
                {
                    // ey stacks the inputs from the top. lrect collects blocks whose right-side
                    // spans may stretch the unit box.
                    int ey = y;
                    int maxw = 0;
                    int maxuph = 0;
                    List<FbdBlock> lrect = new List<FbdBlock>();
                    // Inputs start at index 1. Child 0 is the output and is placed after the box.
                    for (int i = 1; i < Count; i++)
                    {
                        if (i == 1 && Unit != null && !Unit.IsBase && Unit.IsShowEN == false)
                        {
                            continue;
                        }
                        FbdBlock v = children[i];
                        v.x = x;
                        v.y = ey;
                        // Only inputs routed on the left inherit the unit's left neighbour. Other
                        // inputs start a new chain.
                        if ((v.flag & Enum_FbdBlockFlag.RoutedEnumLeft) != 0)
                        {
                            v.leftnear = leftnear;
                        }
                        else
                        {
                            v.leftnear = null;
                        }
                        v.MeasureOverride(net, this);
                        if (v.IsRectangleBlock())
                        {
                            maxw = System.Math.Max(maxw, v.x + v.width - x);
                        }
                        ey = v.y + v.height;
                        if (v.IsRectangleBlock())
                        {
                            lrect.Add(v);
                        }
                        else if (v.E == Enum_FbdBlock.Routed)
                        {
                            // A Routed input passes the unit's left neighbour through, so that
                            // neighbour's right span is considered in place of the cell itself.
                            if (leftnear != null)
                            {
                                lrect.Add(leftnear);
                            }
                        }
                    }
                    // The input entry defaults to row 0 and is overwritten by each input flagged
                    // RoutedEnumLeft, so the last such input decides it.
                    inputentry = 0;
                    for (int i = 1; i < Count; i++)
                    {
                        if (i == 1 && Unit != null && !Unit.IsBase && Unit.IsShowEN == false)
                        {
                            continue;
                        }
                        FbdBlock v = children[i];
                        // Right-aligns every input against the widest one. For example, x = 0,
                        // maxw = 5 and an input of width 3 at column 0 moves by 2.
                        v.Move(x + maxw - v.width - v.x, 0);
                        if ((v.flag & Enum_FbdBlockFlag.RoutedEnumLeft) != 0)
                        {
                            inputentry = v.inputentry;
                        }
                    }

                    // wi is the running right edge in absolute columns, starting just after the
                    // input column. he is the stacked input height.
                    int wi = x + maxw;
                    int he = ey - y;
                    int yi = inputentry;
                    if (Unit != null)
                    {
                        int unityi = 0;
                        int unituphs = 0;
                        // inputmax is the number of left pins beyond the first, used with unituphs
                        // to decide whether the box is stretched.
                        int inputmax = Unit.ValueLeftCount() - 1;
                        foreach (FbdBlock v in lrect)
                        {
                            if (v.IsRectangleBlock() && v.aa_rightheight > 0)
                            {
                                // The first rectangular feeder with a multi-row right span decides
                                // the stretch. unityi maps that span's top row into this unit's
                                // frame, relative to yi.
                                unityi = yi + v.aa_righty - v.outputentry;
                                unituphs = v.aa_rightheight;
                                break;
                            }
                        }

                        // A base unit leaves a one-column gap only for a multi-row feeder. Its
                        // output row is the output row of child 1, and its right side has no extra
                        // span.
                        if (Unit.Type.IsBase)
                        {
                            if (unituphs > 0)
                            {
                                wi += 1;
                            }
                            if (Count > 1)
                            {
                                yi = children[1].outputentry;
                            }
                            Unit.X = wi;
                            wi += Unit.Width;
                            aa_righty = yi;
                            aa_rightheight = 0;
                        }
                        else
                        {
                            // By the indexes used, pin 1 is EN and pin 0 is the output/ENO. Their
                            // Y values are offsets from Unit.Y.
                            IFbdVal enval = Unit[1];
                            IFbdVal outputval = Unit[0];
                            // Adds a gap column before the box when pins must be spread out. It
                            // also moves the block's own x by one along with wi.
                            if (unituphs > 0 || inputmax > 0)
                            {
                                wi += 1;
                                x += 1;
                            }
                            // With EN hidden the box top sits on y. Otherwise the EN pin is put on
                            // the input row. For example, yi = 5 and enval.Y = 1 give Unit.Y = 4.
                            if (Unit.IsShowEN == false)
                            {
                                Unit.Y = y;
                            }
                            else
                            {
                                Unit.Y = yi - enval.Y;
                            }

                            // The box grows so the left pins reach the bottom of the feeder's
                            // right span. For example, unityi 4, unituphs 2, inputmax 1 and Unit.Y
                            // 4 give at least 3 rows, with pins pushed down. Otherwise the default
                            // height is used with pins centered.
                            if (unituphs > 0 && inputmax > 0)
                            {
                                Unit.Height = System.Math.Max(Unit.Height, unityi + unituphs + inputmax - Unit.Y);
                                Unit.ValueLeftPush(Enum_FbdDirection.Down);
                            }
                            else
                            {
                                Unit.Height = Unit.Type.DefaultHeight;
                                Unit.ValueLeftPush(Enum_FbdDirection.Center);
                            }
                            // A box placed above y counts toward the final downward shift, and its
                            // bottom counts toward the height.
                            maxuph = System.Math.Max(maxuph, y - Unit.Y);
                            he = System.Math.Max(he, Unit.Y + Unit.Height - y);

                            Unit.X = wi;
                            // Moves yi from the EN row to the output pin row, both as Unit.Y +
                            // outputval.Y. With ENO hidden, yi stays on the input entry.
                            if (Unit.IsShowEN == true && Unit.IsShowENO == true)
                            {
                                yi -= enval.Y;
                                yi += outputval.Y;
                            }
                            else if (Unit.IsShowENO == true)
                            {
                                yi = y;
                                yi += outputval.Y;
                            }
                            wi += Unit.Width;
                            aa_righty = yi;
                            // The right span covers every right-side pin below the output, one row
                            // each.
                            aa_rightheight = Unit.ValueRightCount() - 1;
                        }
                    }

                    width = wi - x;
                    height = he;
                    outputentry = yi;

                    // The output child is laid out only when the output side is visible: no unit,
                    // a base unit, or ENO shown.
                    if (Count > 0)
                    {
                        if (Unit == null || Unit.IsBase || Unit.IsShowENO == true)
                        {
                            FbdBlock v = children[0];
                            v.x = wi;
                            v.y = y;
                            v.leftnear = this;
                            v.MeasureOverride(net, this);
                            // Aligns the output child's input with the unit's output row. A
                            // rectangular output child then takes over the right span and output
                            // row of the whole block.
                            v.Move(0, yi - v.inputentry);
                            if (v.IsRectangleBlock())
                            {
                                wi = v.x + v.width;
                                he = System.Math.Max(he, v.y + v.height - y);

                                maxuph = System.Math.Max(maxuph, y - v.y);

                                aa_righty = v.aa_righty;
                                aa_rightheight = v.aa_rightheight;
                                outputentry = v.outputentry;
                            }
                        }
                    }

                    // Repeated because wi and he may have grown through the output child.
                    width = wi - x;
                    height = he;

                    // Same move-down-and-restore step as in And, covering the unit box, the inputs
                    // and the output child.
                    if (maxuph > 0)
                    {
                        Move(0, maxuph);
                        y -= maxuph;
                        height += maxuph;
                    }
                }
                break;
            }
        }

        /// <summary>
        /// 整列
        /// </summary>
        /// <param name="net">ネット</param>
        /// <param name="parent">親</param>
        protected virtual void ArrangeOverride(IFbdNet net, FbdBlock parent)
        {
            // Each case sets the children's ConnectLeft/ConnectRight before recursing, so a child
            // knows which lead-in and tail wires to call in its own pass.
            switch (e)
            {
                case Enum_FbdBlock.And:
                {
                    FbdBlock first = null;
                    FbdBlock firstval = null;
                    FbdBlock last = null;
                    FbdBlock lastval = null;
                    for (int i = 0; i < Count; i++)
                    {
                        FbdBlock v = children[i];
                        // A child connects on the left if some earlier sibling was rectangular or
                        // the chain itself connects left. `first` is updated only after the
                        // recursion, so the current child does not count itself.
                        if ((i > 0 && first != null) || (flag & Enum_FbdBlockFlag.ConnectLeft) != 0)
                        {
                            v.flag |= Enum_FbdBlockFlag.ConnectLeft;
                        }
                        // A child connects on the right if the next sibling is rectangular or the
                        // chain itself connects right.
                        if ((i + 1 < Count && children[i + 1].IsRectangleBlock()) || (flag & Enum_FbdBlockFlag.ConnectRight) != 0)
                        {
                            v.flag |= Enum_FbdBlockFlag.ConnectRight;
                        }
                        v.ArrangeOverride(net, this);
                        if (v.IsRectangleBlock())
                        {
                            if (first == null)
                            {
                                first = v;
                            }
                            last = v;
                            if (i > 0)
                            {
                                FbdBlock preblock = children[i - 1];
                                if (preblock.IsRectangleBlock())
                                {
                                    // Fills a gap between adjacent rectangular blocks on the later
                                    // block's input row. The gap comes from one block being wider
                                    // in measure than the columns it left.
                                    if (v.x > (preblock.x + preblock.width))
                                    {
                                        net.SetH(v.inputentry, preblock.x + preblock.width, v.x);
                                    }
                                }
                            }
                        }
                        else
                            if (v.E == Enum_FbdBlock.Value)
                        {
                            if (firstval == null)
                            {
                                firstval = v;
                            }
                            lastval = v;
                        }
                    }
                    // Lead-in from the chain's left edge to the cell before the first rectangular
                    // child, on that child's input row.
                    if (first != null && (flag & Enum_FbdBlockFlag.ConnectLeft) != 0)
                    {
                        if (x < first.x)
                        {
                            net.SetH(first.inputentry, x, first.x - 1);
                        }
                    }
                    if (last != null && (flag & Enum_FbdBlockFlag.ConnectRight) != 0)
                    {
                        if (last.x + last.width < x + width)
                        {
                            // Tail from the last rectangular child's right edge to the chain's
                            // last column, on its output row.
                            net.SetH(last.outputentry, last.x + last.width, x + width - 1);
                        }
                    }
                    // The pattern [Value, Rect, ...] turns the value into the rectangle's input,
                    // and [..., Rect, Value] turns it into its output.
                    if (first != null && firstval != null && Count >= 2 && firstval == this[0] && first == this[1])
                    {
                        first.ValueAsInput(firstval);
                    }
                    if (last != null && lastval != null && Count >= 2 && last == this[Count - 2] && lastval == this[Count - 1])
                    {
                        last.ValueAsOutput(lastval);
                    }
                }
                break;

                case Enum_FbdBlock.Branch:
                {
                    FbdBlock first = null;
                    FbdBlock val = null;
                    FbdBlock lastrect = null;

                    for (int i = 0; i < Count; i++)
                    {
                        FbdBlock v = children[i];
                        if (i == 0)
                        {
                            // A rectangular shared child always connects right, because the
                            // parallel rows hang off it.
                            if (v.IsRectangleBlock())
                            {
                                v.flag |= Enum_FbdBlockFlag.ConnectRight;
                                if ((flag & Enum_FbdBlockFlag.ConnectLeft) != 0)
                                {
                                    v.flag |= Enum_FbdBlockFlag.ConnectLeft;
                                }
                            }
                            v.ArrangeOverride(net, this);
                            if (v.IsRectangleBlock())
                            {
                                first = v;
                            }
                            else
                            {
                                val = v;
                            }
                            if (first != null)
                            {
                                // One cell just right of the shared child on its output row: the
                                // column where net.SetV later joins the rows.
                                net.SetH(v.outputentry, v.x + v.width, v.x + v.width);
                            }
                            else if (val != null && val.E == Enum_FbdBlock.Routed && (flag & Enum_FbdBlockFlag.ConnectLeft) != 0 && x <= val.x)
                            {
                                // A Routed shared child with a left connection is joined to the
                                // branch's left edge on its own row.
                                net.SetH(val.y, x, val.x);
                            }
                        }
                        else
                        {
                            // A row gets a left connection only when the shared child carries a
                            // signal: a rectangular block or a Routed cell.
                            if (first != null || (val != null && val.E == Enum_FbdBlock.Routed))
                            {
                                v.flag |= Enum_FbdBlockFlag.ConnectLeft;
                            }
                            // Only rows routed on the right receive the branch's right connection.
                            // The last such rectangular row is used for the tail.
                            if ((v.flag & Enum_FbdBlockFlag.RoutedEnumRight) != 0)
                            {
                                if ((flag & Enum_FbdBlockFlag.ConnectRight) != 0)
                                {
                                    v.flag |= Enum_FbdBlockFlag.ConnectRight;
                                }
                                if (v.IsRectangleBlock())
                                {
                                    lastrect = v;
                                }
                            }
                            v.ArrangeOverride(net, this);
                            if (first != null || (val != null && val.E == Enum_FbdBlock.Routed))
                            {
                                // Each row gets a stub at v.x - 1. From row 2 on, net.SetV at v.x
                                // - 2 joins this row's entry to the previous row's, chaining the
                                // rows into one vertical run.
                                net.SetH(v.inputentry, v.x - 1, v.x - 1);
                                if (i > 1)
                                {
                                    FbdBlock prev = children[i - 1];
                                    if (prev.inputentry < v.inputentry)
                                    {
                                        net.SetV(v.x - 2, prev.inputentry, v.inputentry);
                                    }
                                }
                            }
                            else
                                if (val != null && val.E == Enum_FbdBlock.Value)
                            {
                                // When the shared child is a plain Value, each row takes it as its
                                // input value instead of a wire.
                                v.ValueAsInput(val);
                            }
                        }
                    }
                    if (first != null && (flag & Enum_FbdBlockFlag.ConnectLeft) != 0)
                    {
                        if (x < first.x)
                        {
                            net.SetH(first.inputentry, x, first.x - 1);
                        }
                    }
                    if (lastrect != null && (flag & Enum_FbdBlockFlag.ConnectRight) != 0)
                    {
                        if (lastrect.x + lastrect.width < x + width)
                        {
                            net.SetH(lastrect.outputentry, lastrect.x + lastrect.width, x + width - 1);
                        }
                    }
                    if (val != null && val.E == Enum_FbdBlock.Routed && (flag & Enum_FbdBlockFlag.ConnectLeft) != 0 && x <= val.x)
                    {
                        net.SetH(val.y, x, val.x);
                    }
                }
                break;

                // first/val track the last left-routed input (rectangular or not). lowy/highy
                // record the output rows of child 1 and of the last child for sizing a base unit.
                case Enum_FbdBlock.Unit:
                {
                    FbdBlock first = null;
                    FbdBlock val = null;
                    FbdBlock last = null;
                    FbdBlock valr = null;
                    int lowy = 0;
                    int highy = 0;
                    for (int i = 1; i < Count; i++)
                    {
                        if (i == 1 && Unit != null && !Unit.IsBase && Unit.IsShowEN == false)
                        {
                            continue;
                        }
                        FbdBlock v = children[i];
                        // Every shown input connects right, toward the box. Only inputs routed on
                        // the left inherit the unit's left connection.
                        v.flag |= Enum_FbdBlockFlag.ConnectRight;
                        if ((v.flag & Enum_FbdBlockFlag.RoutedEnumLeft) != 0)
                        {
                            if ((flag & Enum_FbdBlockFlag.ConnectLeft) != 0)
                            {
                                v.flag |= Enum_FbdBlockFlag.ConnectLeft;
                            }
                            if (v.IsRectangleBlock())
                            {
                                first = v;
                            }
                            else
                            {
                                val = v;
                            }
                        }
                        v.ArrangeOverride(net, this);
                        if (v.E == Enum_FbdBlock.Value)
                        {
                            // A value input becomes the text of pin i directly, so no wire is
                            // drawn for it.
                            ValueAsIndex(v, i);
                        }
                        if (v.IsRectangleBlock())
                        {
                            // A narrower rectangular input is wired from its right edge to the
                            // column before the box.
                            if (Unit != null && v.x + v.width < Unit.X)
                            {
                                net.SetH(v.outputentry, v.x + v.width, Unit.X - 1);
                            }
                        }
                        // If child 1 is a hidden EN and skipped, lowy stays 0.
                        if (i == 1)
                        {
                            lowy = v.outputentry;
                        }
                        if (i == Count - 1)
                        {
                            highy = v.outputentry;
                        }
                    }

                    if (Unit != null)
                    {
                        // A base unit spans from child 1's output row to the last child's output
                        // row. For example, lowy 2 and highy 5 give Y 2 and height 4.
                        if (Unit.Type.IsBase)
                        {
                            Unit.Y = lowy;
                            Unit.Height = highy - lowy + 1;
                            for (int i = 0; i < Count; i++)
                            {
                                FbdBlock v = children[i];
                                // Adds pins until one exists for each child index, so Unit[i]
                                // below is always present.
                                while (i >= Unit.Count)
                                {
                                    Unit.InsertValueAt(Unit.Count);
                                }
                                IFbdVal fval = Unit[i];
                                if (i == 0)
                                {
                                    // Pin rows are stored relative to Unit.Y: pin 0 uses the
                                    // output child's input row, and the other pins use each
                                    // input's output row.
                                    fval.Y = v.inputentry - Unit.Y;
                                }
                                else
                                {
                                    fval.Y = v.outputentry - Unit.Y;
                                }
                            }
                            Unit.Height = highy - lowy + 1;
                        }
                        // Every non-null unit is passed to the net, whether base or not, after its
                        // final position and size are known.
                        net.SetU(Unit);
                    }

                    if (Count > 0)
                    {
                        // The output child is processed only when the output side is visible,
                        // matching the condition used in measuring.
                        if (Unit == null || Unit.IsBase || Unit.IsShowENO)
                        {
                            FbdBlock v = children[0];
                            v.flag |= Enum_FbdBlockFlag.ConnectLeft;
                            if ((flag & Enum_FbdBlockFlag.ConnectRight) != 0)
                            {
                                v.flag |= Enum_FbdBlockFlag.ConnectRight;
                            }
                            v.ArrangeOverride(net, this);
                            if (v.E == Enum_FbdBlock.Value)
                            {
                                ValueAsOutput(v);
                            }
                            if (v.IsRectangleBlock())
                            {
                                last = v;
                            }
                            else
                            {
                                valr = v;
                            }
                        }
                    }

                    if (first != null && (flag & Enum_FbdBlockFlag.ConnectLeft) != 0)
                    {
                        if (x < first.x)
                        {
                            net.SetH(first.inputentry, x, first.x - 1);
                        }
                    }
                    if (last != null && (flag & Enum_FbdBlockFlag.ConnectRight) != 0)
                    {
                        if (last.x + last.width < x + width)
                        {
                            net.SetH(last.outputentry, last.x + last.width, x + width - 1);
                        }
                    }
                    // Routed cells on the input or output side are joined to the block's left or
                    // right edge on their own row.
                    if (val != null && val.E == Enum_FbdBlock.Routed && (flag & Enum_FbdBlockFlag.ConnectLeft) != 0 && x <= val.x)
                    {
                        net.SetH(val.y, x, val.x);
                    }
                    if (valr != null && valr.E == Enum_FbdBlock.Routed && (flag & Enum_FbdBlockFlag.ConnectRight) != 0 && valr.x < x + width)
                    {
                        net.SetH(valr.y, valr.x, x + width - 1);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="dx">X座標</param>
        /// <param name="dy">Y座標</param>
        public virtual void Move(int dx, int dy)
        {
            // Shifts position, entry rows, span rows, the unit box and every descendant. Span
            // heights are counts, not rows, so they do not move. A zero move returns at once.
            if (dx == 0 && dy == 0)
            {
                return;
            }
            x += dx;
            y += dy;
            aa_lefty += dy;
            aa_righty += dy;
            inputentry += dy;
            outputentry += dy;
            if (Unit != null)
            {
                Unit.X += dx;
                Unit.Y += dy;
            }
            foreach (FbdBlock v in children)
            {
                v.Move(dx, dy);
            }
        }

        /// <summary>
        /// 矩形ブロックかどうか
        /// </summary>
        protected virtual bool IsRectangleBlock()
        {
            // Only And, Branch and Unit count as rectangular. Leaf kinds are single cells that
            // other code treats as values or wire cells.
            switch (e)
            {
                case Enum_FbdBlock.And:
                case Enum_FbdBlock.Branch:
                case Enum_FbdBlock.Unit:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="valueblock"></param>
        protected virtual void ValueAsInput(FbdBlock valueblock)
        {
            // Passes a value down to the first block that can hold it as input. Leaf kinds have no
            // case and ignore the call.
            switch (e)
            {
                case Enum_FbdBlock.And:
                    for (int i = 0; i < Count; i++)
                    {
                        FbdBlock v = children[i];
                        if (v.IsRectangleBlock())
                        {
                            v.ValueAsInput(valueblock);
                            break;
                        }
                    }
                    break;

                // Goes to the shared child. If that child is a leaf, nothing is stored.
                case Enum_FbdBlock.Branch:
                    if (Count >= 1)
                    {
                        children[0].ValueAsInput(valueblock);
                    }
                    break;

                // The first input routed on the left gets the value, either as pin i when it is a
                // Routed cell or through its own recursion. If none exists, the value goes to pin
                // 1.
                case Enum_FbdBlock.Unit:
                {
                    bool init = false;
                    for (int i = 1; i < Count; i++)
                    {
                        FbdBlock v = children[i];
                        if ((v.flag & Enum_FbdBlockFlag.RoutedEnumLeft) != 0)
                        {
                            if (v.E == Enum_FbdBlock.Routed)
                            {
                                ValueAsIndex(valueblock, i);
                            }
                            else
                            {
                                v.ValueAsInput(valueblock);
                            }
                            init = true;
                            break;
                        }
                    }
                    if (init == false)
                    {
                        ValueAsIndex(valueblock, 1);
                    }
                }
                break;
            }
        }

        /// <summary>
        /// 値設定（内部用）
        /// </summary>
        /// <param name="valueblock">ブロック</param>
        protected virtual void ValueAsOutput(FbdBlock valueblock)
        {
            // Mirror of ValueAsInput, searching from the right for the block that produces the
            // output.
            switch (e)
            {
                case Enum_FbdBlock.And:
                    for (int i = Count - 1; i >= 0; i--)
                    {
                        FbdBlock v = children[i];
                        if (v.IsRectangleBlock())
                        {
                            v.ValueAsOutput(valueblock);
                            break;
                        }
                    }
                    break;

                case Enum_FbdBlock.Branch:
                    for (int i = 1; i < Count; i++)
                    {
                        FbdBlock v = children[i];
                        // Skips rows not routed on the right. The last row takes the value even
                        // without that flag, so the value is never dropped when rows exist.
                        if (i + 1 < Count && (v.flag & Enum_FbdBlockFlag.RoutedEnumRight) == 0)
                        {
                            continue;
                        }
                        v.ValueAsOutput(valueblock);
                        break;
                    }
                    break;

                // A rectangular output child receives it. Otherwise the value is written straight
                // into pin 0.
                case Enum_FbdBlock.Unit:
                    if (Count >= 1)
                    {
                        FbdBlock v = children[0];
                        if (v.IsRectangleBlock())
                        {
                            v.ValueAsOutput(valueblock);
                        }
                        else
                        {
                            ValueAsIndex(valueblock, 0);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="valueblock">値</param>
        protected virtual void ValueAsIndex(FbdBlock valueblock, int index)
        {
            // Returns quietly when there is no value block, no ladder unit or no unit box.
            if (valueblock == null)
            {
                return;
            }
            if (valueblock.LadUnit == null)
            {
                return;
            }
            if (Unit == null)
            {
                return;
            }

            IFbdVal val = Unit[index];
            // Only an FbdB unit can grow pins on demand. For other unit types a missing pin makes
            // the call do nothing.
            if (val == null)
            {
                if (Unit is FbdB)
                {
                    FbdB fb = (FbdB)Unit;
                    while (index >= fb.Count)
                    {
                        fb.InsertValueAt(fb.Count);
                    }
                    val = fb[index];
                }
                if (val == null)
                {
                    return;
                }
            }

            // Takes the text of the ladder unit's first element, and the conversion depends on the
            // ladder type.
            val.Text = valueblock.LadUnit[0].Text;
            switch (valueblock.LadUnit.Type.E)
            {
                case Enum_ILadUnitType.NULL:
                    val.Conv = Enum_FbdValConv.None;
                    break;

                case Enum_ILadUnitType.BIN:
                    val.Conv = Enum_FbdValConv.Bin;
                    break;

                case Enum_ILadUnitType.BCD:
                // RET is given the same Hex conversion as BCD.
                case Enum_ILadUnitType.RET:
                    val.Conv = Enum_FbdValConv.Hex;
                    break;

                case Enum_ILadUnitType.DEC:
                    val.Conv = Enum_FbdValConv.Dec;
                    break;

                case Enum_ILadUnitType.REAL:
                    val.Conv = Enum_FbdValConv.Real;
                    break;

                case Enum_ILadUnitType.S:
                    val.Conv = Enum_FbdValConv.String;
                    break;

                case Enum_ILadUnitType.FN:
                    val.Conv = Enum_FbdValConv.Addr;
                    break;

                case Enum_ILadUnitType.KeepS:
                    val.Conv = Enum_FbdValConv.KeepString;
                    break;

                // These types, and any type not listed, keep the pin's existing conversion. Only
                // the text changes.
                case Enum_ILadUnitType.L:
                case Enum_ILadUnitType.T:
                case Enum_ILadUnitType.C:
                case Enum_ILadUnitType.JMP:
                    break;
            }
        }
    }
}
