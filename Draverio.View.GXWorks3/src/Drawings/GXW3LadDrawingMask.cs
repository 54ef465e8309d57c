/*
 * Builds animated masking rectangles over ladder rows shown by an ancestor GXW3LadView, and tracks
 * timing for runs of those rectangles that carry a comment. DisplayAIGenerated finds the given
 * network among the view core's nets. It turns each row inside the requested window into a
 * GXW3LadDrawingMaskRect placed in ladder-wide coordinates, then appends it to the base's
 * children. CalcTopLeft converts scroll state into the offsets each rectangle's CalcRect uses to
 * reach screen coordinates. When a comment is given, the rectangles added by one call are recorded
 * as a commented range. Timer_Tick walks cmtrangeprobe and the base's current index cindex through
 * those ranges to fill in elapsed and total milliseconds. Changing FlowVelocity rescales times
 * that are already under way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Draverio.Common.Programs.Ladders;
using View = Draverio.View.GXWorks3;

namespace Draverio.View.GXWorks3.Drawings
{
    public class GXW3LadDrawingMask : Draverio.Common.UI.MScrollMask
    {
        #region フィールド

        #region ┗存在シーケンスの集計記録

        /// <summary>
        /// ライブラリの指定範囲の存在シーケンスの概算処理時間の記録です。
        /// </summary>
        /// 
        private readonly List<GXW3LadDrawingMaskCommentedRange> cmtranges = new List<GXW3LadDrawingMaskCommentedRange>();

        /// <summary>
        /// 現在到達している概算処理時間の指標を取得します。
        /// </summary>
        /// 
        private int cmtrangeprobe;

        #endregion

        #region ┗アニメーションの流速

        /// <summary>
        /// 現在のアニメーションの流速を表します。
        /// </summary>
        /// 
        private double flowvelocity = FlowVelocity_Normal;

        #endregion

        #endregion

        #region プロパティ

        #region ●ビュー情報

        #region ▽ビュー

        /// <summary>
        /// The view is found once, as an ancestor of aigen, and then cached. It is searched for
        /// again only while it is still null.
        /// </summary>
        private GXW3LadView ladview;

        /// <summary>
        /// パイプラインが表示されているビューを取得します。
        /// </summary>
        /// <value>パイプラインが表示されているビュー。</value>
        /// 
        public GXW3LadView LadView
        {
            get { return this.ladview; }
        }

        #endregion

        #region ▽AIジェネレータ

        /// <summary>
        /// The AI generator is the mask's own visual ancestor. Until it is found, CalcTopLeft and
        /// DisplayAIGenerated return without doing anything.
        /// </summary>
        private GXW3LadAIGen aigen;

        /// <summary>
        /// パイプラインが表示されているビューの AI ジェネレータを取得します。
        /// </summary>
        /// <value>AI ジェネレータ</value>
        /// 
        public GXW3LadAIGen AIGen
        {
            get { return this.aigen; }
        }

        #endregion

        #endregion

        #region ●基準座標

        #region ▽基準座標

        /// <summary>
        /// Holds the ladder-space point at the view's current scroll origin. Each rectangle
        /// subtracts it from its RectGlobal.
        /// </summary>
        private Point topleft_scanpoint;

        /// <summary>
        /// パイプラインが表示されているビューのスクロール位置を基準に計算した基準座標を取得します。
        /// </summary>
        /// <value>パイプラインが表示されているビューのスクロール位置を基準に計算した基準座標です。</value>
        /// 
        public Point TopLeft_ScanPoint
        {
            get { return this.topleft_scanpoint; }
        }

        #endregion

        #region ▽基準座標調整値

        /// <summary>
        /// An offset added after that subtraction. It is a 20-unit margin minus a fraction of the
        /// current block size, given by the view's VX and VY.
        /// </summary>
        private Point topleft_relatepoint;

        /// <summary>
        /// パイプラインが表示されているビューのコントロール内寸から算出される基準座標の調整値を取得します。
        /// </summary>
        /// <value>パイプラインが表示されているビューのコントロール内寸から算出される基準座標の調整値です。</value>
        /// 
        public Point TopLeft_RelatePoint
        {
            get { return this.topleft_relatepoint; }
        }

        #endregion

        #endregion

        #region ●存在シーケンスの集計記録

        #region ▽集計記録

        /// <summary>
        /// ライブラリの指定範囲の存在シーケンスの概算処理時間の記録を取得します。
        /// </summary>
        /// <value>ライブラリの指定範囲の存在シーケンスの概算処理時間の記録です。</value>
        /// <remarks>
        /// <para>
        /// 特に変更したいプロパティではありません。
        /// </para>
        /// <para>プロパティを提供する意味もそこまで感じていません。</para>
        /// </remarks>
        /// 
        public List<GXW3LadDrawingMaskCommentedRange> CommentedRanges
        {
            // Returns the live list, not a copy.
            get { return this.cmtranges; }
        }

        #endregion

        #region ▽到達指標

        /// <summary>
        /// 現在到達している概算処理時間の指標を取得します。
        /// </summary>
        /// <value>現在到達している概算処理時間の指標です。</value>
        /// <remarks>
        /// <para>
        /// 特に変更したいプロパティではありません。
        /// </para>
        /// <para>プロパティを提供する意味もそこまで感じていません。</para>
        /// </remarks>
        /// 
        public int CommentedRangeProbe
        {
            get { return this.cmtrangeprobe; }
        }

        #endregion

        #endregion

        #region ●アニメーションの流速

        #region ▽流速

        /// <summary>
        /// 現在のアニメーションの流速を取得または設定します。
        /// </summary>
        /// <value>現在のアニメーションの流速です。</value>
        /// 
        public double FlowVelocity
        {
            get { return this.flowvelocity; }
            set
            {
                // Repeating the current value is ignored, which skips a pass that would multiply
                // every time by 1.
                if (value == this.flowvelocity)
                    return;
                // Values below 1.0 are rejected without change, which also keeps the division
                // below away from zero.
                if (value < 1.0)
                    return;

                // Times are scaled by old velocity divided by new velocity, so spent time
                // multiplied by velocity stays about the same. From 1200 to 100000, mul is 0.012,
                // and a rectangle that has spent 5000 ms becomes floor(60) = 60 ms. The product is
                // 6,000,000 in both cases.
                double mul = this.flowvelocity / value;

                this.flowvelocity = value;
                // Every child of this type is updated, including ones before cindex. Children of
                // other types are skipped.
                for (int i = 0; i < this.children.Count; i++)
                {
                    GXW3LadDrawingMaskRect rect = this.children[i] as GXW3LadDrawingMaskRect;
                    if (rect != null)
                    {
                        rect.FlowVelocity = value;
                        rect.SpendMS = (int)Math.Floor(rect.SpendMS * mul);
                    }
                }

                // Only the range that contains cindex is rescaled. Ranges before or after it keep
                // their stored times.
                var cmts = this.GetActivingCommentedRange();
                if (cmts != null)
                {
                    // Flooring the result can drop up to 1 ms from each value on each velocity
                    // change.
                    cmts.TimeMaxMS       = (int)Math.Floor(cmts.TimeMaxMS * mul);
                    cmts.TimePreProbeMS  = (int)Math.Floor(cmts.TimePreProbeMS * mul);
                    cmts.TimeMS          = (int)Math.Floor(cmts.TimeMS * mul);
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #region 定数

        #region ●アニメーションの流速

        #region ▼FlowVelocity_Normal

        /// <summary>
        /// 通常のアニメーションを再生するときの流速です。
        /// </summary>
        /// 
        public static double FlowVelocity_Normal = 1200.0;

        #endregion

        #region ▼FlowVelocity_Modify

        /// <summary>
        /// 編集中のアニメーションを再生するときの流速です。
        /// </summary>
        /// 
        public static double FlowVelocity_Modify = 400.0;

        #endregion

        #region ▼FlowVelocity_Aborting

        /// <summary>
        /// 中止中のアニメーションを再生するときの流速です。
        /// </summary>
        /// 
        public static double FlowVelocity_Aborting = 100000.0;

        #endregion

        #endregion

        #endregion

        #region メソッド

        #region ●基準座標の更新

        #region ▽基準座標の更新

        /// <summary>
        /// 基準座標を更新します。
        /// </summary>
        /// 
        protected void CalcTopLeft()
        {
            // view.
            if (this.aigen == null)
                this.aigen = this.FindAncestor<GXW3LadAIGen>();
            // Before the mask is placed under a GXW3LadAIGen, this returns early and the two
            // points keep their previous values.
            if (this.aigen == null)
                return;

            if (this.ladview == null)
                this.ladview = this.aigen.FindAncestor<GXW3LadView>();
            if (this.ladview == null)
                return;

            // ladview.Core.
            var core = this.ladview.Core;
            // Without a core there are no sizes to read, so the earlier top-left values stay in
            // place.
            if (core == null)
                return;

            // posi.
            int x = this.ladview.UI_Main.X;
            // UI_Main's X and Y select which position the core's actual left, top, width and
            // height are taken for.
            int y = this.ladview.UI_Main.Y;

            // pagination.
            this.topleft_scanpoint.X = core.GetActualLeft(x);
            this.topleft_scanpoint.Y = core.GetActualTop(y);

            // core size.
            double rw = core.GetActualWidth(x);
            // The width and height come from the core for the same X and Y used for the scan
            // point.
            double rh = core.GetActualHeight(y);

            // relate.
            double relaterw = this.ladview.UI_Main.VX;
            // VX and VY scale those sizes into the part subtracted from the margin.
            double relaterh = this.ladview.UI_Main.VY;
            
            // soft disabled ?
            if (this.ladview.UI_Main.IsSoftDisabled)
            {
                // When soft-disabled, the offset is reduced to the bare 20-unit margin.
                relaterw = 0;
                relaterh = 0;
            }

            // For example, rw = 100 and VX = 0.5 give X = -50 + 20 = -30.
            this.topleft_relatepoint.X = -rw * relaterw + 20;
            this.topleft_relatepoint.Y = -rh * relaterh + 20;
        }

        #endregion

        #endregion

        #region ●表示範囲の登録

        #region ▽表示領域 (AI Generated) の表示登録

        /// <summary>
        /// AI ジェネレータにて出力された範囲を表示領域としてマスキング対象に登録します。
        /// </summary>
        /// <param name="net">AI ジェネレータにて出力された対象の範囲が属するネットワークです。</param>
        /// <param name="wnd">
        /// AI ジェネレータにて出力された対象の画面ブロック座標範囲です。
        /// <para>伴ってキャパシティと範囲において可能な最大回数の行結線が走査されます。</para>
        /// </param>
        /// <param name="comment">
        /// AI ジェネレータにて出力された対象の範囲の表示時にポップアップ表示されるコメント
        /// です。
        /// <para>null 値または空が指定された場合はポップアップ表示されません。</para>
        /// </param>
        /// 
        public void DisplayAIGenerated(ILadNet net, Int32Rect wnd, string comment)
        {
            // aigen.
            if (this.aigen == null)
                this.aigen = this.FindAncestor<GXW3LadAIGen>();
            // Uses the same lazy ancestor lookup as CalcTopLeft. The call is dropped silently if
            // the lookup fails.
            if (this.aigen == null)
                return;

            // ladview.
            if (this.ladview == null)
                this.ladview = this.aigen.FindAncestor<GXW3LadView>();
            if (this.ladview == null)
                return;

            // ladview.Core.
            var core = this.ladview.Core;
            // Without a core there is nothing to measure rows against, so no rectangles are added.
            if (core == null)
                return;

            // lad.
            ILad lad = net.Parent;
            if (lad == null)
                return;
            // The network must belong to the very ladder object the core shows. Reference equality
            // is used, so an equal but separate ladder is rejected.
            if (!object.ReferenceEquals(lad, core.Lad))
                return;

            // core location.
            this.CalcTopLeft();

            // commented.
            GXW3LadDrawingMaskCommentedRange commented = null;
            // A range is recorded only for text that is not blank. It is added before any
            // rectangle, so Start is the index the first new child will get. With 10 existing
            // children, Start and Probe are both 10. If the network is not found afterwards, the
            // range stays in the list with Count 0.
            if (!string.IsNullOrWhiteSpace(comment))
            {
                commented = new GXW3LadDrawingMaskCommentedRange();
                commented.Comment = comment;
                commented.Start = this.children.Count;
                commented.Probe = commented.Start;
                this.cmtranges.Add(commented);
            }

            // netcore.
            GXW3LadNet netcorebase = null;

            // globalyoffset.
            int oalstglobaly = 0;
            // These hold the row count and the pixel height of every network that comes before the
            // target one in core.Nets.
            double oalstglobalyheight = 0;

            // Each element of core.Nets is cast to GXW3LadNet. Totals grow only until the matching
            // network is reached.
            foreach (GXW3LadNet subject in core.Nets)
            {
                if (object.ReferenceEquals(subject.Net, net))
                {
                    netcorebase = subject;
                    break;
                }
                oalstglobaly += subject.Rows.Count;
                oalstglobalyheight += subject.GetActualHeight();
            }
            // A network missing from the core ends the call before any row is processed.
            if (netcorebase == null)
                return;

            // comment.
            bool showcomment = false;
            // When the Comment flag is set in the ladder's ShowMode, every row's CommentHeight
            // counts toward both offsets and rectangle heights.
            if ((lad.ShowMode & Enum_ShowMode.Comment) != 0)
                showcomment = true;

            // commentglobalyoffset.
            double oalstglobalycmtoffset = 0;

            // rows.
            for (int scanrow=0; scanrow<netcorebase.Rows.Count; scanrow++)
            {
                // oalstglobalycmtoffset tracks the height of this network's rows scanned so far.
                // The finally block adds a row's height even when the row is skipped by continue,
                // stops the loop with break, or fails; the empty catch swallows any exception and
                // drops only that row.
                GXW3LadRow row = netcorebase.Rows[scanrow];
                                    
                // comment row.
                if (row is GXW3LadLineCommentRow)
                {
                    // Line-comment rows add only their fixed default height. They never enter the
                    // try, so the finally block does not add a unit height for them.
                    oalstglobalycmtoffset += GXW3LadLineComment.DefaultHeight;
                    continue;
                }

                // process.
                try
                {
                    // skip top.
                    if (row.Y < wnd.Y)
                        continue;

                    // skip bottom.
                    if (row.Y >= wnd.Y + wnd.Height)
                        break;

                    #region Rect: wnd range処理要素

                    // left.
                    int wx1 = row.X;

                    // right.
                    int wx2 = row.X + row.CapacityWidth - 1;

                    // by mode.
                    if (this.aigen.Mode == Enum_LadViewAIGeneration.ProduceOnly)
                    {
                        // produce mode : shortly.
                        // state : wx1 to right.
                        while (wx1 <= wx2)
                        {
                            // In ProduceOnly mode, wx1 moves right past cells where GetU at the
                            // cell, GetV at the cell and GetV on the row above all return null. It
                            // stops at the first cell where any of them is set. If the first such
                            // cell is at column 3 of a row starting at 0, wx1 becomes 3.
                            if (net.GetU(wx1, row.Y) != null)
                                break;
                            if (net.GetV(wx1, row.Y) != null)
                                break;

                            if (net.GetV(wx1, row.Y - 1) != null)
                                break;

                            wx1++;
                        }
                        // state : wx2 to left.
                        while (wx1 <= wx2)
                        {
                            // This trims from the right in the same way. If the row has nothing in
                            // it, wx1 ends past wx2 and the row is dropped below.
                            if (net.GetU(wx2, row.Y) != null)
                                break;
                            if (net.GetV(wx2, row.Y) != null)
                                break;
                            if (net.GetV(wx2, row.Y - 1) != null)
                                break;

                            wx2--;
                        }
                    }
                    else
                    {
                        // otherwise : 指定された要素のみ。
                        wx1 = wnd.X;
                        // Other modes use the window's columns as given, whatever the row holds.
                        // The right edge is inclusive, so X = 2 and Width = 3 cover columns 2 to
                        // 4.
                        wx2 = wnd.X + wnd.Width - 1;
                    }

                    // An empty span adds no rectangle, but the finally block still advances the
                    // height offset.
                    if (wx1 > wx2)
                        continue;

                    #endregion

                    // rect.
                    GXW3LadDrawingMaskRect item = new GXW3LadDrawingMaskRect(this);
                    // The rectangle records the network it was built from.
                    item.Net = net;
                    // The row index counts rows of every earlier network plus this network's scan
                    // index, so it runs across the whole ladder. Line-comment rows are counted
                    // too.
                    item.Y = oalstglobaly + scanrow;
                    // X is the fixed pointer and step widths plus one UnitWidth per column between
                    // the row start and wx1. Y is the height of earlier networks plus the offset
                    // inside this one. Width covers wx1 to wx2 inclusive, and height adds the
                    // comment strip when comments are shown.
                    item.RectGlobal = new Rect(
                        GXW3LadItemView.PointerWidth + GXW3LadItemView.StepWidth + GXW3LadItemView.UnitWidth * (wx1 - row.X),
                        oalstglobalyheight
                          + oalstglobalycmtoffset,
                        GXW3LadItemView.UnitWidth * (wx2 - wx1 + 1),
                        GXW3LadItemView.UnitHeight + (showcomment ? row.CommentHeight : 0));
                    // The color is taken from the shared background brush when it is a
                    // SolidColorBrush, and white otherwise.
                    item.BackgroundColor = (GXW3LadItemView.Brush_Background as SolidColorBrush)?.Color ?? Colors.White;
                    // This converts RectGlobal to screen space using the top-left computed just
                    // before the loop.
                    item.CalcRect();
                    item.FlowDirection = Draverio.Common.UI.MScrollFlowDirection.LeftToRight;
                    // New rectangles take the current velocity, so they agree with the rescaling
                    // done when FlowVelocity changes.
                    item.FlowVelocity = this.FlowVelocity;
                    item.FlowBandwidth = 300;

                    // commented.
                    if (commented != null)
                        commented.TimeMaxMS += item.MaxMS;

                    // register.
                    this.Add(item);
                }
                catch { }
                // terminate.
                finally
                {
                    // rows.
                    oalstglobalycmtoffset += GXW3LadItemView.UnitHeight;

                    // comment.
                    if (showcomment)
                        oalstglobalycmtoffset += row.CommentHeight;
                }
            }

            // commented.
            if (commented != null)
                commented.Count = this.children.Count - commented.Start;
        }

        #endregion

        #endregion

        #region ●状態の更新

        #region ▽表示位置を更新する

        /// <summary>
        /// マスキング対象の矩形群の表示位置全てを再計算します。
        /// </summary>
        /// 
        public void Locate()
        {
            // location.
            this.CalcTopLeft();

            // children.
            for (int i = this.cindex; i < this.children.Count; i++)
            {
                // The loop starts at the base's current index, so children that have already been
                // passed are not repositioned. Children of other types are skipped.
                var item = this.children[i] as GXW3LadDrawingMaskRect;
                if (item != null)
                {
                    // rect.
                    item.CalcRect();
                    // Rendering is updated only after CalcRect has set the new Rect.
                    item.UpdateRender();
                }
            }
        }

        #endregion

        #region ▽現在進行中の概算処理時間の記録を取得する

        /// <summary>
        /// 現在進行中の概算処理時間の記録を取得します。
        /// </summary>
        /// <returns>
        /// 現在進行中の概算処理時間の記録です。
        /// <para>存在しない場合は null 値が返されます。</para>
        /// </returns>
        /// 
        public GXW3LadDrawingMaskCommentedRange GetActivingCommentedRange()
        {
            // index.
            if (this.cmtrangeprobe < 0)
                return null;
            // A probe that has run past the last range means no range is active.
            if (this.cmtrangeprobe >= this.cmtranges.Count)
                return null;

            // commented.
            var cmt = this.cmtranges[this.cmtrangeprobe];
            // The range at the probe is returned only while cindex is in [Start, Start + Count).
            // With Start = 10 and Count = 4, indexes 10 to 13 return it and 14 returns null. A
            // range with Count 0 is never returned.
            if (this.cindex < cmt.Start)
                return null;
            if (this.cindex >= cmt.Start + cmt.Count)
                return null;

            return cmt;
        }

        #endregion

        #region ▽進行状態の更新

        /// <summary>
        /// 進行状態を更新します。
        /// </summary>
        /// 
        protected override void Timer_Tick(object sender, EventArgs e)
        {
            // super.
            base.Timer_Tick(sender, e);

            // commented.
            while (this.cmtrangeprobe < this.cmtranges.Count)
            {
                // Only the range at the probe is examined on each tick.
                var cmt = this.cmtranges[this.cmtrangeprobe];
                // Because Count is never negative here, this amounts to stopping while cindex <
                // Start + Count. The probe advances only once the current range has been fully
                // passed.
                if (this.cindex < cmt.Start || this.cindex < cmt.Start + cmt.Count)
                    break;

                // next.
                this.cmtrangeprobe++;
                // At most one range is passed per tick. With ranges [0,3) and [3,5) and cindex 5,
                // one tick moves the probe from 0 to 1, and the next tick moves it on.
                break;
            }

            // The probe may now point at the next range, which is updated only if cindex already
            // lies inside it.
            if (this.cmtrangeprobe < this.cmtranges.Count)
            {
                var cmt = this.cmtranges[this.cmtrangeprobe];
                if (this.cindex >= cmt.Start && this.cindex < cmt.Start + cmt.Count)
                {
                    // scan.
                    GXW3LadDrawingMaskRect zitem = null;
                    // The full MaxMS of each rectangle passed since the last tick is added to
                    // TimePreProbeMS. Probe then catches up to cindex, so no rectangle is counted
                    // twice.
                    while (cmt.Probe < this.cindex)
                    {
                        // item.
                        zitem = this.children[cmt.Probe] as GXW3LadDrawingMaskRect;

                        // point.
                        cmt.TimePreProbeMS += zitem.MaxMS;

                        // next.
                        cmt.Probe++;
                    }

                    // current.
                    zitem = this.children[this.cindex] as GXW3LadDrawingMaskRect;
                    // Elapsed time is the completed durations plus what the current rectangle has
                    // spent. Passed rectangles of 300 and 500 ms with 120 ms spent give 920.
                    cmt.TimeMS = cmt.TimePreProbeMS + zitem.SpendMS;
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
