// Stand-in for AvalonEdit's folding (ICSharpCode.AvalonEdit.Folding), which no package registry
// here serves for WPF. A folding strategy lists the sections; the manager keeps them, moves them
// with each document change, keeps a section folded while the strategy still lists it, and draws
// a margin whose boxes fold and unfold them; the text view hides the lines of a folded section.
// Own code, written from what the editor parts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Folding
{
    /// <summary>
    /// A section a folding strategy found: from StartOffset to EndOffset (exclusive), shown as
    /// Name when folded.
    /// </summary>
    public class NewFolding
    {
        public NewFolding()
        {
        }

        public NewFolding(int start, int end)
        {
            this.StartOffset = start;
            this.EndOffset = end;
        }

        public int StartOffset { get; set; }
        public int EndOffset { get; set; }
        public string Name { get; set; }
    }

    public abstract class AbstractFoldingStrategy
    {
        /// <summary>
        /// The sections of a document; firstErrorOffset is where the document stops being valid
        /// (sections the manager holds from there on are kept), or -1.
        /// </summary>
        public abstract IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset);

        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            IEnumerable<NewFolding> foldings = this.CreateNewFoldings(document, out int firstErrorOffset);
            manager.UpdateFoldings(foldings, firstErrorOffset);
        }
    }

    internal sealed class FoldingSection
    {
        public FoldingSection(int start, int end, string title)
        {
            this.StartOffset = start;
            this.EndOffset = end;
            this.Title = title;
        }

        public int StartOffset { get; set; }
        public int EndOffset { get; set; }
        public bool IsFolded { get; set; }
        public string Title
        {
            get { return this.title; }
            set { this.title = string.IsNullOrEmpty(value) ? "..." : value; }
        }
        private string title;
    }

    public class FoldingManager
    {
        // Ordered by start, the outer of two sections that start together first.
        private List<FoldingSection> sections = new List<FoldingSection>();
        private readonly TextView textView;
        private readonly FoldingMargin margin;

        private FoldingManager(TextArea textArea)
        {
            this.textView = textArea.TextView;
            this.margin = new FoldingMargin(this, this.textView);
        }

        public static FoldingManager Install(TextArea textArea)
        {
            var manager = new FoldingManager(textArea);
            textArea.TextView.FoldingManager = manager;
            textArea.LeftMargins.Add(manager.margin);
            return manager;
        }

        internal void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
        {
            if (firstErrorOffset < 0) firstErrorOffset = int.MaxValue;
            int length = this.textView.Document.TextLength;
            var old = new List<FoldingSection>(this.sections);
            var result = new List<FoldingSection>();
            foreach (NewFolding f in newFoldings)
            {
                if (f.StartOffset >= firstErrorOffset || f.StartOffset < 0 || f.EndOffset > length || f.StartOffset >= f.EndOffset) continue;
                FoldingSection same = old.Find(s => s.StartOffset == f.StartOffset && s.EndOffset == f.EndOffset);
                if (same != null)
                {
                    old.Remove(same);
                    same.Title = f.Name;
                    result.Add(same);
                }
                else
                {
                    result.Add(new FoldingSection(f.StartOffset, f.EndOffset, f.Name));
                }
            }
            result.AddRange(old.Where(s => s.StartOffset >= firstErrorOffset));
            bool unfolded = old.Any(s => s.IsFolded && s.StartOffset < firstErrorOffset);
            this.sections = result.OrderBy(s => s.StartOffset).ThenByDescending(s => s.EndOffset).ToList();
            if (unfolded) this.textView.InvalidateLayout();
            this.margin.InvalidateVisual();
        }

        /// <summary>Moves the sections with a change; a section whose text is gone is dropped.</summary>
        internal void OnDocumentChanged(DocumentChangeEventArgs e)
        {
            foreach (FoldingSection s in this.sections)
            {
                s.StartOffset = e.GetNewOffset(s.StartOffset);
                s.EndOffset = e.GetNewOffset(s.EndOffset);
            }
            this.sections.RemoveAll(s => s.StartOffset >= s.EndOffset);
        }

        /// <summary>The first folded section that starts between from and to (both included).</summary>
        internal FoldingSection GetNextFolded(int from, int to)
        {
            return this.sections.Find(s => s.IsFolded && s.StartOffset >= from && s.StartOffset <= to);
        }

        /// <summary>The outermost section that starts on a visual line's first document line.</summary>
        internal FoldingSection GetSectionStartingOn(VisualLine line)
        {
            return this.sections.Find(s => s.StartOffset >= line.StartOffset && s.StartOffset <= line.FirstDocumentLine.EndOffset);
        }

        internal void Toggle(FoldingSection section)
        {
            section.IsFolded = !section.IsFolded;
            this.textView.InvalidateLayout();
        }
    }

    /// <summary>
    /// The margin left of the text: a box with - (open) or + (folded) beside each line where a
    /// section starts; clicking it folds or unfolds that section.
    /// </summary>
    internal sealed class FoldingMargin : FrameworkElement
    {
        private static readonly Pen BoxPen = CreatePen();
        private readonly FoldingManager manager;
        private readonly TextView textView;

        public FoldingMargin(FoldingManager manager, TextView textView)
        {
            this.manager = manager;
            this.textView = textView;
            textView.VisualLinesChanged += (s, e) =>
            {
                this.InvalidateMeasure();
                this.InvalidateVisual();
            };
            this.Cursor = Cursors.Arrow;
        }

        private static Pen CreatePen()
        {
            var pen = new Pen(Brushes.Gray, 1);
            pen.Freeze();
            return pen;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return new Size(Math.Ceiling(this.textView.LineHeight * 0.75) + 4, 0);
        }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(this.RenderSize));
            double size = Math.Floor(this.textView.LineHeight * 0.5);
            foreach (VisualLine line in this.textView.VisualLines)
            {
                FoldingSection section = this.manager.GetSectionStartingOn(line);
                if (section == null) continue;
                double x = Math.Floor((this.RenderSize.Width - size) / 2) + 0.5;
                double y = Math.Floor(line.VisualTop - this.textView.VerticalOffset + (this.textView.LineHeight - size) / 2) + 0.5;
                dc.DrawRectangle(Brushes.White, BoxPen, new Rect(x, y, size, size));
                double middle = Math.Floor(size / 2);
                dc.DrawLine(BoxPen, new Point(x + 2, y + middle), new Point(x + size - 2, y + middle));
                if (section.IsFolded)
                    dc.DrawLine(BoxPen, new Point(x + middle, y + 2), new Point(x + middle, y + size - 2));
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            double y = e.GetPosition(this).Y + this.textView.VerticalOffset;
            VisualLine line = this.textView.GetVisualLineFromVisualTopWithExtend(y, 0, out bool included);
            FoldingSection section = y >= 0 && y < this.textView.VisualLineCount * this.textView.LineHeight ? this.manager.GetSectionStartingOn(line) : null;
            if (section == null) return;
            this.manager.Toggle(section);
            e.Handled = true;
        }
    }
}
