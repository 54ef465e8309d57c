// Stand-in for AvalonEdit's indentation (ICSharpCode.AvalonEdit.Indentation and .CSharp), which no
// package registry here serves for WPF: after Enter the new line gets the indentation of the line
// before, one step more after an opening brace, one step less before a closing one. Own code,
// written from what the editor parts call.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Indentation
{
    public interface IIndentationStrategy
    {
        /// <summary>Sets the leading white space of a line.</summary>
        void IndentLine(TextDocument document, DocumentLine line);
    }
}

namespace ICSharpCode.AvalonEdit.Indentation.CSharp
{
    public class CSharpIndentationStrategy : IIndentationStrategy
    {
        private readonly TextEditorOptions options;

        public CSharpIndentationStrategy(TextEditorOptions options)
        {
            this.options = options;
        }

        public void IndentLine(TextDocument document, DocumentLine line)
        {
            if (line.LineNumber < 2) return;
            string previous = document.GetText(document.GetLineByNumber(line.LineNumber - 1).Offset, document.GetLineByNumber(line.LineNumber - 1).Length);
            string text = document.GetText(line.Offset, line.Length);
            string indent = previous.Substring(0, previous.Length - previous.TrimStart(' ', '\t').Length);
            string step = this.options.IndentationString;
            if (previous.TrimEnd().EndsWith("{")) indent += step;
            string rest = text.TrimStart(' ', '\t');
            if (rest.StartsWith("}") && indent.EndsWith(step)) indent = indent.Substring(0, indent.Length - step.Length);
            int old = text.Length - rest.Length;
            if (indent != text.Substring(0, old)) document.Replace(line.Offset, old, indent);
        }
    }
}
