// Stand-in for AvalonEdit's text view (ICSharpCode.AvalonEdit.Rendering), which no package
// registry here serves for WPF. The view scrolls itself (IScrollInfo), builds the visual lines
// that the viewport shows, and stacks its layers: background, selection, text, caret, and the
// layers the editor parts insert. Every line has the same height. Own code, written from what the
// editor parts call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Utils;

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>
    /// The layers every text view has, bottom to top.
    /// </summary>
    public enum KnownLayer
    {
        Background,
        Selection,
        Text,
        Caret,
    }

    /// <summary>
    /// Where InsertLayer puts a layer, next to the layer a KnownLayer names.
    /// </summary>
    public enum LayerInsertionPosition
    {
        /// <summary>Directly below it.</summary>
        Below,
        /// <summary>Directly above it, and from then on the KnownLayer names the new layer, so
        /// later insertions go next to the new one; the old layer still draws beneath.</summary>
        Replace,
        /// <summary>Directly above it.</summary>
        Above,
        /// <summary>Directly below it, and from then on the KnownLayer names the new layer.</summary>
        BelowReplace,
    }

    /// <summary>
    /// A layer of a text view. It covers the whole viewport and draws in viewport coordinates;
    /// the mouse passes through it to the view.
    /// </summary>
    public class Layer : UIElement
    {
        internal readonly TextView textView;
        internal readonly KnownLayer knownLayer;

        protected Layer(TextView textView, KnownLayer knownLayer)
        {
            this.textView = textView;
            this.knownLayer = knownLayer;
            this.IsHitTestVisible = false;
        }
    }

    /// <summary>
    /// Weak event managers for the text view's events.
    /// </summary>
    public static class TextViewWeakEventManager
    {
        public sealed class VisualLinesChanged : WeakEventManagerBase<VisualLinesChanged, TextView>
        {
            protected override void StartListening(TextView source) { source.VisualLinesChanged += this.DeliverEvent; }
            protected override void StopListening(TextView source) { source.VisualLinesChanged -= this.DeliverEvent; }
        }

        public sealed class ScrollOffsetChanged : WeakEventManagerBase<ScrollOffsetChanged, TextView>
        {
            protected override void StartListening(TextView source) { source.ScrollOffsetChanged += this.DeliverEvent; }
            protected override void StopListening(TextView source) { source.ScrollOffsetChanged -= this.DeliverEvent; }
        }
    }

    /// <summary>
    /// Shows a document's lines. "Visual" positions are document coordinates: X from the left of
    /// the text, Y from the top of the first line; subtract the scroll offsets for the viewport.
    /// </summary>
    public class TextView : FrameworkElement, IScrollInfo
    {
        private readonly List<UIElement> layers = new List<UIElement>();
        private readonly Dictionary<KnownLayer, UIElement> knownLayers = new Dictionary<KnownLayer, UIElement>();
        private readonly List<VisualLine> visualLines = new List<VisualLine>();
        private readonly ReadOnlyCollection<VisualLine> visualLinesView;
        // First document line number of each visual line of the whole document.
        private readonly List<int> starts = new List<int>();
        private bool startsValid;
        private bool metricsValid;
        private TextDocument document;
        private Size viewport;
        private Vector offset;
        private Size extent;
        private double spaceWidth;
        private double pixelsPerDip = 1;
        private Typeface typeface;
        private double emSize;
        private Brush foreground;

        internal TextView(TextDocument document)
        {
            this.document = document;
            this.document.Changed += this.OnDocumentChanged;
            this.visualLinesView = new ReadOnlyCollection<VisualLine>(this.visualLines);
            var lineTransformers = new ObservableCollection<IVisualLineTransformer>();
            lineTransformers.CollectionChanged += (s, e) => this.Redraw();
            this.LineTransformers = lineTransformers;
            this.AddLayer(new EmptyLayer(this, KnownLayer.Background));
            this.AddLayer(new EmptyLayer(this, KnownLayer.Selection));
            this.AddLayer(new TextLayer(this));
            this.AddLayer(new EmptyLayer(this, KnownLayer.Caret));
        }

        public TextDocument Document => this.document;

        /// <summary>Colourizers applied, in order, to each visual line as it is built.</summary>
        public IList<IVisualLineTransformer> LineTransformers { get; }

        /// <summary>The visual lines in the viewport, top to bottom.</summary>
        public ReadOnlyCollection<VisualLine> VisualLines
        {
            get
            {
                this.EnsureVisualLines();
                return this.visualLinesView;
            }
        }

        public bool VisualLinesValid { get; private set; }

        public double HorizontalOffset => this.offset.X;
        public double VerticalOffset => this.offset.Y;
        public Vector ScrollOffset => this.offset;

        public event EventHandler VisualLinesChanged;
        public event EventHandler ScrollOffsetChanged;

        internal FoldingManager FoldingManager { get; set; }
        internal double LineHeight { get; private set; }
        internal double SpaceWidth => this.spaceWidth;
        internal double PixelsPerDip => this.pixelsPerDip;
        internal Typeface Typeface => this.typeface;
        internal double FontSize => this.emSize;
        internal TextFormatter Formatter { get; private set; }
        internal TextParagraphProperties Paragraph { get; private set; }
        internal int VisualLineCount => this.starts.Count;

        #region Layers

        public void InsertLayer(UIElement layer, KnownLayer referencedLayer, LayerInsertionPosition position)
        {
            if (layer == null) throw new ArgumentNullException(nameof(layer));
            int index = this.layers.Count;
            if (this.knownLayers.TryGetValue(referencedLayer, out UIElement reference))
            {
                index = this.layers.IndexOf(reference);
                if (position == LayerInsertionPosition.Above || position == LayerInsertionPosition.Replace) index++;
                if (position == LayerInsertionPosition.Replace || position == LayerInsertionPosition.BelowReplace)
                    this.knownLayers[referencedLayer] = layer;
            }
            this.layers.Insert(index, layer);
            this.AddVisualChild(layer);
            this.InvalidateMeasure();
        }

        private void AddLayer(Layer layer)
        {
            this.knownLayers[layer.knownLayer] = layer;
            this.layers.Add(layer);
            this.AddVisualChild(layer);
        }

        protected override int VisualChildrenCount => this.layers.Count;

        protected override Visual GetVisualChild(int index)
        {
            return this.layers[index];
        }

        #endregion

        #region Visual lines

        public void EnsureVisualLines()
        {
            if (!this.VisualLinesValid) this.BuildVisualLines();
        }

        /// <summary>The visual line in the viewport that shows a document line, or null.</summary>
        public VisualLine GetVisualLine(int documentLineNumber)
        {
            foreach (VisualLine vl in this.VisualLines)
            {
                if (vl.FirstDocumentLine.LineNumber <= documentLineNumber && documentLineNumber <= vl.LastDocumentLine.LineNumber)
                    return vl;
            }
            return null;
        }

        /// <summary>The visual line that shows a document line, built if it is outside the viewport.</summary>
        public VisualLine GetOrConstructVisualLine(DocumentLine documentLine)
        {
            return this.GetVisualLine(documentLine.LineNumber) ?? this.ConstructVisualLine(this.IndexOfLine(documentLine.LineNumber));
        }

        /// <summary>
        /// The visual line at a height in document coordinates; above the first line it gives the
        /// first, below the last the last. included says whether the point (visualTop, x) lies on
        /// the line's text.
        /// </summary>
        public VisualLine GetVisualLineFromVisualTopWithExtend(double visualTop, double x, out bool included)
        {
            this.EnsureStarts();
            int index = (int)Math.Floor(visualTop / this.LineHeight);
            included = index >= 0 && index < this.starts.Count;
            index = Math.Max(0, Math.Min(index, this.starts.Count - 1));
            VisualLine vl = this.ConstructVisualLine(index);
            included = included && x >= 0 && x <= vl.Width;
            return vl;
        }

        /// <summary>The text position at a point in document coordinates, or null below the text.</summary>
        public TextViewPosition? GetPosition(Point visualPosition)
        {
            this.EnsureStarts();
            if (visualPosition.Y < 0 || visualPosition.Y >= this.starts.Count * this.LineHeight) return null;
            VisualLine vl = this.ConstructVisualLine((int)(visualPosition.Y / this.LineHeight));
            int column = vl.GetVisualColumn(visualPosition);
            return new TextViewPosition(this.document.GetLocation(vl.StartOffset + vl.GetRelativeOffset(column)), column);
        }

        /// <summary>A text position's point in document coordinates.</summary>
        public Point GetVisualPosition(TextViewPosition position, VisualYPosition yPositionMode)
        {
            int offset = this.document.GetOffset(position.Location);
            VisualLine vl = this.GetOrConstructVisualLine(this.document.GetLineByOffset(offset));
            int column = vl.GetVisualColumnFromRelativeOffset(offset - vl.StartOffset);
            TextLine line = vl.GetTextLine(column);
            return new Point(vl.GetTextLineVisualXPosition(line, column), vl.GetTextLineVisualYPosition(line, yPositionMode));
        }

        /// <summary>The viewport rectangles of a document range, one per visual line in view.</summary>
        internal IEnumerable<Rect> GetRectsForSegment(ISegment segment, bool extendToFullWidthAtLineEnd)
        {
            if (segment.Length <= 0) yield break;
            foreach (VisualLine vl in this.VisualLines)
            {
                int lineStart = vl.StartOffset, lineEnd = vl.StartOffset + vl.TextLength;
                if (segment.Offset > lineEnd || segment.EndOffset <= lineStart) continue;
                TextLine line = vl.GetTextLine(0);
                double x1 = vl.GetTextLineVisualXPosition(line, vl.GetVisualColumnFromRelativeOffset(Math.Max(segment.Offset, lineStart) - lineStart));
                double x2 = vl.GetTextLineVisualXPosition(line, vl.GetVisualColumnFromRelativeOffset(Math.Min(segment.EndOffset, lineEnd) - lineStart));
                if (segment.EndOffset > lineEnd)
                    x2 = extendToFullWidthAtLineEnd ? Math.Max(x2, this.offset.X + this.viewport.Width) : x2 + this.spaceWidth;
                if (x2 > x1) yield return new Rect(x1 - this.offset.X, vl.VisualTop - this.offset.Y, x2 - x1, this.LineHeight);
            }
        }

        internal int IndexOfLine(int lineNumber)
        {
            this.EnsureStarts();
            int lo = 0, hi = this.starts.Count - 1;
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (this.starts[mid] <= lineNumber) lo = mid; else hi = mid - 1;
            }
            return lo;
        }

        internal VisualLine GetVisualLineByIndex(int index)
        {
            this.EnsureStarts();
            return this.ConstructVisualLine(index);
        }

        private VisualLine ConstructVisualLine(int index)
        {
            foreach (VisualLine vl in this.visualLines)
                if (this.VisualLinesValid && vl.Index == index) return vl;
            return new VisualLine(this, this.document.GetLineByNumber(this.starts[index]), index);
        }

        private void BuildVisualLines()
        {
            this.EnsureStarts();
            this.visualLines.Clear();
            for (int i = (int)(this.offset.Y / this.LineHeight); i < this.starts.Count && i * this.LineHeight < this.offset.Y + this.viewport.Height; i++)
                this.visualLines.Add(new VisualLine(this, this.document.GetLineByNumber(this.starts[i]), i));
            this.VisualLinesValid = true;
            foreach (UIElement layer in this.layers) layer.InvalidateVisual();
            this.VisualLinesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Which document lines start visual lines (folded sections hide the lines they join),
        /// and the size of the whole text.
        /// </summary>
        private void EnsureStarts()
        {
            this.EnsureMetrics();
            if (this.startsValid) return;
            this.starts.Clear();
            int count = this.document.LineCount;
            // Width in spaces of the widest line, a tab counting four.
            int widest = 0, column = 0;
            foreach (char c in this.document.CharList)
            {
                if (c == '\r' || c == '\n') column = 0;
                else column += c == '\t' ? 4 : 1;
                widest = Math.Max(widest, column);
            }
            for (int n = 1; n <= count;)
            {
                this.starts.Add(n);
                DocumentLine line = this.document.GetLineByNumber(n);
                int offset = line.Offset;
                FoldingSection fold;
                while ((fold = this.FoldingManager?.GetNextFolded(offset, line.EndOffset)) != null)
                {
                    offset = Math.Min(fold.EndOffset, this.document.TextLength);
                    line = this.document.GetLineByOffset(offset);
                }
                n = line.LineNumber + 1;
            }
            this.extent = new Size((widest + 4) * this.spaceWidth, this.starts.Count * this.LineHeight);
            this.startsValid = true;
        }

        private void EnsureMetrics()
        {
            if (this.metricsValid) return;
            var family = (FontFamily)this.GetValue(TextElement.FontFamilyProperty);
            this.emSize = (double)this.GetValue(TextElement.FontSizeProperty);
            this.typeface = new Typeface(family, (FontStyle)this.GetValue(TextElement.FontStyleProperty),
                (FontWeight)this.GetValue(TextElement.FontWeightProperty), (FontStretch)this.GetValue(TextElement.FontStretchProperty));
            this.foreground = (Brush)this.GetValue(TextElement.ForegroundProperty);
            this.pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            this.LineHeight = Math.Ceiling(this.emSize * family.LineSpacing);
            this.spaceWidth = new FormattedText(" ", CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, this.typeface, this.emSize, Brushes.Black, this.pixelsPerDip).WidthIncludingTrailingWhitespace;
            this.Formatter = TextFormatter.Create();
            this.Paragraph = new LineParagraphProperties(this.CreateRunProperties(), this.LineHeight, 4 * this.spaceWidth);
            this.metricsValid = true;
            this.startsValid = false;
        }

        internal VisualLineElementTextRunProperties CreateRunProperties()
        {
            return new VisualLineElementTextRunProperties(this.typeface, this.emSize, this.foreground, this.pixelsPerDip);
        }

        /// <summary>Builds the visual lines again before the next render.</summary>
        internal void Redraw()
        {
            this.VisualLinesValid = false;
            this.InvalidateMeasure();
            foreach (UIElement layer in this.layers) layer.InvalidateVisual();
        }

        /// <summary>Works out again which lines are shown (after folding changed).</summary>
        internal void InvalidateLayout()
        {
            this.startsValid = false;
            this.Redraw();
        }

        /// <summary>
        /// Moves the folded sections and drops the colorizers' line states from the changed line
        /// on, before anyone else hears of the change and asks for visual lines.
        /// </summary>
        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            this.FoldingManager?.OnDocumentChanged(e);
            foreach (IVisualLineTransformer transformer in this.LineTransformers)
                (transformer as HighlightingColorizer)?.OnDocumentChanged(e);
            this.InvalidateLayout();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TextElement.FontFamilyProperty || e.Property == TextElement.FontSizeProperty ||
                e.Property == TextElement.FontStyleProperty || e.Property == TextElement.FontWeightProperty ||
                e.Property == TextElement.FontStretchProperty || e.Property == TextElement.ForegroundProperty)
            {
                this.metricsValid = false;
                this.InvalidateLayout();
            }
        }

        #endregion

        #region Layout and scrolling

        protected override Size MeasureOverride(Size availableSize)
        {
            // Metrics taken before the view was on screen may have used another DPI.
            if (this.metricsValid && VisualTreeHelper.GetDpi(this).PixelsPerDip != this.pixelsPerDip)
            {
                this.metricsValid = false;
                this.InvalidateLayout();
            }
            this.EnsureStarts();
            var size = new Size(double.IsInfinity(availableSize.Width) ? this.extent.Width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? this.extent.Height : availableSize.Height);
            this.SetViewport(size);
            foreach (UIElement layer in this.layers) layer.Measure(size);
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.SetViewport(finalSize);
            foreach (UIElement layer in this.layers) layer.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Transparent, so that the mouse hits the view everywhere.
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(this.RenderSize));
        }

        private void SetViewport(Size size)
        {
            if (size != this.viewport) this.VisualLinesValid = false;
            this.viewport = size;
            this.SetOffset(this.offset.X, this.offset.Y);
            this.EnsureVisualLines();
            this.ScrollOwner?.InvalidateScrollInfo();
        }

        private void SetOffset(double x, double y)
        {
            this.EnsureStarts();
            x = Math.Max(0, Math.Min(x, this.extent.Width - this.viewport.Width));
            y = Math.Max(0, Math.Min(y, this.extent.Height - this.viewport.Height));
            if (x == this.offset.X && y == this.offset.Y) return;
            this.offset = new Vector(x, y);
            this.Redraw();
            this.ScrollOwner?.InvalidateScrollInfo();
            this.ScrollOffsetChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Scrolls as little as needed to show a rectangle in document coordinates.</summary>
        internal void MakeVisible(Rect rect)
        {
            this.EnsureStarts();
            if (rect.Right > this.extent.Width) this.extent.Width = rect.Right + 4 * this.spaceWidth;
            double x = this.offset.X, y = this.offset.Y;
            if (rect.Left < x) x = Math.Max(0, rect.Left - 4 * this.spaceWidth);
            else if (rect.Right > x + this.viewport.Width) x = rect.Right - this.viewport.Width + 4 * this.spaceWidth;
            if (rect.Top < y) y = rect.Top;
            else if (rect.Bottom > y + this.viewport.Height) y = rect.Bottom - this.viewport.Height;
            this.SetOffset(x, y);
        }

        internal Size Viewport => this.viewport;

        public bool CanVerticallyScroll { get; set; }
        public bool CanHorizontallyScroll { get; set; }
        public double ExtentWidth => this.extent.Width;
        public double ExtentHeight => this.extent.Height;
        public double ViewportWidth => this.viewport.Width;
        public double ViewportHeight => this.viewport.Height;
        public ScrollViewer ScrollOwner { get; set; }

        public void LineUp() { this.SetVerticalOffset(this.offset.Y - this.LineHeight); }
        public void LineDown() { this.SetVerticalOffset(this.offset.Y + this.LineHeight); }
        public void LineLeft() { this.SetHorizontalOffset(this.offset.X - 4 * this.spaceWidth); }
        public void LineRight() { this.SetHorizontalOffset(this.offset.X + 4 * this.spaceWidth); }
        public void PageUp() { this.SetVerticalOffset(this.offset.Y - this.viewport.Height); }
        public void PageDown() { this.SetVerticalOffset(this.offset.Y + this.viewport.Height); }
        public void PageLeft() { this.SetHorizontalOffset(this.offset.X - this.viewport.Width); }
        public void PageRight() { this.SetHorizontalOffset(this.offset.X + this.viewport.Width); }
        public void MouseWheelUp() { this.SetVerticalOffset(this.offset.Y - SystemParameters.WheelScrollLines * this.LineHeight); }
        public void MouseWheelDown() { this.SetVerticalOffset(this.offset.Y + SystemParameters.WheelScrollLines * this.LineHeight); }
        public void MouseWheelLeft() { this.LineLeft(); }
        public void MouseWheelRight() { this.LineRight(); }
        public void SetHorizontalOffset(double offset) { this.SetOffset(offset, this.offset.Y); }
        public void SetVerticalOffset(double offset) { this.SetOffset(this.offset.X, offset); }

        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            return rectangle;
        }

        #endregion

        private sealed class EmptyLayer : Layer
        {
            public EmptyLayer(TextView textView, KnownLayer knownLayer) : base(textView, knownLayer) { }
        }

        /// <summary>
        /// Draws the text of the visual lines.
        /// </summary>
        private sealed class TextLayer : Layer
        {
            public TextLayer(TextView textView) : base(textView, KnownLayer.Text) { }

            protected override void OnRender(DrawingContext drawingContext)
            {
                foreach (VisualLine vl in this.textView.VisualLines)
                    vl.Draw(drawingContext, new Point(-this.textView.HorizontalOffset, vl.VisualTop - this.textView.VerticalOffset));
            }
        }
    }
}
