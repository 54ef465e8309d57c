/*
 * Reads ladder block trees from a disassembly stream and lays them out as cells on a LadNet grid.
 * DisasmEx and DisasmBranch build child blocks through Disasm and store them in items.
 * ArrangePrepare then computes ArrangeFlags bottom-up, children first, and only while MC.S7Pro is
 * non-null. Arrange works top-down: a parent writes each child's X0/Y0 (and usually X1/Y1), calls
 * the child's Arrange, then reads back X1/Y1 to grow its own bounds. ArrangePrepare must run
 * before Arrange, because the layout methods read the flags it leaves behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    using Draverio.Common;
    using static Draverio.Common.App;
    using Draverio.Common.Collection;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Core.DirectlyAsse.Disassemblies;
    using Draverio.Core.DirectlyAsse.STs;
    using Draverio.Core.Programs.Ladders;
    using Draverio.Core.Programs.Ladders.LadExs;

    /// <summary>
    /// ラダー ブロッククラスです。
    /// </summary>
    public partial class DALadBlock
    {

        /// <summary>
        /// 共有 インクルードブロック辞書です。
        /// </summary>
        public static readonly Dictionary<ILadUnit, List<DAStBlock>> STB_IncludedBlocks = new Dictionary<ILadUnit, List<DAStBlock>>();

        /// <summary>
        /// 共有 ローカルサイズ辞書です。
        /// </summary>
        public static readonly Dictionary<ILadUnit, int> STB_LocalSizes = new Dictionary<ILadUnit, int>();

        /// <summary>
        /// 逆コンパイルします。
        /// 逆コンパイル 拡張です。
        /// </summary>
        /// <param name="ms">逆コンパイル メモリストリームです。</param>
        /// <param name="exectx">実行コンテキストです。</param>
        /// <param name="entry">逆コンパイル 登録です。</param>
        /// <param name="amulate">逆コンパイル 環境です。</param>
        /// <param name="net">ネットです。</param>
        public void DisasmEx(
            DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, LadNet net)
        {
            // The leading type byte is read first but only decoded after the children, because the
            // stream stores the text list and the child blocks between it and the unit that is
            // built at the end.
            byte ct = ms.ReadByte();
            Enum_ILadUnitType et = Enum_ILadUnitType.NULL;

            // Length-prefixed list of texts; a count of zero leaves the list empty, and the unit
            // then keeps its default texts.
            int nCount = ms.ReadNumber();
            List<string> ss = new List<string>();
            while (nCount-- > 0)
            {
                ss.Add(ms.ReadString());
            }
            // Child blocks follow, each decoded recursively by Disasm from the same stream
            // position; they share this block's parent and are kept in stream order.
            nCount = ms.ReadNumber();
            while (nCount-- > 0)
            {
                DALadBlock block = new DALadBlock();
                block.parent = this.parent;
                block.Disasm(ms, exectx, entry, amulate, net);
                this.items.Add(block);
            }

            // Only 0x20 through 0x24 map to a blank unit type; any other byte leaves et as NULL,
            // and that is passed to LadUnitType.Get unchanged.
            switch (ct)
            {
                case 0x20:
                    et = Enum_ILadUnitType.Blank0x00;
                    break;
                case 0x21:
                    et = Enum_ILadUnitType.Blank0x01;
                    break;
                case 0x22:
                    et = Enum_ILadUnitType.Blank0x10;
                    break;
                case 0x23:
                    et = Enum_ILadUnitType.Blank0x11;
                    break;
                case 0x24:
                    et = Enum_ILadUnitType.Blank0x12;
                    break;
            }

            LadUnitType lut = LadUnitType.Get(et);
            LadUnit one = LadUnit.Create(net, lut);

            // The decoded unit is wrapped in a One-kind block appended after the children, so it
            // is always the last item of this block.
            var block0 = new DALadBlock();
            for (int i = 0; i < ss.Count(); i++)
            {
                // Texts beyond the unit's slot count are dropped; for example, three strings and a
                // unit with two slots sets only slots 0 and 1.
                if (i >= one.Count) break;
                one[i].Text = ss[i];
            }
            block0.parent = this.parent;
            block0.net = net;
            block0.e = Enum_DALadBlock.One;
            block0.one = one;
            this.items.Add(block0);
        }

        /// <summary>
        /// 逆コンパイルします。
        /// 逆コンパイル 分岐です。
        /// </summary>
        /// <param name="ms">逆コンパイル メモリストリームです。</param>
        /// <param name="exectx">実行コンテキストです。</param>
        /// <param name="entry">逆コンパイル 登録です。</param>
        /// <param name="amulate">逆コンパイル 環境です。</param>
        /// <param name="count">カウントです。</param>
        /// <param name="net">ネットです。</param>
        public void DisasmBranch(
            DADMemoryStream ms, DALadExeContext exectx, DADEntry entry, DADAmulate amulate, int count,
            LadNet net)
        {
            // Reads exactly count sub-blocks in sequence; count values of zero or less leave items
            // unchanged but still mark the block as a Branch.
            for (int i = 0; i < count; i++)
            {
                DALadBlock block0 = new DALadBlock();
                block0.parent = this.parent;
                block0.Disasm(ms, exectx, entry, amulate, net);
                this.items.Add(block0);
            }

            this.e = Enum_DALadBlock.Branch;
            this.net = net;
        }

        /// <summary>
        /// OPアレンジ 準備です。
        /// </summary>
        public void ArrangePrepare()
        {
            // Flags are reset first, so a block never keeps flags from an earlier pass; when
            // MC.S7Pro is null they stay None and every rectangle adjustment in the layout is
            // skipped.
            this.arrangeflags = Enum_DALadBlock_ArrangeFlags.None;
            if (MC.S7Pro != null)
            {
                switch (this.e)
                {
                    default:
                        break;
                    case Enum_DALadBlock.And:
                    case Enum_DALadBlock.Or:
                    case Enum_DALadBlock.Branch:
                    case Enum_DALadBlock.Collection:
                        // Children are prepared before their flags are read, so nested flags
                        // propagate upward in a single recursive call.
                        foreach (DALadBlock item in this.items)
                        {
                            item.ArrangePrepare();
                            if (this.e == Enum_DALadBlock.And ||
                                this.e == Enum_DALadBlock.Branch)
                            {
                                // For And and Branch, the left-side flags come from the first
                                // child; an Or or Collection never exposes its children's flags.
                                if (item == this.items.FirstOrDefault())
                                {
                                    if ((item.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.LeftRectangle) != 0)
                                        this.arrangeflags |= Enum_DALadBlock_ArrangeFlags.LeftRectangle;
                                    if ((item.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.SecondLeftRectangle) != 0)
                                        this.arrangeflags |= Enum_DALadBlock_ArrangeFlags.SecondLeftRectangle;
                                }
                                else if (this.items.Count() > 1 &&
                                    item == this.items[1] &&
                                    this.items.FirstOrDefault().E == Enum_DALadBlock.One &&
                                    (this.items.FirstOrDefault().ArrangeFlags & Enum_DALadBlock_ArrangeFlags.LeftRectangle) == 0 &&
                                    (item.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.LeftRectangle) != 0)
                                {
                                    // A second child with a left rectangle counts as the second
                                    // left rectangle only when the first child is a single unit
                                    // without one.
                                    this.arrangeflags |= Enum_DALadBlock_ArrangeFlags.SecondLeftRectangle;
                                }
                            }

                            // The right side mirrors the left side using the last and
                            // second-to-last children, but a Branch takes part only when it has
                            // exactly two items.
                            if (this.e == Enum_DALadBlock.And ||
                                (this.e == Enum_DALadBlock.Branch && this.items.Count() == 2))
                            {
                                if (item == this.items.LastOrDefault())
                                {
                                    if ((item.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.RightRectangle) != 0)
                                        this.arrangeflags |= Enum_DALadBlock_ArrangeFlags.RightRectangle;
                                    if ((item.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.SecondRightRectangle) != 0)
                                        this.arrangeflags |= Enum_DALadBlock_ArrangeFlags.SecondRightRectangle;
                                }
                                else if (this.items.Count() > 1 &&
                                    item == this.items[this.items.Count() - 2] &&
                                    this.items.LastOrDefault().E == Enum_DALadBlock.One &&
                                    (this.items.LastOrDefault().ArrangeFlags & Enum_DALadBlock_ArrangeFlags.RightRectangle) == 0 &&
                                    (item.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.RightRectangle) != 0)
                                {
                                    this.arrangeflags |= Enum_DALadBlock_ArrangeFlags.SecondRightRectangle;
                                }
                            }
                        }
                        break;
                    case Enum_DALadBlock.One:
                        // A single unit drawn as a left-right rectangle marks both sides, and that
                        // is where every rectangle flag starts.
                        if (this.one != null && this.one.Type.Shape.E == Enum_ILadUnitShape.LeftRightRectangle)
                        {
                            this.arrangeflags |= Enum_DALadBlock_ArrangeFlags.LeftRectangle;
                            this.arrangeflags |= Enum_DALadBlock_ArrangeFlags.RightRectangle;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// アレンジします。
        /// </summary>
        public void Arrange()
        {
            // Kinds not listed here are left unarranged, and their bounds stay as the parent set
            // them.
            switch (this.e)
            {
                case Enum_DALadBlock.One:
                    this.ArrangeOne(); break;
                case Enum_DALadBlock.Collection:
                    this.ArrangeCollection(); break;
                case Enum_DALadBlock.And:
                    this.ArrangeAnd(); break;
                case Enum_DALadBlock.Or:
                    this.ArrangeOr(); break;
                case Enum_DALadBlock.Ex:
                    this.ArrangeEx(); break;
                case Enum_DALadBlock.Branch:
                    this.ArrangeBranch(); break;
            }
        }

        /// <summary>
        /// アレンジ 単発です。
        /// </summary>
        public void ArrangeOne()
        {
            if (this.one == null) return;
            // When MC.S7Pro is null, an output unit is pushed to column 7 or beyond; for example,
            // x0 = 3 places it at X = 7 and fills columns 3 to 6 of row y0 with a horizontal line.
            if (MC.S7Pro == null && this.one.IsOutput)
            {
                this.one.X = Math.Max(this.x0, 7);
                this.one.Y = this.y0;
                if(this.one.X > this.x0) this.net.SetH(this.y0, this.x0, this.one.X - 1);
            }
            else
            {
                this.one.X = this.x0;
                this.one.Y = this.y0;
            }
            // Bounds only grow, so the caller's preset X1/Y1 acts as a minimum size.
            this.x1 = Math.Max(this.x1, this.one.X + this.one.Width - 1);
            this.y1 = Math.Max(this.y1, this.one.Y + this.one.Height - 1);
            // The unit is written into the net grid and its values are registered only after its
            // final position is known.
            this.net.Set(this.one);
            LadUnit.ValInfoRegist(this.one);
        }

        /// <summary>
        /// アレンジ 塊です。
        /// </summary>
        public void ArrangeCollection()
        {
            int nMaxWidth = 0;
            int nAcmHeight = 0;
            foreach (DALadBlock block_element in this.items)
            {
                // Children are stacked downward from y0; each one starts with a zero-height box at
                // the running row and the collection's right edge as its minimum X1.
                block_element.X0 = this.x0;
                block_element.X1 = this.x1;
                block_element.Y0 = block_element.Y1 = this.y0 + nAcmHeight;
                // A child flagged LeftRectangle is shifted one column right, leaving column x0
                // free for a connecting line.
                if((block_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.LeftRectangle) != 0)
                {
                    block_element.X0++;
                }
                block_element.Arrange();
                // That free column gets a one-cell horizontal line only if nothing occupies the
                // grid cell yet.
                if ((block_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.LeftRectangle) != 0 &&
                    this.net.GetU(this.x0, this.y0 + nAcmHeight) == null)
                {
                    this.net.SetH(this.y0 + nAcmHeight, this.x0, this.x0);
                }
                // Width is measured from the collection's x0, so the shift for a left rectangle
                // counts toward the width.
                nMaxWidth = Math.Max(nMaxWidth, block_element.X1 - this.x0 + 1);
                nAcmHeight += block_element.Y1 - block_element.Y0 + 1;
            }
            this.x1 = Math.Max(this.x1, this.x0 + nMaxWidth - 1);
            this.y1 = Math.Max(this.y1, this.y0 + nAcmHeight - 1);
        }

        /// <summary>
        /// アレンジ And演算です。
        /// </summary>
        public void ArrangeAnd()
        {
            int nAcmWidth = 0;
            int nMaxHeight = 0;
            // nCmdCkCnt is the number of connector columns still owed before the next rectangle;
            // it starts at 1, so a leading rectangle gets one line cell at x0.
            int nCmdCkCnt = 1;
            foreach (DALadBlock item_element in this.items)
            {
                if(MC.S7Pro != null)
                {
                    // Before a LeftRectangle child, all owed columns are drawn; for example, after
                    // a RightRectangle child (count 2), two line cells are inserted.
                    if ((item_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.LeftRectangle) != 0)
                    {
                        if(nCmdCkCnt > 0)
                        {
                            this.net.SetH(this.y0, this.x0 + nAcmWidth, this.x0 + nAcmWidth + nCmdCkCnt - 1);
                            nAcmWidth += nCmdCkCnt;
                        }
                    }
                    else if ((item_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.SecondLeftRectangle) != 0 ||
                        item_element.E == Enum_DALadBlock.Or)
                    {
                        // A child with a second left rectangle, or an Or, takes one column fewer,
                        // so nothing is drawn unless at least two are owed.
                        if(nCmdCkCnt > 1)
                        {
                            this.net.SetH(this.y0, this.x0 + nAcmWidth, this.x0 + nAcmWidth + nCmdCkCnt - 2);
                            nAcmWidth += nCmdCkCnt - 1;
                        }
                    }
                }
                item_element.X1 = item_element.X0 = this.x0 + nAcmWidth;
                item_element.Y1 = item_element.Y0 = this.y0;
                item_element.Arrange();
                // The running width is recomputed from the child's right edge rather than summed,
                // so the inserted line cells and the child's own width are both included.
                nAcmWidth = item_element.X1 - this.x0 + 1;
                nMaxHeight = Math.Max(nMaxHeight, item_element.Y1 - item_element.Y0 + 1);
                // After each child the owed count is reset: 2 after a right rectangle, 1 after a
                // second right rectangle or an Or. A plain single unit uses up one column, and any
                // other kind clears the count.
                if (MC.S7Pro != null)
                {
                    if ((item_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.RightRectangle) != 0)
                    {
                        nCmdCkCnt = 2;
                    }
                    else if ((item_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.SecondRightRectangle) != 0 ||
                        item_element.E == Enum_DALadBlock.Or)
                    {
                        nCmdCkCnt = 1;
                    }
                    else if (item_element.E == Enum_DALadBlock.One)
                    {
                        if (nCmdCkCnt > 0) nCmdCkCnt--;
                    }
                    else nCmdCkCnt = 0;
                }
            }
            // The row is as tall as its tallest child; the width covers every child and every
            // inserted connector.
            this.x1 = Math.Max(this.x1, this.x0 + nAcmWidth - 1);
            this.y1 = Math.Max(this.y1, this.y0 + nMaxHeight - 1);
        }

        /// <summary>
        /// アレンジ Or演算です。
        /// </summary>
        public void ArrangeOr()
        {
            int nMaxWidth = 0;
            int nAcmHeight = 0;
            int fullcpos = 0;
            foreach (DALadBlock item_element in this.items)
            {
                // lincnt0 and lincnt2 count the one-cell lines added to the left and right of this
                // child, so that the width includes them.
                int lincnt0 = 0;
                int lincnt2 = 0;
                if (MC.S7Pro != null && 
                    (item_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.LeftRectangle) != 0)
                {
                    this.net.SetH(this.y0 + nAcmHeight, this.x0, this.x0);
                    lincnt0 = 1;
                }
                item_element.X0 = this.x0 + lincnt0;
                // The child's minimum right edge is shifted by the same amount as its left edge,
                // which keeps the Or's right edge as the target.
                item_element.X1 = this.x1 + lincnt0;
                item_element.Y0 = fullcpos = this.y0 + nAcmHeight;
                item_element.Y1 = fullcpos;
                item_element.Arrange();
                // A right rectangle gets a one-cell line just past the child's final right edge on
                // the child's first row.
                if (MC.S7Pro != null && 
                    (item_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.RightRectangle) != 0)
                {
                    this.net.SetH(this.y0 + nAcmHeight, item_element.X1 + 1, item_element.X1 + 1);
                    lincnt2 = 1;
                }
                // Example: a child spanning columns 3 to 5, with both extra lines, has width 3 + 1
                // + 1 = 5.
                nMaxWidth = Math.Max(nMaxWidth, item_element.X1 - item_element.X0 + lincnt0 + lincnt2 + 1);
                nAcmHeight += item_element.Y1 - item_element.Y0 + 1;
            }
            this.x1 = Math.Max(this.x1, this.x0 + nMaxWidth - 1);
            this.y1 = Math.Max(this.y1, this.y0 + nAcmHeight - 1);
            // fullcpos holds the first row of the last child, so the vertical rails are drawn only
            // when there are at least two rows. The left rail sits one column before x0 and is
            // skipped at column 0.
            if(fullcpos > this.y0)
            {
                if(this.x0 > 0)
                {
                    this.net.SetV(this.x0 - 1, this.y0, fullcpos);
                }
                this.net.SetV(this.x1, this.y0, fullcpos);
            }
            // Shorter rows are padded to the common right edge; for example, with x0 = 2 and
            // widths 3 and 5, x1 = 6 and the first row gets a line from column 5 to 6.
            foreach (DALadBlock item_element in this.items)
            {
                if(item_element.X1 < this.x1)
                {
                    this.net.SetH(item_element.Y0, item_element.X1 + 1, this.x1);
                }
            }
        }

        /// <summary>
        /// アレンジ 拡張です。
        /// </summary>
        public void ArrangeEx()
        {
            // Children are stacked as in a collection; an Or child counts one extra column, and
            // the unit is placed to the right of the widest child.
            int nMaxWidth = 0;
            int nAcmHeight = 0;
            int fullcpos = 0;
            foreach (DALadBlock item_element in this.items)
            {
                item_element.X0 = x0;
                item_element.X1 = x1;
                item_element.Y0 = fullcpos = this.y0 + nAcmHeight;
                item_element.Y1 = fullcpos;
                item_element.Arrange();
                int x = item_element.X1 - item_element.X0 + 1;
                if(item_element.E == Enum_DALadBlock.Or)
                {
                    x++;
                }
                nMaxWidth = Math.Max(nMaxWidth, x);
                nAcmHeight += item_element.Y1 - item_element.Y0 + 1;
            }
            if(this.one != null)
            {
                var targets = new List<ILadVal>();
                var targets_bottom = new List<ILadVal>();
                int i = 0;
                // The unit's top-left corner sits on the block's first row, just right of the
                // stacked children.
                this.one.X = this.x0 + nMaxWidth;
                this.one.Y = this.y0;
                // Values not placed at the top are split into two groups: empty, coil and T values
                // go into targets, all others into targets_bottom. The two groups set the height
                // separately.
                for (int j = 0; j < (this.one).Count; j++)
                {
                    ILadVal item_element = ((IQList<ILadVal>)this.one)[j];
                    if (!item_element.Type.IsPlaceTop)
                    {
                        switch (item_element.Type.E)
                        {
                            case Enum_ILadValType.EMPTY:
                            case Enum_ILadValType.Coil:
                            case Enum_ILadValType.T:
                                targets.Add(item_element); break;
                            default:
                                targets_bottom.Add(item_element); break;
                        }
                    }
                }
                // Each downward connection in turn is tied to the next child's row, stored
                // relative to y0; once the children run out, the remaining downward connections
                // keep their offsets.
                for (int j = 0; j < this.one.CountEA; j++)
                {
                    ILadEA item_element = this.one.GetEA(j);
                    if (item_element.Dir == Enum_LadEADirection.SDOWN && i < this.items.Count())
                    {
                        item_element.Y = this.items[i++].Y0 - this.y0;
                    }
                }
                // The height reaches the last child's row plus one row per three targets, rounded
                // up, plus one; for example, a last row offset of 2 with 4 targets gives 2 + 1 + 2
                // = 5.
                if (targets.Count() > 0)
                {
                    this.one.Height = Math.Max(this.one.Height, 
                        fullcpos - this.y0 + (targets.Count() - 1) / 3 + 2);
                }
                // Bottom values need one row per three, rounded up, plus one: 1 value gives height
                // 2, and 4 values give 3.
                if (targets_bottom.Count() > 0)
                {
                    this.one.Height = Math.Max(this.one.Height,
                        (targets_bottom.Count() - 1) / 3 + 2);
                }
            }
        }

        /// <summary>
        /// アレンジ 分岐です。
        /// </summary>
        public void ArrangeBranch()
        {
            // The first item is the trunk, placed at x0/y0. Every later item hangs to its right,
            // starting at column x0 + nStartWidth, and the items are stacked downward from y0.
            int nStartWidth = 0;
            int nMaxWidth = 0;
            int nMaxHeight = 0;
            int nAcmHeight = 0;
            int fullcpos = 0;
            for (int i = 0; i < this.items.Count(); i++)
            {
                DALadBlock item_element = this.items[i];
                if(i == 0)
                {
                    item_element.X1 = item_element.X0 = this.x0;
                    item_element.Y1 = item_element.Y0 = this.y0;
                    item_element.Arrange();
                    nStartWidth = item_element.X1 - item_element.X0 + 1;
                    nMaxHeight = item_element.Y1 - item_element.Y0 + 1;
                    // A trunk flagged RightRectangle gets a one-cell line after it, which moves
                    // every branch one column further right.
                    if(MC.S7Pro != null && (item_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.RightRectangle) != 0)
                    {
                        this.net.SetH(this.y0, this.x0 + nStartWidth, this.x0 + nStartWidth);
                        nStartWidth++;
                    }
                }
                else
                {
                    // nAcmHeight starts at zero, so the second item shares the trunk's first row,
                    // and each later item goes below the previous one.
                    item_element.X1 = item_element.X0 = this.x0 + nStartWidth;
                    item_element.Y1 = item_element.Y0 = fullcpos = this.y0 + nAcmHeight;
                    if(MC.S7Pro != null && 
                        (item_element.ArrangeFlags & Enum_DALadBlock_ArrangeFlags.LeftRectangle) != 0)
                    {
                        // A branch with a left rectangle gets a one-cell line and a one-column
                        // shift, except when the block has exactly two items and the trunk is a
                        // single unit without a right rectangle.
                        if(this.items.Count() != 2 ||
                            this.items[0].E != Enum_DALadBlock.One ||
                            (this.items[0].ArrangeFlags & Enum_DALadBlock_ArrangeFlags.RightRectangle) != 0)
                        {
                            this.net.SetH(this.y0 + nAcmHeight, this.x0 + nStartWidth, this.x0 + nStartWidth);
                            item_element.X0++;
                            item_element.X1++;
                        }
                    }
                    item_element.Arrange();
                    nMaxWidth = Math.Max(nMaxWidth, item_element.X1 - (this.x0 + nStartWidth) + 1);
                    nAcmHeight += item_element.Y1 - item_element.Y0 + 1;
                }
            }
            // Unlike the other layouts, the bounds are set outright, not grown: the width is the
            // trunk width plus the widest branch, and the height is the larger of the trunk height
            // and the stacked branch heights.
            int distanceX = nStartWidth + nMaxWidth;
            int distanceY = Math.Max(nMaxHeight, nAcmHeight);
            this.x1 = this.x0 + distanceX - 1;
            this.y1 = this.y0 + distanceY - 1;
            // A vertical line in the trunk's last column, which is its right-rectangle line when
            // one was added, joins the rows from y0 to the last branch's row, but only when there
            // are at least two branches.
            if(this.items.Count() > 2 && fullcpos > this.y0)
            {
                this.net.SetV(this.x0 + nStartWidth - 1, this.y0, fullcpos);
            }
        }

        /// <summary>
        /// メッセージ 印字です。
        /// </summary>
        /// <param name="header">ヘッダーです。</param>
        protected void PrintMessage(string header)
        {
        }

    }
}
