/*
 * Draws rounded highlight backgrounds behind the matching brackets of the code tree pairs next to
 * a given offset in an AvalonEdit text view. Update finds the tree nodes on both sides of the
 * offset in Fbk's tree, stores their bracket segments in pairs and requests a redraw. OnRender
 * then turns those segments into background geometry. Weak listeners on the text view trigger the
 * same redraw when visual lines or scrolling change, and Dispose detaches them.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Utils;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks.Trees;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.View.Programs.FuncBlocks
{
    /// <summary>
    /// ハイライト表示レイヤー。
    /// </summary>
    internal class HintLayer : Layer, IDisposable, IWeakEventListener
    {
        /// <summary>
        /// テキストビュー。
        /// </summary>
        private TextView textview;

        /// <summary>
        /// テキストエディタ。
        /// </summary>
        private ICSharpCode.AvalonEdit.TextEditor editor;

        /// <summary>
        /// ペアリスト。
        /// </summary>
        private List<ISegment> pairs;

        /// <summary>
        /// 強調表示用のレイヤーを作成する。
        /// </summary>
        /// <param name="_textview">The text view.</param>
        public HintLayer(TextView _textview)
            : base(_textview, KnownLayer.Background)
        {
            textview = _textview;
            pairs = new List<ISegment>();

            // Replaces the text view's background layer with this one.
            textview.InsertLayer(this, KnownLayer.Background, LayerInsertionPosition.Replace);
            // The geometry depends on the current visual lines, so layout and scroll changes need
            // a redraw; weak listeners keep the text view from holding this layer alive.
            TextViewWeakEventManager.VisualLinesChanged.AddListener(textview, this);
            TextViewWeakEventManager.ScrollOffsetChanged.AddListener(textview, this);
        }

        public void Dispose()
        {
            // textview is cleared below, so a second Dispose returns here without removing the
            // listeners twice.
            if (textview == null)
                return;

            TextViewWeakEventManager.VisualLinesChanged.RemoveListener(textview, this);
            TextViewWeakEventManager.ScrollOffsetChanged.RemoveListener(textview, this);

            textview = null;
            pairs = null;
        }

        /// <summary>
        /// 関数ブロック。
        /// </summary>
        public IFuncBlock Fbk
        {
            get { return (IFuncBlock)GetValue(FbkProperty); }
            set { SetValue(FbkProperty, value); }

        }

        /// <summary>
        /// Dependency property 関数ブロック。
        /// </summary>
        public static readonly DependencyProperty FbkProperty =
            DependencyProperty.Register("Fbk", typeof(IFuncBlock), typeof(HintLayer),
                new PropertyMetadata(null, OnPropertyChanged_Fbk));

        private static void OnPropertyChanged_Fbk(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HintLayer)
                ((HintLayer)d).OnFbkChanged(e);
        }

        /// <summary>
        /// Changing Fbk draws nothing by itself; the highlight refreshes only on the next Update.
        /// </summary>
        protected virtual void OnFbkChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Returning true marks the two subscribed events as handled; any other manager type is
            // reported as not handled.
            if (managerType == typeof(TextViewWeakEventManager.VisualLinesChanged)
                || managerType == typeof(TextViewWeakEventManager.ScrollOffsetChanged))
            {
                InvalidateVisual();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// カーソル位置の更新。
        /// </summary>
        public void Update(int _index)
        {
            if (Fbk?.Tree == null)
                return;

            // These are the nodes owning the character before the offset and the character at it.
            // A pair is highlighted when that character hits its left or right side.
            var pa = Fbk.Tree.Search(_index - 1);
            var pb = Fbk.Tree.Search(_index);
            ISegment wk = null;
            pairs.Clear();

            if (pa != null && (pa.PairRightHit(_index - 1) || pa.PairLeftHit(_index - 1)))
            {
                wk = CreateSegment(pa.Left, pa.Pair.Left?.Text);
                if (wk != null) pairs.Add(wk);
                wk = CreateSegmentRight(pa.Right, pa.Pair.Right?.Text);
                if (wk != null) pairs.Add(wk);
            }

            // Skipped when both characters fall in the same node, so its pair is not added twice.
            // Example: a caret between ")(" highlights the pair ending before it and the pair
            // starting after it.
            if (pb != pa)
            {
                if (pb != null && (pb.PairLeftHit(_index) || pb.PairRightHit(_index)))
                {
                    wk = CreateSegment(pb.Left, pb.Pair.Left?.Text);
                    if (wk != null) pairs.Add(wk);
                    wk = CreateSegmentRight(pb.Right, pb.Pair.Right?.Text);
                    if (wk != null) pairs.Add(wk);
                }
            }

            InvalidateVisual();
        }

        /// <summary>
        /// セグメントを作成する。
        /// </summary>
        protected UserSegment CreateSegment(int _index, string _text)
        {
            if (string.IsNullOrEmpty(_text))
                return null;
            // Text made only of carriage returns, line feeds or backspaces has nothing visible to
            // highlight, so it gets no segment.
            if (_text.FirstOrDefault(_c => _c != '\r' && _c != '\n' && _c != '\b') == default(char))
                return null;

            return new UserSegment(_index, _text.Length);
        }

        /// <summary>
        /// セグメントを作成する。位置_indexは末尾を指す。
        /// </summary>
        protected UserSegment CreateSegmentRight(int _index, string _text)
        {
            if (string.IsNullOrEmpty(_text))
                return null;
            // Converts the end position to a start. Example: right text "END" ending at offset 20
            // starts at 20 - 3 + 1 = 18 with length 3.
            return CreateSegment(_index - _text.Length + 1, _text);
        }

        protected void DrawSegments(DrawingContext ctx, IEnumerable<ISegment> segs, Brush bsh)
        {
            BackgroundGeometryBuilder bgb = null;
            Geometry geo = null;

            bgb = new BackgroundGeometryBuilder();
            // Middle-of-pixel alignment keeps edges crisp, and not extending to the line end
            // limits the highlight to the bracket text itself.
            bgb.AlignToMiddleOfPixels = true;
            bgb.ExtendToFullWidthAtLineEnd = false;
            bgb.CornerRadius = 1.0;

            // If adding a segment throws, the remaining segments are skipped, but those already
            // added are still drawn.
            try
            {
                foreach (var seg in segs)
                    bgb.AddSegment(textview, seg);
            }
            catch (Exception)
            {
                // 必ずスルー
            }

            geo = bgb.CreateGeometry();
            ctx.DrawGeometry(bsh, null, geo);
        }

        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);

            DrawSegments(ctx, this.pairs, FuncBlockEditor.Brush_Pair);
        }
    }

    /// <summary>
    /// ユーザー定義セグメント。
    /// </summary>
    public class UserSegment : ISegment
    {
        /// <summary>
        /// Gets the start offset of the segment.
        /// </summary>
        public int Offset { get { return this.offset; } }
        /// <summary>
        /// Gets the length of the segment.
        /// </summary>
        public int Length { get { return this.length; } }
        /// <summary>
        /// Gets the first offset not in the segment.
        /// offset+length
        /// </summary>
        public int EndOffset { get { return this.offset + this.length; } }

        /// <summary>
        /// Set only by the constructor, so a segment keeps its position when the document changes;
        /// EndOffset is their sum, for example 18 + 3 = 21.
        /// </summary>
        private int offset;
        private int length;

        /// <summary>
        /// セグメントを作成する。
        /// </summary>
        public UserSegment(int _offset, int _length)
        {
            this.offset = _offset;
            this.length = _length;
        }

    }
}
