/*
 * Lays out and draws a run of document lines between two element positions on one page.
 * MDVLineSpaceGroup.Build walks from the start position line by line and creates one MDVLineSpace
 * per line. Measure renders every line with a null drawing context, which advances a shared
 * rectangle and makes each line record its own area. Render draws element backgrounds from those
 * recorded areas and then draws each line over them with the same advancing rectangle, so Measure
 * has to run before Render for backgrounds to have sizes. Each line also listens for control size
 * changes and asks the page to lay out and redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Draverio.Common.Collection;

namespace Draverio.MarkDown.View.Booster
{
    /// <summary>
    /// １行の情報を管理する機能を定義します。
    /// </summary>
    public class MDVLineSpace : IDisposable
    {
        /// <summary>
        /// The group that owns this line; its Page is used for control placement and for
        /// invalidation.
        /// </summary>
        private MDVLineSpaceGroup parent;
        private MDVElementPointer position;
        /// <summary>
        /// Pointers from the outermost ancestor down to the line's start, as returned by Ancestors;
        /// consecutive pairs are checked in Render, and each depth is compared between neighbouring
        /// lines in the group's background pass.
        /// </summary>
        private List<MDVElementPointer> ancestors;
        /// <summary>
        /// Area the line took up in the last measure pass; it stays a zero rectangle until Render
        /// has run with a null context.
        /// </summary>
        private Rect rect;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="_parent">管理の対象になる連なりの情報です。</param>
        /// <param name="_position">管理の対象になる行の先頭の場所です。</param>
        public MDVLineSpace(MDVLineSpaceGroup _parent, MDVElementPointer _position)
        {
            this.parent = _parent;
            this.position = _position;
            if (this.position.Element != null) {
                // The line is anchored at the first leaf of the given element, keeping the
                // original index, so ancestors and rendering are resolved from that leaf.
                this.position = new MDVElementPointer(this.position.Element.FirstLeaf(), this.position.Index);
            }
            this.ancestors = this.position.Ancestors();
            if (this.position.Element != null) {
                // A control inside the element changing size invalidates the whole page; Dispose
                // removes this handler again.
                this.position.Element.ControlSizeChanged += Element_ControlSizeChanged;
            }
        }
        public void Dispose()
        {
            if(this.position.Element != null) {
                this.position.Element.ControlSizeChanged -= Element_ControlSizeChanged;
            }
            this.parent = null;
            this.position = default(MDVElementPointer);
            this.ancestors.Clear();
        }

        /// <summary>
        /// 管理の対象になる連なりの情報を取得します。
        /// </summary>
        public MDVLineSpaceGroup Parent { get { return this.parent; } }

        /// <summary>
        /// 管理の対象になる行の先頭の場所を取得します。
        /// </summary>
        public MDVElementPointer Position { get { return this.position; } }

        /// <summary>
        /// 行の先頭項目の先祖要素のリストを取得します。
        /// </summary>
        public List<MDVElementPointer> Ancestors { get { return this.ancestors; } }

        /// <summary>
        /// 行の存在する範囲の矩形を取得します。
        /// </summary>
        public Rect Rect { get { return this.rect; } }

        /// <summary>
        /// 行を描画します。
        /// </summary>
        /// <param name="ctx">描画処理用の情報を指定します。</param>
        /// <param name="rect">領域の情報を指定します。</param>
        /// <returns>指示の場所までスキップするかを返します。</returns>
        public bool Render(DrawingContext ctx, ref Rect rect)
        {
            // rect works as a cursor that each rendered piece grows downward; its starting bottom
            // is kept so this line's own band can be computed afterwards.
            var srect = rect;
            var page = this.parent?.Page;
            try
            {
                // Each parent-child pair along the ancestor chain is offered to RenderSpec from
                // the outside in; the first pair it claims decides the result and skips normal
                // line drawing.
                for (int i = 0; i + 1 < this.ancestors.Count(); i++) {
                    var parent = this.ancestors[i];
                    var child = this.ancestors[i + 1];
                    bool ok;
                    if (RenderSpec(ctx, ref rect, parent.Element, child.Element, out ok)) {
                        return ok;
                    }
                }

                if (this.position.Element != null) {
                    // The page may place an attached control above the line first; when it reports
                    // true, the line's own content is not drawn.
                    if (page != null && page.ControlAbove(this.position, ctx, ref rect)) {
                        return true;
                    }
                    return this.position.Element.RenderLine(ctx, ref rect);
                }
                return false;
            }
            catch {
                // Any exception while laying out or drawing makes the line report false instead of
                // ending the whole pass.
                return false;
            }
            finally {
                // Only the measure pass updates Rect. The band runs from the cursor's bottom
                // before this line to its bottom after; a starting bottom of 20 and a final bottom
                // of 35 give Top 20 and Height 15, and a cursor that did not grow gives Height 0.
                if(ctx == null) {
                    this.rect = new Rect(rect.X, srect.Bottom, rect.Width, Math.Max(0, rect.Bottom - srect.Bottom));
                }
            }
        }

        /// <summary>
        /// 特定の親子関係で使用する処理を行います。
        /// </summary>
        /// <param name="ctx">描画処理用の情報を指定します。</param>
        /// <param name="rect">領域の情報を指定します。</param>
        /// <param name="parent">親要素を指定します。</param>
        /// <param name="child">子要素を指定します。</param>
        /// <param name="ok">処理の成功の有無を取得します。</param>
        /// <returns>特定の親子関係の判定の成否を返します。</returns>
        public bool RenderSpec(DrawingContext ctx, ref Rect rect, MDVElement parent, MDVElement child, out bool ok)
        {
            // Only table parents are handled; any other pair returns false with ok false, so the
            // caller moves on to the next pair.
            if (parent is MDVTable) {
                // 表
                var t = (MDVTable)parent;
                // Every table branch returns true, so a line inside a table is drawn only by the
                // table, even when ok is false.
                if (child.IndexOfParent < 0) {
                    ok = false;
                    return true;
                }
                else if (child.IndexOfParent < t.Columns.Count) {
                    // 列位置
                    ok = t.RenderCaptions(ctx, ref rect);
                    return true;
                }
                else if (t.Columns.Count > 0) {
                    // データ位置
                    int j = child.IndexOfParent / t.Columns.Count - 1;
                    ok = t.RenderData(ctx, j, ref rect);
                    return true;
                }
                else {
                    ok = false;
                    return true;
                }
            }

            ok = false;
            return false;
        }

        /// <summary>
        /// 表示の更新要求が実行された場合の処理を行います。
        /// </summary>
        /// <param name="sender">イベントの送信元を指定します。</param>
        /// <param name="e">イベントの引数を指定します。</param>
        private void Element_ControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Measure, arrange and visual are all invalidated because a resized control can change
            // line heights and so the position of every following line.
            var page = this.parent?.Page;
            page?.InvalidateMeasure();
            page?.InvalidateArrange();
            page?.InvalidateVisual();
        }
    }

    /// <summary>
    /// １場所単位の連なり情報を管理する機能を定義します。
    /// </summary>
    public class MDVLineSpaceGroup : IDisposable
    {
        private MDVFlowDocumentPage page;
        private MDVElementPointer startpos;
        private MDVElementPointer endpos;
        /// <summary>
        /// One entry per line from the start line through the end line, in order; refilled by
        /// Build.
        /// </summary>
        private readonly List<MDVLineSpace> spaces = new List<MDVLineSpace>();

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="_page">対象のページの情報を指定します。</param>
        /// <param name="_startpos">描画を始める位置を指定します。</param>
        /// <param name="_endpos">描画の終わる位置を指定します。</param>
        public MDVLineSpaceGroup(
            MDVFlowDocumentPage _page,
            MDVElementPointer _startpos,
            MDVElementPointer _endpos)
        {
            this.page = _page;
            this.startpos = _startpos;
            this.endpos = _endpos;
        }
        public void Dispose()
        {
            this.page = null;
            this.startpos = default(MDVElementPointer);
            this.endpos = default(MDVElementPointer);
            this.spaces.Dispose();
            this.spaces.Clear();
        }

        /// <summary>
        /// 対象のページの情報を取得します。
        /// </summary>
        public MDVFlowDocumentPage Page { get { return this.page; } }

        /// <summary>
        /// 描画を始める位置を取得します。
        /// </summary>
        public MDVElementPointer StartPos { get { return this.startpos; } }

        /// <summary>
        /// 描画の終わる位置を取得します。
        /// </summary>
        public MDVElementPointer EndPos { get { return this.endpos; } }

        /// <summary>
        /// 行の情報のリストを取得します。
        /// </summary>
        public List<MDVLineSpace> Spaces { get { return this.spaces; } }

        /// <summary>
        /// 行の情報を作成してリストに追加します。
        /// </summary>
        public void Build()
        {
            var start = this.StartPos;
            var end = this.EndPos;
            // Entries from an earlier Build are released and cleared before rebuilding.
            this.spaces.Dispose();
            this.spaces.Clear();
            // With no start element no lines are built and Spaces stays empty.
            if (start.Element == null) {
                return;
            }
            // The start line is always added; the loop stops once the current position is on the
            // same line as end or NextLine finds no further line, and since SameLine is tested
            // before advancing, the end line itself is included.
            do {
                var info = new MDVLineSpace(this, start);
                this.spaces.Add(info);
            } while (!start.SameLine(end) && start.NextLine());
            return;
        }

        public Size Measure(Size constraint)
        {
            // Width is the constraint and height starts at 0; each line grows the rectangle, so
            // the result is the constraint width by the total height of all lines.
            var rect = new Rect(0, 0, constraint.Width, 0);
            foreach (var info in this.spaces) {
                info.Render(null, ref rect);
            }
            return rect.Size;
        }

        /// <summary>
        /// 連なりを描画します。
        /// </summary>
        /// <param name="ctx">描画処理用の情報を指定します。</param>
        /// <param name="rect">領域の情報を指定します。</param>
        public void Render(DrawingContext ctx, Rect rect)
        {
            // Backgrounds are drawn before any line so text and controls appear over them.
            this.RenderBackground(ctx, rect);
            foreach (var space in this.spaces) {
                // The same rect is passed by reference to every line, so each line starts where
                // the previous one ended.
                space.Render(ctx, ref rect);
            }
        }

        /// <summary>
        /// 背景の描画処理を行います。
        /// </summary>
        /// <param name="ctx">描画処理用の情報を指定します。</param>
        /// <param name="rect">領域の情報を指定します。</param>
        protected void RenderBackground(DrawingContext ctx, Rect rect)
        {
            // rootlist[j] and endlist[j] hold the first and last line of the current run in which
            // the ancestor at depth j is the same element; null marks a depth with no open run.
            var rootlist = new List<MDVLineSpace>();
            var endlist = new List<MDVLineSpace>();
            for (int i = 0; i < this.spaces.Count; i++) {
                MDVLineSpace beforeinfo = null;
                var info = this.spaces[i];
                if (i - 1 >= 0) {
                    beforeinfo = this.spaces[i - 1];
                }
                if (beforeinfo == null) {
                    // エントリ
                    for (int j = 0; j < info.Ancestors.Count; j++) {
                        rootlist.Add(info);
                        endlist.Add(info);
                    }
                }
                else {
                    // 途中
                    int count = Math.Max(rootlist.Count, info.Ancestors.Count);
                    for (int j = 0; j < count; j++) {
                        MDVElement belm;
                        if (j < beforeinfo.Ancestors.Count) belm = beforeinfo.Ancestors[j].Element; else belm = null;
                        MDVElement elm;
                        if (j < info.Ancestors.Count) elm = info.Ancestors[j].Element; else elm = null;
                        // When the element at depth j differs from the previous line's, the
                        // previous element's run has ended and its background is drawn now. Lines
                        // with chains [doc, quote, p1] and [doc, quote, p2] close the p1 run at
                        // depth 2 while doc and quote continue.
                        if (belm != elm) {
                            if (belm != null) {
                                // 未処理要素の描画
                                var rootinfo = rootlist[j];
                                var endinfo = endlist[j];
                                this.RenderBackground(ctx, belm, rootinfo, endinfo);
                            }
                            if (elm != null) {
                                while (rootlist.Count <= j) rootlist.Add(null);
                                while (endlist.Count <= j) endlist.Add(null);
                                rootlist[j] = info;
                                endlist[j] = info;
                            }
                            else {
                                if (rootlist.Count > j) rootlist[j] = null;
                                if (endlist.Count > j) endlist[j] = null;
                            }
                        }
                        // Whether new or continuing, the run at this depth now ends at this line.
                        if (elm != null) {
                            endlist[j] = info;
                        }
                    }
                }
            }
            // Runs still open after the last line, such as outer elements shared by all lines, are
            // drawn last, from depth 0 inward.
            for (int j = 0; j < rootlist.Count; j++) {
                var rootinfo = rootlist[j];
                var endinfo = endlist[j];
                if (rootinfo != null && endinfo != null) {
                    if (rootinfo.Ancestors.Count > j && endinfo.Ancestors.Count > j) {
                        var element = endinfo.Ancestors[j].Element;
                        this.RenderBackground(ctx, element, rootinfo, endinfo);
                    }
                }
            }
        }

        /// <summary>
        /// 要素の背景の描画処理を行います。
        /// </summary>
        /// <param name="ctx">描画処理用の情報を指定します。</param>
        /// <param name="element">要素を指定します。</param>
        /// <param name="startline">描画の始まる行の情報を指定します。</param>
        /// <param name="endline">描画の終わる行の情報を指定します。</param>
        protected void RenderBackground(DrawingContext ctx, MDVElement element, MDVLineSpace startline, MDVLineSpace endline)
        {
            if (!element.ExistBackground()) return;
            var fstart = startline.Position.Element?.FirstLeaf();
            var fend = endline.Position.Element?.LastLeaf();
            var estart = element.FirstLeaf();
            var eend = element.LastLeaf();
            var srect = startline.Rect;
            var erect = endline.Rect;
            // Nothing is drawn when the start line's top is not above the end line's bottom, as
            // with lines never measured, whose Rects are all zero.
            if(srect.Top >= erect.Bottom) {
                return;
            }
            // The area spans both lines horizontally; a start line from X 10 to 110 and an end
            // line from 0 to 90 give X 0 and width 110.
            var l = Math.Min(srect.X, erect.X);
            var r = Math.Max(srect.Right, erect.Right);
            var rect = new Rect(l, srect.Top, r - l, erect.Bottom - srect.Top);
            // A side counts as the element's own top or bottom only when the run starts at the
            // element's first leaf or ends at its last leaf; otherwise the element continues
            // beyond this group and is told so.
            bool topside = fstart == estart;
            bool bottomside = fend == eend;

            element.RenderBackground(ctx, rect, topside, bottomside);
        }
    }
}
