// Stand-in for AvalonEdit's line number margin (ICSharpCode.AvalonEdit.Editing), which no package
// registry here serves for WPF: the numbers of the visual lines' first document lines, left of
// the text. Own code, written from what the editor parts call (TextEditor.ShowLineNumbers).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
    internal sealed class LineNumberMargin : FrameworkElement
    {
        private readonly TextView textView;

        public LineNumberMargin(TextView textView)
        {
            this.textView = textView;
            textView.VisualLinesChanged += (s, e) =>
            {
                this.InvalidateMeasure();
                this.InvalidateVisual();
            };
        }

        private FormattedText Format(string text)
        {
            return new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, this.textView.Typeface, this.textView.FontSize, Brushes.Gray, this.textView.PixelsPerDip);
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (this.textView.Typeface == null) return new Size();
            int digits = Math.Max(2, this.textView.Document.LineCount.ToString(CultureInfo.InvariantCulture).Length);
            return new Size(Math.Ceiling(this.Format(new string('9', digits)).Width) + this.textView.SpaceWidth * 2, 0);
        }

        protected override void OnRender(DrawingContext dc)
        {
            foreach (VisualLine line in this.textView.VisualLines)
            {
                FormattedText number = this.Format(line.FirstDocumentLine.LineNumber.ToString(CultureInfo.InvariantCulture));
                dc.DrawText(number, new Point(this.RenderSize.Width - number.Width - this.textView.SpaceWidth, line.VisualTop - this.textView.VerticalOffset));
            }
        }
    }
}
