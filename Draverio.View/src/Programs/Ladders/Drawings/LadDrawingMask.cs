/*
 * Builds and animates mask rectangles over cells of a ladder view. DisplayAIGenerated turns a
 * window of a net, either ladder rows or an FBD block tree, into LadDrawingMaskRect children. Each
 * child is placed relative to an origin that CalcTopLeft takes from the view's scanner, and Locate
 * recomputes those placements. FlowVelocity and FlowBandwidth are copied into every child, and
 * spent times are rescaled when the velocity changes. A non-blank comment groups the rects added
 * by one call into a LadDrawingMaskCommentedRange, whose elapsed and total times Timer_Tick
 * updates as cindex moves through the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.UI;
using System.Windows.Media;
using System.Windows;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.Converts.FBDs;
using Draverio.Common.Programs.FBDs;
using System.Threading;
using Draverio.Common.Programs.STLs;
using Draverio.View.Programs.STLs;
using Draverio.View.Programs.FBDs;


namespace Draverio.View.Programs.Ladders.Drawings
{
    /// <summary>
    /// LadDrawingMask
    /// </summary>
    public class LadDrawingMask : MScrollMask
    {
        /// <summary>
        /// Defaults and presets for flow speed and band width. UpdateRender offsets by SpendMS *
        /// FlowVelocity / 1000, so velocity is distance per second of spent time. These are mutable
        /// statics shared by every instance.
        /// </summary>
        public static double FlowVelocity_Normal = 1200;
        public static double FlowBandwidth_Normal = 400;
        public static double FlowVelocity_Modify = 450;
        public static double FlowBandwidth_Modify = 32;
        public static double FlowVelocity_Aborting = 100000;


        // lad-view
        private LadView ladview;

        // lad-aigen
        private LadAIGen aigen;

        // @(topleft_scanpoint)
        // cache scanner-point
        private Point topleft_scanpoint;

        // @(topleft_relatepoint) subtract/add (will be) generated-mask-rects
        // 
        // (x, y) = (0, rd_0-height)
        // 
        // flow generated-mask-rects form x-axis minus-direction
        // if (flow generated-mask-rects to x-axis equal zero) then 
        //   (x, y) = (0, rd_0-height)
        // in general (where i have been @(locate)) then (x, y) = scanner(scanpoint(@(net, wnd).x), scanpoint(@(net, wnd).y))
        // 
        // flow generated-mask-rects form y-axis plus-direction
        // ignore x-axis 
        private Point topleft_relatepoint;

        // @(commented_range_probeindex) on @(cmtranges)
        private int cmtrangeprobe;

        /// <summary>
        /// Caches the LadAIGen and LadView ancestors, then records two values. topleft_scanpoint is
        /// the scanner top-left of the view's UI_In cell, and topleft_relatepoint is where that
        /// cell maps to in mask space. CalcRect subtracts the first and adds the second, so this
        /// must run before rects are recalculated. If an ancestor or the scanner is missing, both
        /// points keep their previous values.
        /// </summary>
        protected void CalcTopLeft()
        {
            // check @(aigen)
            if (aigen == null)
            {
                // The lookup runs only while the cached field is null, so once found the ancestor
                // is reused on every later call.
                aigen = WPFExtends.FindAncestor<LadAIGen>(this);
            }
            if (aigen == null)
            {
                return;
            }

            // check @(ladview)
            if (ladview == null)
            {
                ladview = WPFExtends.FindAncestor<LadView>(aigen);
            }
            if (ladview == null)
            {
                return;
            }

            // check ladview.@(laddscanner)
            LadScanner ladscanner = ladview.LadScanner;
            if (ladscanner == null)
            {
                return;
            }

            // .@(topleft_scanpoint)
            int col_in = ladview.UI_In.X;
            int row_in = ladview.UI_In.Y;
            // The scan point is taken in scanner coordinates, the same space CalcRect reads node
            // areas from, so the subtraction there yields an offset from the UI_In cell.
            this.topleft_scanpoint.X = ladscanner.GetLeft(col_in);
            this.topleft_scanpoint.Y = ladscanner.GetTop(row_in);
            double cellwidth = ladscanner.GetWidth(col_in);
            double cellheight = ladscanner.GetHeight(row_in);

            // .@(topleft_relatepoint)
            double vx = ladview.UI_In.VX;
            double vy = ladview.UI_In.VY;
            if (ladview.UI_In.IsSoftDisabled)
            {
                // ignore vertical-node/horizenral-node for soft-disabled input
                vx = 0;
                vy = 0;
            }
            // VX and VY scale the cell size into a shift. Example: cellwidth 80 and VX 0.5 give X
            // = -40; cellheight 20, VY 0.25 and an RD_0 height of 30 give Y = -5 + 30 = 25.
            this.topleft_relatepoint.X = -cellwidth * vx;
            this.topleft_relatepoint.Y = -cellheight * vy + ladview.RD_0.ActualHeight;
        }


        /// <summary>
        /// LadView
        /// </summary>
        public LadView LadView => this.ladview;

        /// <summary>
        /// LadAIGen
        /// </summary>
        public LadAIGen AIGen => this.aigen;

        /// <summary>
        /// @{ TopLeft_ScanPoint
        /// </summary>
        public Point TopLeft_ScanPoint => this.topleft_scanpoint;

        /// <summary>
        /// @{ TopLeft_RelatePoint
        /// </summary>
        public Point TopLeft_RelatePoint => this.topleft_relatepoint;


        // --- comment detail ---
        private readonly List<LadDrawingMaskCommentedRange> cmtranges = new List<LadDrawingMaskCommentedRange>();
        /// <summary>
        /// commented range
        /// </summary>
        public List<LadDrawingMaskCommentedRange> CommentedRanges => this.cmtranges;
        
        /// <summary>
        /// @{ CommentedRangeProbe
        /// </summary>
        public int CommentedRangeProbe => this.cmtrangeprobe;


        // -- flow velocity --
        private double flowvelocity = FlowVelocity_Normal;
        /// <summary>
        /// flow velocity (@ms)
        /// </summary>
        public double FlowVelocity
        {
            get => this.flowvelocity;
            set
            {
                // check value
                if (value == this.flowvelocity)
                {
                    // ignore the same value
                    return;
                }
                // Values below 1 are dropped, which also keeps the divisor used for baserate
                // positive and non-zero.
                if (value < 1)
                {
                    // ignore too small value
                    return;
                }

                // expand all-rect/commentedranges
                double baserate = this.flowvelocity / value;
                // baserate is old velocity over new, taken before the store. Multiplying SpendMS
                // by it keeps SpendMS * FlowVelocity, and so each rect's drawn offset, nearly
                // unchanged. Example: going from 1200 to 450 gives 2.666..., and SpendMS 300
                // becomes floor(800) = 800, since 300 * 1200 = 800 * 450.
                this.flowvelocity = value;
                for (int i = 0; i < this.children.Count; i++)
                {
                    if (this.children[i] is LadDrawingMaskRect rect)
                    {
                        rect.FlowVelocity = value;
                        rect.SpendMS = (int)Math.Floor(rect.SpendMS * baserate);
                    }
                }
                // Expand Range
                var e = this.GetActivingCommentedRange();
                // Only the range GetActivingCommentedRange returns is rescaled by the same ratio,
                // so its elapsed and total times stay in step with the rescaled rects. Other
                // ranges keep their stored times.
                if (e != null)
                {
                    e.TimeMaxMS = (int)Math.Floor(e.TimeMaxMS * baserate);
                    e.TimePreProbeMS = (int)Math.Floor(e.TimePreProbeMS * baserate);
                    e.TimeMS = (int)Math.Floor(e.TimeMS * baserate);
                }
            }
        }

        // -- flow bandwidth
        private double flowbandwidth = FlowBandwidth_Normal;
        /// <summary>
        /// flow bandwidth (wide)
        /// </summary>
        public double FlowBandwidth
        {
            get => this.flowbandwidth;
            set
            {
                // check value
                if (value == this.flowbandwidth)
                {
                    // ignore the same value
                    return;
                }
                if (value < 1)
                {
                    // ignore too small value
                    return;
                }

                // store and expand all-rect
                this.flowbandwidth = value;
                // Unlike a velocity change, a bandwidth change leaves SpendMS alone and only
                // copies the new value into each child rect.
                for (int i = 0; i < this.children.Count; i++)
                {
                    if (this.children[i] is LadDrawingMaskRect rect)
                    {
                        rect.FlowBandwidth = value;
                    }
                }
            }
        }

        /// <summary>
        /// @{display-aigenerated}
        /// </summary>
        public void DisplayAIGenerated(ILadNet net, Int32Rect wnd, string comment, ILogicDoubleFlower logicflower)
        {
            // check @(aigen)
            if (aigen == null)
            {
                // Same lazy ancestor lookup as CalcTopLeft. The call adds nothing unless the mask
                // sits inside a LadAIGen and a LadView, the view has a scanner, and the net
                // belongs to the program the view shows.
                aigen = WPFExtends.FindAncestor<LadAIGen>(this);
            }
            if (aigen == null)
            {
                return;
            }

            // check @(ladview)
            if (ladview == null)
            {
                ladview = WPFExtends.FindAncestor<LadView>(aigen);
            }
            if (ladview == null)
            {
                return;
            }

            // check ladview.@(laddscanner)
            if (ladview.LadScanner == null)
            {
                return;
            }

            // check @(net).@(parent)
            ILad lad = net.Parent;
            if (lad == null)
            {
                return;
            }

            // check @(ladview).@(lad)
            if (lad != ladview.Lad)
            {
                return;
            }

            // calc @(topleft)
            this.CalcTopLeft();

            // set commented-range
            LadDrawingMaskCommentedRange commentedrange = null;
            // A blank or whitespace comment creates no range. Otherwise Start is the child count
            // before any rect is added, so the range covers exactly the rects this call adds.
            // Probe starts there and is advanced by Timer_Tick.
            if (!string.IsNullOrWhiteSpace(comment))
            {
                commentedrange = new LadDrawingMaskCommentedRange();
                commentedrange.Comment = comment;
                commentedrange.Start = this.children.Count;
                commentedrange.Probe = commentedrange.Start;
                this.cmtranges.Add(commentedrange);
            }

            // display @(net)
            switch (lad.ProgType)
            {
                // Ladder programs get at most one rect per row of wnd. Program types other than
                // Ladder and FBD add no rects, and a range created above then keeps Count 0.
                case Enum_ProgramType.Ladder:
                    // display mask-rect for ladder-mode
                    for (int row = wnd.Y; row < wnd.Y + wnd.Height; row++)
                    {
                        int cfirst = 0;
                        int clast = net.Width - 1;
                        // In Render mode each row is trimmed to the columns holding a unit, a
                        // vertical link in this row, or a vertical link in the row above. The
                        // search runs over the whole net width rather than wnd.X. Example: width 6
                        // with units only at columns 2 and 4 gives cfirst 2, clast 4 and a rect 3
                        // cells wide. In other modes the row spans the window's columns.
                        if (this.aigen.Mode == Enum_LadViewAIGeneration.Render)
                        {
                            // search first-col-x
                            while (cfirst < net.Width
                                && net.GetU(cfirst, row) == null
                                && net.GetV(cfirst, row) == null
                                && net.GetV(cfirst, row - 1) == null)
                            {
                                cfirst++;
                            }

                            // search last-col-x
                            while (cfirst <= clast
                                && net.GetU(clast, row) == null
                                && net.GetV(clast, row) == null
                                && net.GetV(clast, row - 1) == null)
                            {
                                clast--;
                            }
                        }
                        else
                        {
                            // display whole-row
                            cfirst = wnd.X;
                            clast = wnd.X + wnd.Width - 1;
                        }

                        // '.is-empty-row GT 0
                        if (cfirst <= clast)
                        {
                            // The rect takes the view's background colour, or white when that
                            // brush is not a SolidColorBrush. It computes its screen rect from the
                            // origin CalcTopLeft just refreshed and takes the mask's current flow
                            // settings before it joins the children.
                            LadDrawingMaskRect rect = new LadDrawingMaskRect(this);
                            rect.Net = net;
                            rect.RectInNet = new Int32Rect(cfirst, row, clast - cfirst + 1, 1);
                            rect.BackgroundColor = (LadViewItem.Brush_Background as SolidColorBrush)?.Color ?? Colors.White;
                            rect.CalcRect();
                            rect.FlowDirection = MScrollFlowDirection.XAxis_Minus;
                            rect.FlowVelocity = this.FlowVelocity;
                            rect.FlowBandwidth = this.FlowBandwidth;
                            if (commentedrange != null)
                            {
                                // Summing each rect's MaxMS makes TimeMaxMS the time the whole
                                // group needs to finish.
                                commentedrange.TimeMaxMS += rect.MaxMS;
                            }
                            this.Add(rect);
                        }
                    }
                    if (commentedrange != null)
                    {
                        // Count is the number of rects this call appended.
                        commentedrange.Count = this.children.Count - commentedrange.Start;
                    }
                    return;
                // FBD programs need a block tree from logicflower and the net's FbdNet. Block
                // coordinates are relative to wnd, and each block becomes its own rect.
                case Enum_ProgramType.FBD:
                    // check logic-doublflower.@(fbdblock)
                    if (logicflower == null)
                    {
                        return;
                    }
                    IFbdBlock block = logicflower.FbdBlock;
                    if (block == null)
                    {
                        return;
                    }
                    
                    // check @(net).@(fbdnet)
                    IFbdNet fbdnet = net.FbdNet;
                    if (fbdnet == null)
                    {
                        return;
                    }

                    // generate mask-rect
                    this.DisplayAIGenerated(fbdnet, wnd, block);
                    if (commentedrange != null)
                    {
                        commentedrange.Count = this.children.Count - commentedrange.Start;

                        // re-calc commented-range @(timemax)
                        commentedrange.TimeMaxMS = 0;
                        // The FBD overload adds rects without touching the range, so the total is
                        // summed afterwards over the newly added children.
                        for (int i = commentedrange.Start; i < commentedrange.Start + commentedrange.Count; i++)
                        {
                            if (this.children[i] is LadDrawingMaskRect rect)
                            {
                                commentedrange.TimeMaxMS += rect.MaxMS;
                            }
                        }
                    }
                    return;
            }

        }

        /// <summary>
        /// @{display-aigenerated} (fbd-block)
        /// </summary>
        protected void DisplayAIGenerated(IFbdNet net, Int32Rect wnd, IFbdBlock block)
        {
            // A null block gives a null E and falls to default. Only units, values and their
            // And/Branch combinations produce rects.
            switch (block?.E)
            {
                // Unit and Value blocks are widened by one cell on each side. Example: X 3, width
                // 2 becomes X 2, width 4.
                case Enum_FbdBlock.Unit:
                    Int32Rect block0 = new Int32Rect(block.X - 1, block.Y, block.Width + 2, block.Height);
                    this.GenerateMaskRect(net, wnd, block0);
                    return;
                case Enum_FbdBlock.Value:
                    Int32Rect block1 = new Int32Rect(block.X - 1, block.Y, block.Width + 2, block.Height);
                    this.GenerateMaskRect(net, wnd, block1);
                    return;
                case Enum_FbdBlock.And:
                case Enum_FbdBlock.Branch:
                    break;
                default:
                    return;
            }

            // for comboBlock
            if (block.Count > 0)
            {
                IFbdBlock block1 = block[0];
                Int32Rect block2 = new Int32Rect(block1.X - 1, block1.Y, block1.Width + 2, block1.Height);
                this.GenerateMaskRect(net, wnd, block2);
            }
            for (int i = 1; i < block.Count; i++)
            {
                IFbdBlock block2 = block[i];
                this.DisplayAIGenerated(net, wnd, block2);
            }
        }

        /// <summary>
        /// @{display-aigenerated} (generate maskrect for one-fbdblock)
        /// </summary>
        protected void GenerateMaskRect(IFbdNet net, Int32Rect wnd, Int32Rect block)
        {
            // A block with no width or no height adds no rect.
            if (block.Width <= 0)
            {
                return;
            }
            if (block.Height <= 0)
            {
                return;
            }

            LadDrawingMaskRect rect = new LadDrawingMaskRect(this);
            rect.Net = net.LadNet;
            // Adding wnd.X and wnd.Y turns window-relative block cells into net cells. Net is set
            // to the ladder net behind the FBD net, because CalcRect reads Parent and FbdNet from
            // it.
            rect.RectInNet = new Int32Rect(block.X + wnd.X, block.Y + wnd.Y, block.Width, block.Height);
            rect.BackgroundColor = (LadViewItem.Brush_Background as SolidColorBrush)?.Color ?? Colors.White;
            rect.CalcRect();
            rect.FlowDirection = MScrollFlowDirection.XAxis_Minus;
            rect.FlowVelocity = this.FlowVelocity;
            rect.FlowBandwidth = this.FlowBandwidth;
            this.Add(rect);
        }

        /// <summary>
        /// @{locate} (after @(scrollbar) moved/resized)
        /// </summary>
        public void Locate()
        {
            // calc @(topleft)
            this.CalcTopLeft();

            // recalc all-maskrect cell
            for (int i = cindex; i < this.children.Count; i++)
            {
                // Rects before cindex are skipped. From cindex on, each rect recomputes its
                // placement from the refreshed origin and is rendered again.
                if (this.children[i] is LadDrawingMaskRect rect)
                {
                    rect.CalcRect();
                    rect.UpdateRender();
                }
            }
        }

        /// <summary>
        /// @{get-activing-commentedrange}
        /// return null for no activing commentedrange on @(activingprocess)-@(maskrect)
        /// </summary>
        public LadDrawingMaskCommentedRange GetActivingCommentedRange()
        {
            // Returns the range at cmtrangeprobe only while cindex lies in [Start, Start + Count);
            // for example, Start 4 and Count 3 match cindex 4, 5 or 6. A probe outside the list,
            // or a cindex outside the range, yields null.
            if (this.cmtrangeprobe < 0)
            {
                return null;
            }
            if (this.cmtrangeprobe >= this.cmtranges.Count)
            {
                return null;
            }
            LadDrawingMaskCommentedRange e = this.cmtranges[this.cmtrangeprobe];
            if (this.cindex < e.Start)
            {
                return null;
            }
            if (this.cindex >= e.Start + e.Count)
            {
                return null;
            }
            return e;
        }

        /// <summary>
        /// @{tick-trigger}
        /// </summary>
        protected override void Timer_Tick(object sender, EventArgs e)
        {
            // The base tick runs first, so the range bookkeeping below reads cindex as the base
            // left it.
            base.Timer_Tick(sender, e);

            // refresh @(cmtrangeprobe)
            if (this.cmtrangeprobe < this.cmtranges.Count)
            {
                LadDrawingMaskCommentedRange commentedrange = this.cmtranges[this.cmtrangeprobe];
                // The probe moves to the next range once cindex has reached or passed the current
                // range's end. It moves at most one range per tick, so skipping several ranges
                // takes several ticks.
                if (this.cindex >= commentedrange.Start && this.cindex >= commentedrange.Start + commentedrange.Count)
                {
                    this.cmtrangeprobe++;
                }
            }

            // refresh @(commentedrange).@(probe,timepreprobe,time)
            if (this.cmtrangeprobe < this.cmtranges.Count)
            {
                LadDrawingMaskCommentedRange commentedrange = this.cmtranges[this.cmtrangeprobe];
                if (this.cindex >= commentedrange.Start && this.cindex < commentedrange.Start + commentedrange.Count)
                {
                    // Guards the read of children at cindex, which may equal or exceed the child
                    // count.
                    if (this.cindex < this.children.Count)
                    {
                        LadDrawingMaskRect rect = null;
                        // Probe catches up to cindex, adding the MaxMS of each finished rect into
                        // TimePreProbeMS exactly once. TimeMS then adds the current rect's
                        // SpendMS. Example: finished rects of 300 and 500 ms and a current SpendMS
                        // of 100 give TimePreProbeMS 800 and TimeMS 900.
                        while (commentedrange.Probe < this.cindex)
                        {
                            rect = this.children[commentedrange.Probe] as LadDrawingMaskRect;
                            commentedrange.TimePreProbeMS += rect.MaxMS;
                            commentedrange.Probe++;
                        }
                        rect = this.children[this.cindex] as LadDrawingMaskRect;
                        commentedrange.TimeMS = commentedrange.TimePreProbeMS + rect.SpendMS;
                    }
                }
            }
        }
    }




    /// <summary>
    /// LadDrawingMaskRect
    /// </summary>
    public class LadDrawingMaskRect : MScrollMaskRect
    {
        // mask
        private LadDrawingMask mask;

        // net which scaned
        private ILadNet net;

        // rect in net
        private Int32Rect rectinnet;

        // cached wrench-emoji text
        private static FormattedText wrench_emoji;


        /// <summary>
        /// LadDrawingMaskRect
        /// </summary>
        public LadDrawingMaskRect(LadDrawingMask _mask)
        {
            // The mask supplies the LadView, the scanner origin and the AIGen mode that CalcRect
            // and UpdateRender read.
            this.mask = _mask;
        }


        /// <summary>
        /// LadDrawingMask
        /// </summary>
        public LadDrawingMask Mask => this.mask;

        /// <summary>
        /// net
        /// </summary>
        public ILadNet Net
        {
            get => this.net;
            set => this.net = value;
        }

        /// <summary>
        /// rect in net
        /// </summary>
        public Int32Rect RectInNet
        {
            get => this.rectinnet;
            set => this.rectinnet = value;
        }


        /// <summary>
        /// @{calc-rect}
        /// </summary>
        public void CalcRect()
        {
            // check mask
            if (this.mask == null)
            {
                // When the mask, its view, the net's parent program or the scanner is missing,
                // Rect keeps its previous value.
                return;
            }

            // check mask.@(ladview)
            LadView view = this.mask.LadView;
            if (view == null)
            {
                return;
            }

            // check @(net).@(lad)
            ILad lad = this.net.Parent;
            if (lad == null)
            {
                return;
            }

            // check ladview.@(ladscanner)
            LadScanner scanner = view.LadScanner;
            if (scanner == null)
            {
                return;
            }

            // calc @(drawing-rect)
            Rect nodeareainpgm = new Rect();
            // Each branch maps the first and last cells of RectInNet to scanner columns and rows,
            // then spans from the first cell's left/top to the last cell's left + width and top +
            // height. That scanner rect is then shifted into mask space: its top-left minus
            // TopLeft_ScanPoint plus TopLeft_RelatePoint. Example: node X 400, scan X 320 and
            // relate X -40 give X 40. Other program types give a zero-size rect.
            switch (lad.ProgType)
            {
                case Enum_ProgramType.Ladder:
                    {
                        // get node-left-area-info
                        LadScanItem lsi = new LadScanItem(Enum_ILadScanItem.Unit, this.net, this.rectinnet.X, this.rectinnet.Y, 0);
                        int col_left = scanner.GetX(lsi);
                        int row_left = scanner.GetY(lsi);
                        double left_left = scanner.GetLeft(col_left);
                        double top_left = scanner.GetTop(row_left);

                        // get node-right-area-info
                        if ((lad.ShowMode & Enum_ShowMode.EdgeRightComplete) != Enum_ShowMode.None)
                        {
                            // compatible with undefined lad-view's behavior
                            lsi = new LadScanItem(Enum_ILadScanItem.Unit, this.net, this.rectinnet.X + this.rectinnet.Width - 1, this.rectinnet.Y + this.rectinnet.Height - 1, 0);
                        }
                        else
                        {
                            // The two cases differ only in the last LadScanItem argument for the
                            // bottom-right cell, 0 with EdgeRightComplete and 2 without.
                            lsi = new LadScanItem(Enum_ILadScanItem.Unit, this.net, this.rectinnet.X + this.rectinnet.Width - 1, this.rectinnet.Y + this.rectinnet.Height - 1, 2);
                        }
                        int col_right = scanner.GetX(lsi);
                        int row_right = scanner.GetY(lsi);
                        double left_right = scanner.GetLeft(col_right) + scanner.GetWidth(col_right);
                        double top_right = scanner.GetTop(row_right) + scanner.GetHeight(row_right);

                        // output
                        nodeareainpgm.X = left_left;
                        nodeareainpgm.Y = top_left;
                        // Example: the first cell left at 100 and the last cell at 340 with width
                        // 40 give a width of 340 + 40 - 100 = 280.
                        nodeareainpgm.Width = left_right - left_left;
                        nodeareainpgm.Height = top_right - top_left;
                    }
                    break;
                case Enum_ProgramType.STL:
                    {
                        // get node-left-area-info
                        StlScanItem lsi = new StlScanItem(Enum_IStlScanItem.Unit, this.net.StlNet, 0, this.rectinnet.Y);
                        // STL rects span the whole line. The left edge comes from column 0 and the
                        // right from StlNet.Width - 1, whatever RectInNet.X and Width hold; only
                        // the rows come from RectInNet.
                        int col_left = scanner.GetX(lsi);
                        int row_left = scanner.GetY(lsi);
                        double left_left = scanner.GetLeft(col_left);
                        double top_left = scanner.GetTop(row_left);

                        // get node-right-area-info
                        if ((lad.ShowMode & Enum_ShowMode.EdgeRightComplete) != Enum_ShowMode.None)
                        {
                            // compatible with undefined lad-view's behavior
                            lsi = new StlScanItem(Enum_IStlScanItem.Unit, this.net.StlNet, this.net.StlNet.Width - 1, this.rectinnet.Y + this.rectinnet.Height - 1);
                        }
                        else
                        {
                            lsi = new StlScanItem(Enum_IStlScanItem.Unit, this.net.StlNet, this.net.StlNet.Width - 1, this.rectinnet.Y + this.rectinnet.Height - 1);
                        }
                        int col_right = scanner.GetX(lsi);
                        int row_right = scanner.GetY(lsi);
                        double left_right = scanner.GetLeft(col_right) + scanner.GetWidth(col_right);
                        double top_right = scanner.GetTop(row_right) + scanner.GetHeight(row_right);

                        // output
                        nodeareainpgm.X = left_left;
                        nodeareainpgm.Y = top_left;
                        nodeareainpgm.Width = left_right - left_left;
                        nodeareainpgm.Height = top_right - top_left;
                    }
                    break;
                case Enum_ProgramType.FBD:
                    {
                        // get node-left-area-info
                        FbdScanItem lsi = new FbdScanItem(Enum_IFbdScanItem.Unit, this.net.FbdNet, this.rectinnet.X, this.rectinnet.Y);
                        int col_left = scanner.GetX(lsi);
                        int row_left = scanner.GetY(lsi);
                        double left_left = scanner.GetLeft(col_left);
                        double top_left = scanner.GetTop(row_left);

                        // get node-right-area-info
                        if ((lad.ShowMode & Enum_ShowMode.EdgeRightComplete) != Enum_ShowMode.None)
                        {
                            // compatible with undefined lad-view's behavior
                            lsi = new FbdScanItem(Enum_IFbdScanItem.Unit, this.net.FbdNet, this.rectinnet.X + this.rectinnet.Width - 1, this.rectinnet.Y + this.rectinnet.Height - 1);
                        }
                        else
                        {
                            lsi = new FbdScanItem(Enum_IFbdScanItem.Unit, this.net.FbdNet, this.rectinnet.X + this.rectinnet.Width - 1, this.rectinnet.Y + this.rectinnet.Height - 1);
                        }
                        int col_right = scanner.GetX(lsi);
                        int row_right = scanner.GetY(lsi);
                        double left_right = scanner.GetLeft(col_right) + scanner.GetWidth(col_right);
                        double top_right = scanner.GetTop(row_right) + scanner.GetHeight(row_right);

                        // output
                        nodeareainpgm.X = left_left;
                        nodeareainpgm.Y = top_left;
                        nodeareainpgm.Width = left_right - left_left;
                        nodeareainpgm.Height = top_right - top_left;
                    }
                    break;
            }

            // calc @(vector)
            Point topleft_relatepoint = nodeareainpgm.TopLeft - this.mask.TopLeft_ScanPoint + this.mask.TopLeft_RelatePoint;

            // set maskrect.@(rect)
            base.Rect = new Rect(topleft_relatepoint, nodeareainpgm.Size);
        }

        /// <summary>
        /// @{update-render}
        /// </summary>
        protected override void UpdateRender(DrawingContext ctx)
        {
            // .@{update-render}
            base.UpdateRender(ctx);

            // '.(is-not-finalized)
            if (this.SpendMS >= this.MaxMS)
            {
                // Once SpendMS reaches MaxMS, only the base drawing is done.
                return;
            }

            // '.(is-finalized)
            if (this.mask?.AIGen?.Mode == Enum_LadViewAIGeneration.RenderAbortingFinal)
            {
                // draw align bar(like wrench-emoji)
                double xsfx = this.SpendMS * this.FlowVelocity / 1000;
                // xsfx is how far the flow has advanced, SpendMS * FlowVelocity / 1000, clamped to
                // [0, Rect.Width]. Example: 200 ms at 450 gives 90. flow is the part of the rect
                // not yet passed.
                if (xsfx > this.Rect.Width)
                {
                    xsfx = this.Rect.Width;
                }
                else
                {
                    xsfx = Math.Max(xsfx, 0);
                }
                Rect flow = new Rect(this.Rect.X + xsfx, this.Rect.Y, this.Rect.Width - xsfx, this.Rect.Height);
                {
                    // calc @(wrench-emoji).@(formattedtext)
                    if (wrench_emoji == null)
                    {
                        // The glyph is built once and held in a static, so every rect reuses the
                        // culture, font, size and colour of the first creation.
                        wrench_emoji = new FormattedText("🔧", Thread.CurrentThread.CurrentUICulture, System.Windows.FlowDirection.LeftToRight, new Typeface(new FontFamily("Consolas"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), 24, new SolidColorBrush(Color.FromArgb(0xA0, 0x80, 0xff, 0x80)));
                        wrench_emoji.TextAlignment = TextAlignment.Center;
                    }
                    // push-transformgroup (t1*r1)
                    Point realrotateorigin = new Point(flow.X + wrench_emoji.Width / 2, flow.Y + flow.Height / 2);
                    // The pivot sits half a glyph width right of flow's left edge and is centred
                    // vertically. The text is centre-aligned at that x and lifted by half its
                    // height, so the wrench spins about its own centre. The angle is SpendMS / 500
                    // * 360, one full turn per 500 ms; 125 ms gives 90 degrees.
                    ctx.PushTransform(
                        new RotateTransform(
                        this.SpendMS / 500.0 * 360, realrotateorigin.X, realrotateorigin.Y));
                    // draw
                    ctx.DrawText(wrench_emoji, new Point(realrotateorigin.X, realrotateorigin.Y - wrench_emoji.Height / 2));
                    // pop-transformgroup
                    ctx.Pop();
                }
            }
        }

    }


    /// <summary>
    /// ladderunit-range with comnent
    /// </summary>
    public class LadDrawingMaskCommentedRange
    {
        /// <summary>
        /// comment.{string}
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// start.{-lad-scan-item-index}.{lad-draw-mask-rect-index}
        /// </summary>
        public int Start { get; set; }
        /// <summary>
        /// count.{lad-draw-mask-rect-count}
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// probe.{-lad-scan-item-index}.{lad-draw-mask-rect-index}
        /// update while @probe is close @(activingindex)
        /// </summary>
        public int Probe { get; set; }
        /// <summary>
        /// (@probe - @start) of [@runindex].{target-time}
        /// </summary>
        public int TimePreProbeMS { get; set; }
        /// <summary>
        /// all-ladderunit-range need @time
        /// </summary>
        public int TimeMaxMS { get; set; }
        /// <summary>
        /// @(ladderunit-which-active) finish @time
        /// </summary>
        public int TimeMS { get; set; }
    }
}
