/*
 * Builds and draws the view element for a Markdown paragraph, whose children are view elements
 * made from the items of its core paragraph. Build keeps the children in step with core.Items: it
 * first folds a marked range of children into a nested paragraph or an object element, then
 * rebuilds the last child and appends elements for items not yet built. LoadParams takes styling
 * from a provider first, then quote-level defaults, then plain defaults. The leaf and next-line
 * overrides route through the first or last child, and RenderBackground draws the paragraph's box
 * clipped to its margins, leaving a side open where the paragraph continues past the drawn span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Draverio.MarkDown.Core;

namespace Draverio.MarkDown.View.Booster
{

    /// <summary>
    /// 段落のMarkdown要素を管理するためを定義します。
    /// </summary>
    public class MDVParagraph : MDVElement
    {
        /// <summary>
        /// Defaults for a plain paragraph; the _Reference values style a paragraph whose quote
        /// level is higher than its parent's.
        /// </summary>
        public static Thickness Margin_Default = new Thickness(4, 2, 4, 2);
        public static Thickness Padding_Default = new Thickness(4, 2, 4, 2);
        public static CornerRadius CornerRadius_Default = new CornerRadius(0.0);
        public static Brush BorderBrush_Reference = new SolidColorBrush(Color.FromArgb(0xFF, 0x80, 0x80, 0x80));
        public static Pen BorderPen_Reference = new Pen(MDVParagraph.BorderBrush_Reference, 1);
        public static Brush Background_Reference = new SolidColorBrush(Color.FromArgb(0xFF, 0xE4, 0xF8, 0xFF));
        public static CornerRadius CornerRadius_Reference = new CornerRadius(4);
        public static Thickness Margin_Reference = new Thickness(8, 4, 4, 4);
        public static Thickness Padding_Reference = new Thickness(16, 2, 4, 2);

        /// <summary>
        /// Frozen brushes and pens can no longer be changed, which lets WPF share these static
        /// instances across every paragraph and thread.
        /// </summary>
        static MDVParagraph()
        {
            MDVParagraph.BorderBrush_Reference.Freeze();
            MDVParagraph.BorderPen_Reference.Freeze();
            MDVParagraph.Background_Reference.Freeze();
        }

        /// <summary>
        /// View elements in the same order as core.Items, except where Build has folded a range
        /// into one element.
        /// </summary>
        private readonly List<MDVElement> children = new List<MDVElement>();
        private Thickness margin = MDVParagraph.Margin_Default;
        private Thickness padding = MDVParagraph.Padding_Default;
        private CornerRadius cornerradius = MDVParagraph.CornerRadius_Default;
        private MMDParagraph core;
        private Pen borderpen;
        private Brush background;
        /// <summary>
        /// Replaced in LoadParams by the core's provider when the core has one; otherwise a value
        /// assigned through Provider is used.
        /// </summary>
        private IProvider_MDVParagraph provider;

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="_core">対象のコア要素を指定します。</param>
        public MDVParagraph(MMDParagraph _core)
        {
            this.core = _core;
        }

        /// <summary>
        /// 対象のコア要素を取得します。
        /// </summary>
        public MMDParagraph Core { get { return this.core; } }

        /// <summary>
        /// インラインを取得します。
        /// </summary>
        public override MMDInline Inline { get { return this.core; } }

        /// <summary>
        /// 子要素一覧を取得します。
        /// </summary>
        public List<MDVElement> Children { get { return this.children; } }

        /// <summary>
        /// 段落の境界線を取得或いは設定します。
        /// </summary>
        public Pen BorderPen
        {
            get { return this.borderpen; }
            set { this.borderpen = value; }
        }

        /// <summary>
        /// 段落の背景を取得或いは設定します。
        /// </summary>
        public Brush Background
        {
            get { return this.background; }
            set { this.background = value; }
        }

        /// <summary>
        /// 段落の外側の余白を取得或いは設定します。
        /// </summary>
        public Thickness Margin
        {
            get { return this.margin; }
            set { this.margin = value; }
        }

        /// <summary>
        /// 段落の内側の余白を取得或いは設定します。
        /// </summary>
        public Thickness Padding
        {
            get { return this.padding; }
            set { this.padding = value; }
        }

        /// <summary>
        /// 段落の境界線の角丸を取得或いは設定します。
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return this.cornerradius; }
            set { this.cornerradius = value; }
        }

        /// <summary>
        /// 特定の段落に値を設定する機能を取得或いは設定します。
        /// </summary>
        public IProvider_MDVParagraph Provider
        {
            get { return this.provider; }
            set { this.provider = value; }
        }

        /// <summary>
        /// リーダー要素を取得或いは設定します。
        /// </summary>
        public override MDVFlowDocumentReader Reader
        {
            get
            {
                return this.reader;
            }
            set
            {
                // The new reader is passed to every current child; children added later receive it
                // in Build.
                base.Reader = value;
                foreach (var child in this.children) {
                    child.Reader = value;
                }
            }
        }

        /// <summary>
        /// 葉要素で、親要素での最初の標高で最も左の行にある項目を取得します。
        /// </summary>
        /// <returns>該当する要素が返されます。</returns>
        public override MDVElement FirstLeaf()
        {
            // With no children the paragraph itself is the leaf.
            return this.children.FirstOrDefault()?.FirstLeaf() ?? this;
        }

        /// <summary>
        /// 葉要素で、親要素での最後の標高で最も右の行にある項目を取得します。
        /// </summary>
        /// <returns>該当する要素が返されます。</returns>
        public override MDVElement LastLeaf()
        {
            return this.children.LastOrDefault()?.LastLeaf() ?? this;
        }

        /// <summary>
        /// 要素の次の行の先頭の要素の場所を子要素の方向で取得します。
        /// </summary>
        /// <param name="p">該当する場所が返されます。</param>
        /// <param name="root">先祖要素として特別な効果を発生させる要素を指定します。</param>
        /// <param name="child">呼び出しに基づく要素の子要素を指定します。</param>
        /// <returns>該当する情報が存在すればtrueが返されます。</returns>
        public override bool NextLineOfChild(ref MDVElementPointer p, MDVElement root, MDVElement child)
        {
            // Only a child with a following sibling is handled here: the next line begins at the
            // first leaf of the sibling right after it, at index 0. Without such a sibling, or if
            // that leaf is null, the base implementation decides.
            if (child != null && child.IndexOfParent >= 0 && child.IndexOfParent + 1 < this.children.Count) {
                for (int i = child.IndexOfParent + 1; i < this.children.Count; i++) {
                    var sub = this.children[child.IndexOfParent + 1].FirstLeaf();
                    if (sub != null) {
                        p = new MDVElementPointer(sub, 0);
                        return true;
                    }
                }
            }
            return base.NextLineOfChild(ref p, root, child);
        }

        /// <summary>
        /// 子項目を生成します。
        /// </summary>
        public override void Build()
        {
            if (this.core == null) return;
            this.LoadParams();
            // The core is locked while its items and combine markers are read and cleared.
            lock (this.core) {
                // A pending combine is applied only when the marked start lies within the current
                // children; the end is clamped to the last child.
                if (this.core.CombinedStart != null && this.children.Count > this.core.CombinedStart) {
                    var beg = (int)this.core.CombinedStart;
                    var end = (int)this.core.CombinedEnd;
                    end = Math.Min(end, this.children.Count - 1);
                    // When the item at the start is a paragraph, children beg through end move
                    // into a new nested paragraph for that item. With six children, beg 2 and end
                    // 4, children 2 to 4 move and the list becomes 0, 1, the new paragraph and the
                    // old 5.
                    if (beg <= end && beg < this.core.Items.Count && this.core.Items[beg] is MMDParagraph) {
                        var para = new MDVParagraph(this.core.Items[beg] as MMDParagraph);
                        para.Parent = this;
                        para.IndexOfParent = beg;
                        para.Reader = this.reader;
                        para.LoadParams();
                        para.children.AddRange(this.children.GetRange(beg, end - beg + 1));
                        // The moved children count as already built, so the nested paragraph's own
                        // Build does not create them again; MakeSureChildren then gives them the
                        // nested paragraph as parent and fresh indexes.
                        para._subDoneIndex = para.children.Count;
                        para.MakeSureChildren();
                        this.children.RemoveRange(beg, end - beg + 1);
                        this.children.Insert(beg, para);
                        // Renumbering after the remove and insert keeps IndexOfParent equal to
                        // each child's list position, which NextLineOfChild relies on.
                        this.MakeSureChildren();
                        this._subDoneIndex = this.children.Count;
                    }
                    else if (beg <= end && beg < this.core.Items.Count && this.core.Items[beg] is MMDTPObject) {
                        int offset;
                        var _o = (this.core.Items[beg] as MMDTPObject);
                        var newobj = _o.CreateMDVElement(out offset);
                        if (newobj != null) {
                            var args = new TPOCombinedEventArgs();
                            args.CombinedElements.AddRange(this.children.GetRange(beg, end - beg + 1));
                            args.NewElement = newobj;
                            newobj.Parent = this;
                            newobj.IndexOfParent = beg;
                            newobj.Reader = this.reader;
                            this.children.RemoveRange(beg, end - beg + 1);
                            this.children.Insert(beg, newobj);
                            this.MakeSureChildren();
                            this._subDoneIndex = this.children.Count;
                            // The event is raised after the list is updated and carries both the
                            // replaced elements and the new one.
                            this.RaiseTPOCombined(args);
                        }
                    }
                }
                // The markers are cleared whether or not a combine was applied, so a marked range
                // is only considered once.
                this.core.CombinedStart = null;
                this.core.CombinedStartItem = null;
                this.core.CombinedEnd = null;
                this.core.CombinedEndItem = null;
                // The last child is rebuilt because it may have gained content since the previous
                // Build.
                if (this.children.Count > 0) {
                    var last = this.children.LastOrDefault();
                    last.Build();
                }
                // Items from the last built index to the current end are created and appended, and
                // the new count is stored as the built index before the loop runs; with 4 built
                // and 6 items, items 4 and 5 are added and the index becomes 6.
                for (int i = this._subDoneIndex, c = this._subDoneIndex = this.core.Items.Count; i < c; i++) {
                    var citem = this.core.Items[i];
                    var item = MDVElement.BuildFromMarkDown(citem, this, this.children.Count);
                    if (item == null) {
                        // A placeholder keeps one child per item when no view element can be made.
                        item = new MDVEmpty(citem);
                    }
                    item.Reader = this.reader;
                    this.children.Add(item);
                }
            }
        }

        /// <summary>
        /// 装飾情報をロードします。
        /// Markdown構文に基づいて段落の装飾項目を校正するために使用します。
        /// </summary>
        protected virtual void LoadParams()
        {
            if (this.core == null) return;
            Pen peb = null;
            Brush bg = null;
            Thickness? mar = null;
            Thickness? pad = null;
            CornerRadius? cor = null;
            // A provider on the core replaces the one held; otherwise the earlier provider stays
            // in use.
            if (this.core.Provider != null) {
                this.provider = this.core.Provider;
            }
            if (this.provider != null) {
                peb = this.provider.BorderPen;
                bg = this.provider.Background;
                mar = this.provider.Margin;
                pad = this.provider.Padding;
                cor = this.provider.CornerRadius;
            }
            // A paragraph quoted deeper than its parent takes the reference pen, background,
            // padding and radius for whatever the provider left unset, so reference 1 under a
            // parent at 0 gets padding 16,2,4,2 and radius 4; margin still falls back to
            // Margin_Default.
            if (this.core.Reference > (this.core.Parent?.GetReferenceLevel() ?? 0)) {
                if (peb == null) peb = BorderPen_Reference;
                if (bg == null) bg = Background_Reference;
                if (pad == null) pad = Padding_Reference;
                if (cor == null) cor = CornerRadius_Reference;
            }
            if (mar == null) mar = MDVParagraph.Margin_Default;
            if (pad == null) pad = MDVParagraph.Padding_Default;
            if (cor == null) cor = MDVParagraph.CornerRadius_Default;

            // Border and background are overwritten only when a value was found, so earlier values
            // otherwise remain; margin, padding and radius always have a value by this point.
            if (peb != null) this.borderpen = peb;
            if (bg != null) this.background = bg;
            if (mar != null) this.margin = (Thickness)mar;
            if (pad != null) this.padding = (Thickness)pad;
            if (cor != null) this.cornerradius = (CornerRadius)cor;
        }

        /// <summary>
        /// 子要素の親要素を該当の親要素に設定します。
        /// </summary>
        protected void MakeSureChildren()
        {
            for (int i = 0; i < this.children.Count; i++) {
                this.children[i].Parent = this;
                this.children[i].IndexOfParent = i;
            }
        }

        /// <summary>
        /// 子要素のリストのコピーを生成します。
        /// </summary>
        /// <returns>子要素のリストが返されます。</returns>
        public override List<MDVElement> GetListOfChildren()
        {
            // A copy is returned, so callers can change the list without touching the children.
            return this.children.ToList();
        }

        /// <summary>
        /// 行を描画します。
        /// </summary>
        /// <param name="ctx">描画処理用の情報を指定します。</param>
        /// <param name="rect">領域の情報を指定します。</param>
        /// <returns>指示の場所までスキップするかを返します。</returns>
        public override bool RenderLine(DrawingContext ctx, ref Rect rect)
        {
            // An empty paragraph still takes up its top and bottom line margins and reports true.
            if (this.children.Count == 0) {
                var v = MarginLine();
                this.ConsumeRect(ref rect, rect.Y + v.Top + v.Bottom);
                return true;
            }
            // Lines start at leaves, so a paragraph with children hands the line to its first
            // child.
            return this.children[0].RenderLine(ctx, ref rect);
        }

        /// <summary>
        /// 背景の描画がある場合はtrueを返す処理を定義します。
        /// </summary>
        /// <returns>背景の描画があるならtrueを返します。</returns>
        public override bool ExistBackground()
        {
            if (background != null) return true;
            if (borderpen != null) return true;
            return false;
        }

        /// <summary>
        /// 要素の背景の描画処理を行います。
        /// </summary>
        /// <param name="ctx">描画処理用の情報を指定します。</param>
        /// <param name="rect">境界を含んだ領域の情報を指定します。</param>
        /// <param name="topside">一番上の行なら真を指定します。</param>
        /// <param name="bottomside">一番下の行なら真を指定します。</param>
        public override void RenderBackground(DrawingContext ctx, Rect rect, bool topside, bool bottomside)
        {
            // Left and right insets come from MarginLine for the given sides, while top and bottom
            // always use the paragraph's own margin.
            var mar = this.MarginLine(topside, bottomside);
            mar.Top = this.margin.Top;
            mar.Bottom = this.margin.Bottom;
            // Nothing is drawn when the margins leave no width or height.
            if (rect.Width <= mar.Left + mar.Right) return;
            if (rect.Height <= mar.Top + mar.Bottom) return;
            var r2 = new Rect(rect.X + mar.Left, rect.Y + mar.Top, rect.Width - mar.Left - mar.Right, rect.Height - mar.Top - mar.Bottom);
            // Everything below is clipped to the area inside the margins; Pop at the end removes
            // this clip.
            ctx.PushClip(new RectangleGeometry(r2));

            // With square corners, a side that is not the element's own edge is pushed 4 units
            // past the clip, so its border line is cut off and the box looks open there.
            if (this.cornerradius == new CornerRadius(0)) {
                var r3 = r2;
                double add = 4.0;
                if (!topside) {
                    r3.Y -= add;
                    r3.Height += add;
                }
                if (!bottomside) {
                    r3.Height += add;
                }
                ctx.DrawRectangle(this.background, this.borderpen, r3);
            }
            else {
                var r3 = r2;
                // With rounded corners an open side is pushed out by the larger radius on that
                // side plus 2, so both arcs and border are clipped away; radius 4 gives 6.
                if (!topside) {
                    var v = Math.Max(this.cornerradius.TopLeft, this.cornerradius.TopRight) + 2;
                    r3.Y -= v;
                    r3.Height += v;
                }
                if (!bottomside) {
                    var v = Math.Max(this.cornerradius.BottomLeft, this.cornerradius.BottomRight) + 2;
                    r3.Height += v;
                }
                // The outline starts on the left edge below the top-left arc and runs clockwise
                // through the four arcs and the straight sides between them; the figure is filled
                // and closed back to its start.
                var geo = new StreamGeometry();
                using(var cgeo = geo.Open()) {
                    var p0 = new Point(r3.X, r3.Y + this.cornerradius.TopLeft);
                    var p1 = new Point(r3.X + this.cornerradius.TopLeft, r3.Y);
                    var p2 = new Point(r3.Right - this.cornerradius.TopRight, r3.Y);
                    var p3 = new Point(r3.Right, r3.Y + this.cornerradius.TopRight);
                    var p4 = new Point(r3.Right, r3.Bottom - this.cornerradius.BottomRight);
                    var p5 = new Point(r3.Right - this.cornerradius.BottomRight, r3.Bottom);
                    var p6 = new Point(r3.X + this.cornerradius.BottomLeft, r3.Bottom);
                    var p7 = new Point(r3.X, r3.Bottom - this.cornerradius.BottomLeft);
                    cgeo.BeginFigure(p0, true, true);
                    cgeo.ArcTo(p1, new Size(this.cornerradius.TopLeft, this.cornerradius.TopLeft), 0, false, SweepDirection.Clockwise, true, true);
                    cgeo.LineTo(p2, true, true);
                    cgeo.ArcTo(p3, new Size(this.cornerradius.TopRight, this.cornerradius.TopRight), 0, false, SweepDirection.Clockwise, true, true);
                    cgeo.LineTo(p4, true, true);
                    cgeo.ArcTo(p5, new Size(this.cornerradius.BottomRight, this.cornerradius.BottomRight), 0, false, SweepDirection.Clockwise, true, true);
                    cgeo.LineTo(p6, true, true);
                    cgeo.ArcTo(p7, new Size(this.cornerradius.BottomLeft, this.cornerradius.BottomLeft), 0, false, SweepDirection.Clockwise, true, true);
                }
                ctx.DrawGeometry(this.background, this.borderpen, geo);
            }
            
            ctx.Pop();
        }
    }
}
