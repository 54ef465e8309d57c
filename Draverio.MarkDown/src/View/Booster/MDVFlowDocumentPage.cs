/*
 * Control that lays out and draws the part of a document between StartPointer and EndPointer.
 * Changing either pointer recomputes its raw-text index, drops the cached MDVLineSpaceGroup and
 * invalidates measure, arrange and visual. The next MeasureOverride or OnRender rebuilds the group
 * from the current pointers. After each render a new text hit tester is bound, and mouse moves use
 * it to choose the cursor. ControlAbove reserves space for reader-hosted controls above TP
 * objects, in measure and render alike.
 */
using System;

namespace Draverio.MarkDown.View.Booster
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;

    public class MDVFlowDocumentPage : Control, IDisposable
    {
        /// <summary>
        /// Found on first use in ControlAbove by searching the visual ancestors, then reused.
        /// </summary>
        internal MDVFlowDocumentReader reader;
        internal int index;

        /// <summary>
        /// Built from the pointers on demand and discarded by InvalidateMeasure.
        /// </summary>
        internal MDVLineSpaceGroup line_group;

        /// <summary>
        /// -1 when the pointer has no element or its inline has no raw text.
        /// </summary>
        private int startrti = -1;
        private int endrti = -1;

        internal MDVTextHitTestor text_hittestor;


        /// <summary>コンストラクタ</summary>
        public MDVFlowDocumentPage()
        {
            // 初期化
            this.SnapsToDevicePixels = true;
            Typography.SetKerning(this, false);
        }


        /// <summary>
        /// Resetting the pointers runs their change callbacks when they held a value, so the RTIs
        /// become -1 and the line group is dropped.
        /// </summary>
        public void Dispose()
        {
            this.text_hittestor?.Dispose();
            this.text_hittestor = null;

            this.StartPointer = default(MDVElementPointer);
            this.EndPointer = default(MDVElementPointer);
        }

        #region スタートポインター
        /// <summary>スタートポインターの依存関係プロパティ</summary>
        public static readonly DependencyProperty StartPointerProperty = DependencyProperty.Register(
            "StartPointer", typeof(MDVElementPointer), typeof(MDVFlowDocumentPage), new PropertyMetadata(default(MDVElementPointer), OnPropertyChanged_StartPointer));


        /// <summary>スタートポインター</summary>
        public MDVElementPointer StartPointer
        {
            get { return (MDVElementPointer)this.GetValue(StartPointerProperty); }
            set { this.SetValue(StartPointerProperty, value); }
        }

        /// <summary>スタートポインターが変更された</summary>
        private static void OnPropertyChanged_StartPointer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDVFlowDocumentPage)
                ((MDVFlowDocumentPage)d).OnStartPointerChanged(e);
        }

        /// <summary>スタートポインターが変更された</summary>
        protected virtual void OnStartPointerChanged(DependencyPropertyChangedEventArgs e)
        {
            // The index is refreshed before invalidating, so the next layout sees the new start.
            this.startrti = this.GetRTI(this.StartPointer);
            this.InvalidateMeasure();

            this.InvalidateArrange();
            this.InvalidateVisual();
        }
        #endregion

        #region エンドポインター
        /// <summary>エンドポインターの依存関係プロパティ</summary>
        public static readonly DependencyProperty EndPointerProperty = DependencyProperty.Register(
            "EndPointer", typeof(MDVElementPointer), typeof(MDVFlowDocumentPage), new PropertyMetadata(default(MDVElementPointer), OnPropertyChanged_EndPointer));


        /// <summary>エンドポインター</summary>
        public MDVElementPointer EndPointer
        {
            get { return (MDVElementPointer)this.GetValue(EndPointerProperty); }
            set { this.SetValue(EndPointerProperty, value); }
        }

        /// <summary>エンドポインターが変更された</summary>
        private static void OnPropertyChanged_EndPointer(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MDVFlowDocumentPage)
                ((MDVFlowDocumentPage)d).OnEndPointerChanged(e);
        }

        /// <summary>エンドポインターが変更された</summary>
        protected virtual void OnEndPointerChanged(DependencyPropertyChangedEventArgs e)
        {
            this.endrti = this.GetRTI(this.EndPointer);
            this.InvalidateMeasure();

            this.InvalidateArrange();
            this.InvalidateVisual();
        }
        #endregion

        /// <summary>スタート地点の実行時テキスト上のインデックス</summary>
        public int StartRTI { get { return this.startrti; } }
        /// <summary>エンド地点の実行時テキスト上のインデックス</summary>
        public int EndRTI { get { return this.endrti; } }

        protected int GetRTI(MDVElementPointer tp)
        {
            MDVElement elem = tp.Element;
            if (elem == null) return -1;
            if (elem.Inline?.RawText == null) return -1;
            return elem.Inline.RawTextIndex;
        }

        /// <summary>MeasureOverrideで使用する情報をnullにする</summary>
        public void InvalidateMeasure()
        {
            // This hides rather than overrides the base method. Only calls made through an
            // MDVFlowDocumentPage reference, such as the pointer callbacks here, also drop the
            // line group.
            base.InvalidateMeasure();

            this.line_group?.Dispose();
            this.line_group = null;
        }


        /// <summary>ラインのグループが存在することを確認する</summary>
        public void MakeSureLineGroup()
        {
            // The group reflects the pointers at the time it is built; later pointer changes reach
            // it only through InvalidateMeasure.
            if (this.line_group != null) return; // もうある

            // 作る
            var start = this.StartPointer; // 開始点
            var end = this.EndPointer; // 終了点

            this.line_group = new MDVLineSpaceGroup(this, start, end);
            this.line_group.Build();
        }

        protected override Size MeasureOverride(Size constraint)
        {
            this.MakeSureLineGroup();

            // The page's desired size is whatever the line group measures.
            return this.line_group.Measure(constraint);
        }

        /// <summary>上部にあるコントロールが存在した場合その文追加の矩形情報を返す</summary>
        internal bool ControlAbove(MDVElementPointer pt, DrawingContext ctx, ref Rect rect)
        {
            if (rect.IsEmpty) return false;

            if (pt.Element is MDVTPObject)
            {
                MDVTPObject tp = (MDVTPObject)pt.Element;

                // The reader is looked up only when a TP object is met.
                if (this.reader == null) this.reader = WPFExtends.FindAncestor<MDVFlowDocumentReader>(this);
                if (this.reader == null) return false;

                var margin = tp.MarginLine();

                double? top = null;

                // レンダリング中は矩形ではなく位置を求めてほしいという連絡がやってくる
                if (ctx != null)
                    top = rect.Y + margin.Top + Canvas.GetTop(this); // ページの矩形サイズも取り入れて上までの距離を求める

                var control = this.reader.ControlAbove(tp, top); // コントロールを入手する

                if (control == null) return false;

                double add_height = margin.Top + margin.Bottom + control.ActualHeight; // 追加の矩形の高さ

                // Measuring pass: rect grows by the control height plus the vertical margins.
                if (ctx == null)
                {
                    rect.Height += add_height;
                    return true;
                }

                // Example: an added height of 50 with a remaining height of 40 empties rect; with
                // 80, Y moves down 50 and the height becomes 30.
                if (rect.Height <= add_height)
                    rect = Rect.Empty;
                else
                {
                    rect.Y += add_height;
                    rect.Height -= add_height;
                }

                return true;
            }

            return false;
        }

        protected override void OnRender(DrawingContext ctx)
        {
            // クリア
            Rect render_rect = new Rect(new Point(0, 0), this.RenderSize);
            // A transparent fill over the whole area lets the page receive mouse events where
            // nothing else is drawn.
            ctx.DrawRectangle(Brushes.Transparent, null, render_rect);

            this.MakeSureLineGroup(); // グループを作る
            this.line_group.Render(ctx, render_rect); // ラインブロックのレンダー

            // The old tester is disposed, and a new one is taken from MDVTextLine after the lines
            // are drawn and bound to this page.
            this.text_hittestor?.Dispose(); // 以前と矛盾が生じる
            this.text_hittestor = MDVTextLine.GetHitTestor();
            this.text_hittestor.Page = this;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.text_hittestor == null) return;

            var pos = e.GetPosition(this); // 位置取得

            MDVElementPointer pt;

            // The I-beam appears only over positions the tester maps to a pointer; elsewhere the
            // cursor is an arrow.
            if (!this.text_hittestor.HitTest(pos, out pt)) // 位置判定
            {
                this.Cursor = Cursors.Arrow;
                return;
            }

            // 文字上
            this.Cursor = Cursors.IBeam;
        }
    }
}
