// Stand-in for AvalonEdit's visual lines (ICSharpCode.AvalonEdit.Rendering), which no package
// registry here serves for WPF. A visual line shows one document line, or several when a folded
// section joins them; its elements are the text runs and fold placeholders, which the line
// transformers colour, and WPF's TextFormatter lays it out as one TextLine (no wrapping).
// Own code, written from what the editor parts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>
    /// Vertical places on a visual line.
    /// </summary>
    public enum VisualYPosition
    {
        TextTop,
        TextBottom,
        LineMiddle,
        LineBottom,
    }

    /// <summary>
    /// The look of one element's text: typeface, size, brushes and decorations.
    /// </summary>
    public sealed class VisualLineElementTextRunProperties : TextRunProperties
    {
        private Typeface typeface;
        private readonly double emSize;
        private Brush foreground;
        private Brush background;
        private TextDecorationCollection decorations;
        private readonly CultureInfo culture;

        internal VisualLineElementTextRunProperties(Typeface typeface, double emSize, Brush foreground, double pixelsPerDip)
        {
            this.typeface = typeface;
            this.emSize = emSize;
            this.foreground = foreground;
            this.culture = CultureInfo.CurrentUICulture;
            this.PixelsPerDip = pixelsPerDip;
        }

        public override Typeface Typeface => this.typeface;
        public override double FontRenderingEmSize => this.emSize;
        public override double FontHintingEmSize => this.emSize;
        public override TextDecorationCollection TextDecorations => this.decorations;
        public override Brush ForegroundBrush => this.foreground;
        public override Brush BackgroundBrush => this.background;
        public override CultureInfo CultureInfo => this.culture;
        public override TextEffectCollection TextEffects => null;

        public void SetTextDecorations(TextDecorationCollection value)
        {
            this.decorations = value;
        }

        internal void SetForegroundBrush(Brush value) { this.foreground = value; }
        internal void SetBackgroundBrush(Brush value) { this.background = value; }
        internal void SetTypeface(Typeface value) { this.typeface = value; }

        internal VisualLineElementTextRunProperties Clone()
        {
            return (VisualLineElementTextRunProperties)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// A piece of a visual line: document text, or the placeholder of a folded section.
    /// </summary>
    public sealed class VisualLineElement
    {
        internal VisualLineElement(int relativeTextOffset, int documentLength, string text, bool isFold, VisualLineElementTextRunProperties properties)
        {
            this.RelativeTextOffset = relativeTextOffset;
            this.DocumentLength = documentLength;
            this.Text = text;
            this.IsFold = isFold;
            this.TextRunProperties = properties;
        }

        public VisualLineElementTextRunProperties TextRunProperties { get; }

        /// <summary>Offset from the visual line's start.</summary>
        internal int RelativeTextOffset { get; private set; }
        internal int DocumentLength { get; private set; }
        internal string Text { get; private set; }
        internal bool IsFold { get; }
        internal int VisualColumn { get; set; }
        internal int VisualLength => this.Text.Length;

        /// <summary>
        /// Cuts a text element at a relative offset inside it; this keeps the part before, the
        /// returned element the part after, with its own copy of the run properties.
        /// </summary>
        internal VisualLineElement Split(int relativeOffset)
        {
            int k = relativeOffset - this.RelativeTextOffset;
            var tail = new VisualLineElement(relativeOffset, this.DocumentLength - k, this.Text.Substring(k), false, this.TextRunProperties.Clone());
            this.Text = this.Text.Substring(0, k);
            this.DocumentLength = k;
            return tail;
        }
    }

    /// <summary>
    /// Changes the elements of each visual line as it is built.
    /// </summary>
    public interface IVisualLineTransformer
    {
        void Transform(VisualLine line);
    }

    /// <summary>
    /// A line transformer that colours document ranges, one document line at a time.
    /// </summary>
    public abstract class DocumentColorizingTransformer : IVisualLineTransformer
    {
        private VisualLine current;

        public void Transform(VisualLine line)
        {
            this.current = line;
            try
            {
                for (int n = line.FirstDocumentLine.LineNumber; n <= line.LastDocumentLine.LineNumber; n++)
                    this.ColorizeLine(line.Document.GetLineByNumber(n));
            }
            finally
            {
                this.current = null;
            }
        }

        protected abstract void ColorizeLine(DocumentLine line);

        /// <summary>
        /// Calls action for the elements of the document range startOffset to endOffset
        /// (exclusive), after cutting elements at both ends. Fold placeholders are left alone.
        /// </summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            this.current.ChangeDocumentPart(startOffset, endOffset, action);
        }
    }

    public sealed class VisualLine
    {
        private readonly List<VisualLineElement> elements = new List<VisualLineElement>();
        private readonly TextView textView;
        private readonly TextLine textLine;

        internal VisualLine(TextView textView, DocumentLine first, int index)
        {
            this.textView = textView;
            this.Document = textView.Document;
            this.FirstDocumentLine = first;
            this.Index = index;
            this.VisualTop = index * textView.LineHeight;
            FoldingManager folding = textView.FoldingManager;
            DocumentLine line = first;
            int offset = first.Offset;
            while (true)
            {
                FoldingSection fold = folding?.GetNextFolded(offset, line.EndOffset);
                if (fold == null)
                {
                    this.AddText(offset, line.EndOffset);
                    break;
                }
                this.AddText(offset, fold.StartOffset);
                int end = Math.Min(fold.EndOffset, this.Document.TextLength);
                this.elements.Add(new VisualLineElement(fold.StartOffset - first.Offset, end - fold.StartOffset, fold.Title, true, textView.CreateRunProperties()));
                offset = end;
                line = this.Document.GetLineByOffset(end);
            }
            this.LastDocumentLine = line;
            foreach (IVisualLineTransformer transformer in textView.LineTransformers)
                transformer.Transform(this);
            int column = 0;
            foreach (VisualLineElement e in this.elements)
            {
                e.VisualColumn = column;
                column += e.VisualLength;
            }
            this.VisualLength = column;
            this.textLine = textView.Formatter.FormatLine(new LineSource(this.elements), 0, 1000000, textView.Paragraph, null);
        }

        internal TextDocument Document { get; }
        public DocumentLine FirstDocumentLine { get; }
        public DocumentLine LastDocumentLine { get; }
        /// <summary>Offset of the first character shown.</summary>
        public int StartOffset => this.FirstDocumentLine.Offset;
        /// <summary>Number of document characters the line covers, line breaks of its last line aside.</summary>
        public int TextLength => this.LastDocumentLine.EndOffset - this.StartOffset;
        internal int Index { get; }
        internal double VisualTop { get; }
        internal int VisualLength { get; }
        internal double Width => this.textLine.WidthIncludingTrailingWhitespace;

        public TextLine GetTextLine(int visualColumn)
        {
            return this.textLine;
        }

        /// <summary>Distance of a visual column from the left of the text, in document coordinates.</summary>
        public double GetTextLineVisualXPosition(TextLine textLine, int visualColumn)
        {
            visualColumn = Math.Max(0, Math.Min(visualColumn, this.VisualLength));
            return textLine.GetDistanceFromCharacterHit(new CharacterHit(visualColumn, 0));
        }

        /// <summary>Height in document coordinates (from the top of the first line).</summary>
        public double GetTextLineVisualYPosition(TextLine textLine, VisualYPosition position)
        {
            double height = this.textView.LineHeight;
            switch (position)
            {
                case VisualYPosition.LineMiddle:
                    return this.VisualTop + height / 2;
                case VisualYPosition.TextBottom:
                case VisualYPosition.LineBottom:
                    return this.VisualTop + height;
                default:
                    return this.VisualTop;
            }
        }

        /// <summary>The visual column nearest to a point's X, in document coordinates.</summary>
        public int GetVisualColumn(Point point)
        {
            CharacterHit hit = this.textLine.GetCharacterHitFromDistance(point.X);
            return Math.Max(0, Math.Min(hit.FirstCharacterIndex + hit.TrailingLength, this.VisualLength));
        }

        /// <summary>The document offset, relative to StartOffset, of a visual column.</summary>
        public int GetRelativeOffset(int visualColumn)
        {
            foreach (VisualLineElement e in this.elements)
            {
                if (visualColumn >= e.VisualColumn + e.VisualLength) continue;
                if (e.IsFold || visualColumn <= e.VisualColumn) return e.RelativeTextOffset;
                return e.RelativeTextOffset + visualColumn - e.VisualColumn;
            }
            return this.TextLength;
        }

        /// <summary>The visual column of a relative document offset; inside a fold, the fold's start.</summary>
        internal int GetVisualColumnFromRelativeOffset(int relativeOffset)
        {
            foreach (VisualLineElement e in this.elements)
            {
                if (relativeOffset >= e.RelativeTextOffset + e.DocumentLength) continue;
                if (e.IsFold || relativeOffset <= e.RelativeTextOffset) return e.VisualColumn;
                return e.VisualColumn + relativeOffset - e.RelativeTextOffset;
            }
            return this.VisualLength;
        }

        internal void Draw(DrawingContext dc, Point origin)
        {
            this.textLine.Draw(dc, origin, InvertAxes.None);
        }

        internal void ChangeDocumentPart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            int rs = startOffset - this.StartOffset;
            int re = endOffset - this.StartOffset;
            for (int i = 0; i < this.elements.Count; i++)
            {
                VisualLineElement e = this.elements[i];
                int es = e.RelativeTextOffset, ee = es + e.DocumentLength;
                if (e.IsFold || ee <= rs || es >= re) continue;
                if (rs > es)
                {
                    this.elements.Insert(i + 1, e.Split(rs));
                    continue;
                }
                if (re < ee) this.elements.Insert(i + 1, e.Split(re));
                action(e);
            }
        }

        private void AddText(int from, int to)
        {
            if (to <= from) return;
            this.elements.Add(new VisualLineElement(from - this.FirstDocumentLine.Offset, to - from, this.Document.GetText(from, to - from), false, this.textView.CreateRunProperties()));
        }

        /// <summary>
        /// Hands the elements' text to the TextFormatter, run by run.
        /// </summary>
        private sealed class LineSource : TextSource
        {
            private readonly List<VisualLineElement> elements;

            public LineSource(List<VisualLineElement> elements)
            {
                this.elements = elements;
            }

            public override TextRun GetTextRun(int textSourceCharacterIndex)
            {
                foreach (VisualLineElement e in this.elements)
                {
                    int end = e.VisualColumn + e.VisualLength;
                    if (textSourceCharacterIndex >= e.VisualColumn && textSourceCharacterIndex < end)
                        return new TextCharacters(e.Text, textSourceCharacterIndex - e.VisualColumn, end - textSourceCharacterIndex, e.TextRunProperties);
                }
                return new TextEndOfParagraph(1);
            }

            public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit)
            {
                return new TextSpan<CultureSpecificCharacterBufferRange>(0, new CultureSpecificCharacterBufferRange(CultureInfo.CurrentUICulture, CharacterBufferRange.Empty));
            }

            public override int GetTextEffectCharacterIndexFromTextSourceCharacterIndex(int textSourceCharacterIndex)
            {
                return textSourceCharacterIndex;
            }
        }
    }

    /// <summary>
    /// One unwrapped, left-to-right paragraph with a fixed line height and tab stops every four
    /// spaces.
    /// </summary>
    internal sealed class LineParagraphProperties : TextParagraphProperties
    {
        private readonly TextRunProperties defaults;
        private readonly double lineHeight;
        private readonly double tab;

        public LineParagraphProperties(TextRunProperties defaults, double lineHeight, double tab)
        {
            this.defaults = defaults;
            this.lineHeight = lineHeight;
            this.tab = tab;
        }

        public override FlowDirection FlowDirection => FlowDirection.LeftToRight;
        public override TextAlignment TextAlignment => TextAlignment.Left;
        public override double LineHeight => this.lineHeight;
        public override bool FirstLineInParagraph => true;
        public override TextRunProperties DefaultTextRunProperties => this.defaults;
        public override TextWrapping TextWrapping => TextWrapping.NoWrap;
        public override TextMarkerProperties TextMarkerProperties => null;
        public override double Indent => 0;
        public override double DefaultIncrementalTab => this.tab;
    }
}
