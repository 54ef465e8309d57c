/*
 * Highlights matching token pairs above the caret of an AvalonEdit text view, using the tree of
 * the function block set in Fbk. A caller passes a document position to Update, which looks up the
 * tree nodes at that position and at the one before it, collects segments for the left and right
 * tokens of any node whose pair is hit, and requests a redraw; OnRender fills those segments with
 * the pair brush. The text view's VisualLinesChanged and ScrollOffsetChanged events only repaint
 * the segments already collected, and Dispose detaches both listeners.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Draverio.View.Programs.STs
{
    internal class HintLayer : Layer, IDisposable, IWeakEventListener
    {
        public static readonly DependencyProperty FbkProperty =
            DependencyProperty.Register(nameof(Fbk),
                typeof(IFuncBlock),
                typeof(HintLayer),
                new PropertyMetadata(null, OnPropertyChanged_Fbk));

        private ICSharpCode.AvalonEdit.Rendering.TextView textview = null;
        /// <summary>
        /// Segments of the currently highlighted pair tokens, replaced on each Update call.
        /// </summary>
        private List<ISegment> pairs = null;
        
        public HintLayer(ICSharpCode.AvalonEdit.Rendering.TextView _textview) : base(_textview, ICSharpCode.AvalonEdit.Rendering.KnownLayer.Caret)
        {
            textview = _textview;
            pairs = new List<ISegment>();
            // Inserted above the caret layer, unlike DifferenceLayer, which sits below it.
            textview.InsertLayer(this, ICSharpCode.AvalonEdit.Rendering.KnownLayer.Caret, ICSharpCode.AvalonEdit.Rendering.LayerInsertionPosition.Above);
            ICSharpCode.AvalonEdit.Utils.WeakEventManagerBase<
                ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.VisualLinesChanged,
                ICSharpCode.AvalonEdit.Rendering.TextView
                >.AddListener(textview, this);
            ICSharpCode.AvalonEdit.Utils.WeakEventManagerBase<
                ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.ScrollOffsetChanged,
                ICSharpCode.AvalonEdit.Rendering.TextView
                >.AddListener(textview, this);
        }
        /// <summary>
        /// インスタンスの全てのリソースを破棄します
        /// </summary>
        public void Dispose()
        {
            if (this.textview == null) { return; }
            ICSharpCode.AvalonEdit.Utils.WeakEventManagerBase<
                ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.VisualLinesChanged,
                ICSharpCode.AvalonEdit.Rendering.TextView
                >.RemoveListener(textview, this);
            ICSharpCode.AvalonEdit.Utils.WeakEventManagerBase<
                ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.ScrollOffsetChanged,
                ICSharpCode.AvalonEdit.Rendering.TextView
                >.RemoveListener(textview, this);
            this.textview = null;
            this.pairs = null;
        }
        public IFuncBlock Fbk { get => (IFuncBlock)this.GetValue(FbkProperty); set => this.SetValue(FbkProperty, value); }

        private static void OnPropertyChanged_Fbk(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HintLayer) (d as HintLayer).OnFbkChanged(e);
        }

        protected virtual void OnFbkChanged(DependencyPropertyChangedEventArgs e)
        {
        }
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.VisualLinesChanged) ||
                managerType == typeof(ICSharpCode.AvalonEdit.Rendering.TextViewWeakEventManager.ScrollOffsetChanged))
            {
                InvalidateVisual();
                // True marks the event as handled; any other manager type returns false.
                return true;
            }
            return false;
        }

        public void Update(int _index)
        {
            // Without a function block or tree the previous highlight is kept unchanged, since
            // pairs is cleared only after this check.
            if (this.Fbk?.Tree == null) return;
            // Both the character before the position and the one at it are checked, so a hit on
            // either side of the position highlights the pair.
            var oldtree = this.Fbk.Tree.Search(_index - 1);
            var curtree = this.Fbk.Tree.Search(_index);
            ISegment seg = null;
            this.pairs.Clear();
            if (oldtree != null && (oldtree.PairRightHit(_index - 1) || oldtree.PairLeftHit(_index - 1)))
            {
                var left = this.CreateSegment(oldtree.Left, oldtree.Pair.Left?.Text);
                seg = left;
                if (left != null) this.pairs.Add(seg);
                var right = CreateSegmentRight(oldtree.Right, oldtree.Pair.Right?.Text);
                seg = right;
                if (right != null) this.pairs.Add(seg);
            }
            // When both positions resolve to the same node, its pair was already added above and
            // is not added twice.
            if (curtree != oldtree)
            {
                if (curtree != null && (curtree.PairLeftHit(_index) || curtree.PairRightHit(_index)))
                {
                    var left = this.CreateSegment(curtree.Left, curtree.Pair.Left?.Text);
                    seg = left;
                    if (left != null) this.pairs.Add(seg);
                    var right = CreateSegmentRight(curtree.Right, curtree.Pair.Right?.Text);
                    seg = right;
                    if (right != null) this.pairs.Add(seg);
                }
            }
            this.InvalidateVisual();
        }
        protected UserSegment CreateSegment(int _index, string _text)
        {
            if (string.IsNullOrEmpty(_text)) return null;
            // FirstOrDefault returns default(char) when every character is CR, LF or backspace, so
            // text made only of those, such as "\r\n", gives no segment.
            if (_text.FirstOrDefault(_c => _c != '\r' && _c != '\n' && _c != '\b') == default(char)) return null;
            return new UserSegment(_index, _text.Length);
        }
        /// <summary>
        /// _index is taken as the last character of the token; for index 20 and a 3-character text
        /// the segment starts at 18 and covers 18 to 20.
        /// </summary>
        protected UserSegment CreateSegmentRight(int _index, string _text)
        {
            if (string.IsNullOrEmpty(_text)) return null;
            return this.CreateSegment(_index - _text.Length + 1, _text);
        }
        protected void DrawSegments(DrawingContext ctx, IEnumerable<ICSharpCode.AvalonEdit.Document.ISegment> segs, Brush bsh)
        {
            ICSharpCode.AvalonEdit.Rendering.BackgroundGeometryBuilder builder = null;
            Geometry geo = null;
            
            builder = new ICSharpCode.AvalonEdit.Rendering.BackgroundGeometryBuilder();
            builder.AlignToMiddleOfPixels = true;
            builder.ExtendToFullWidthAtLineEnd = false;
            // A corner radius of 1 gives the pair highlight slightly rounded corners.
            builder.CornerRadius = 1d;
            // An exception while adding segments is caught, and whatever was added before it is
            // still drawn.
            try
            {
                foreach (var seg in segs)
                    builder.AddSegment(this.textview, seg);
            }
            catch (Exception) { }
            geo = builder.CreateGeometry();
            ctx.DrawGeometry(bsh, null, geo);
        }
        protected override void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            this.DrawSegments(ctx, this.pairs, FuncBlocks.FuncBlockEditor.Brush_Pair);
        }
    }
}
