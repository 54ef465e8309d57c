/*
 * Underlines code errors in the text editor with a wavy decoration. For each line being colorized,
 * the transformer asks the pou for the errors within that line's range and decorates only the
 * characters that overlap the line. ErrorWaveMouseEventArgs pairs a visual line element with the
 * error it shows.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.UI;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Draverio.View.CodeSys.STs.ErrorWaves
{
    public class ErrorWaveMouseEventArgs : EventArgs
    {
        public ErrorWaveMouseEventArgs(VisualLineElement _VisualLineElement, IStError _Error)
        {
            this.VisualLineElement = _VisualLineElement;
            this.Error = _Error;
        }

        public VisualLineElement VisualLineElement { get; private set; }

        public IStError Error { get; private set; }
    }

    public class ErrorWaveTransformer : DocumentColorizingTransformer
    {
        public ErrorWaveTransformer(IPou _core)
        {
            this.core = _core;
        }

        public IPou Core { get { return this.core; } }

        protected override void ColorizeLine(DocumentLine line)
        {
            if (this.core == null) return;
            var errors = this.core.GetCodeErrors(line.Offset, line.Length);
            foreach (var error in errors)
            {
                var s = error.Index;
                // e is the inclusive last character, and both ends are clamped to the line. For
                // example, line offset 100, length 20 and error index 95, length 10 give 95..104,
                // which is clamped to 100..104 and decorated from 100 up to 105. A zero-length
                // error leaves e below s and is skipped.
                var e = error.Index + error.Length - 1;
                s = Math.Max(s, line.Offset);
                e = Math.Min(e, line.Offset + line.Length - 1);
                if (s <= e)
                {
                    this.currenterror = error;
                    base.ChangeLinePart(s, e + 1, this.ApplyErrorWave);
                }
            }
        }

        private void ApplyErrorWave(VisualLineElement obj)
        {
            // Replaces the element's decorations with a collection holding only the error wave.
            obj.TextRunProperties.SetTextDecorations(new TextDecorationCollection() { MTextBlock.ErrorWave });
        }

        private IPou core;
        private IStError currenterror;
    }
}
