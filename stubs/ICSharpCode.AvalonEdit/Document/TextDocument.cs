// Stand-in for the AvalonEdit text document (ICSharpCode.AvalonEdit.Document), which no package
// registry here serves for WPF. It holds the text as a list of characters, splits it into lines
// after every change, maps offsets to lines and columns, raises one Changed event per change and
// keeps an undo stack. It uses no WPF type. Own code, written from what the editor parts call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// A range of the document: Offset, Length and EndOffset = Offset + Length.
    /// </summary>
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
        int EndOffset { get; }
    }

    /// <summary>
    /// Read access to a text, character by character.
    /// </summary>
    public interface ITextSource
    {
        int TextLength { get; }
        char GetCharAt(int offset);
    }

    /// <summary>
    /// A position as line and column, both counted from 1.
    /// </summary>
    public struct TextLocation
    {
        public TextLocation(int line, int column)
        {
            this.Line = line;
            this.Column = column;
        }

        public int Line { get; }
        public int Column { get; }
    }

    /// <summary>
    /// One change of the document: at Offset, RemovalLength characters were replaced by
    /// InsertionLength characters.
    /// </summary>
    public class DocumentChangeEventArgs : EventArgs
    {
        internal DocumentChangeEventArgs(int offset, string removedText, string insertedText)
        {
            this.Offset = offset;
            this.RemovedText = removedText;
            this.InsertedText = insertedText;
        }

        public int Offset { get; }
        internal string RemovedText { get; }
        public string InsertedText { get; }
        public int RemovalLength => this.RemovedText.Length;
        public int InsertionLength => this.InsertedText.Length;

        /// <summary>
        /// Where an offset taken before the change lies after it. An offset at the change or
        /// before it stays; one inside the removed text moves to the change's start.
        /// </summary>
        internal int GetNewOffset(int offset)
        {
            if (offset <= this.Offset) return offset;
            if (offset >= this.Offset + this.RemovalLength) return offset + this.InsertionLength - this.RemovalLength;
            return this.Offset;
        }
    }

    /// <summary>
    /// One line of the document; its text does not include the line break (\r\n, \r or \n).
    /// </summary>
    public sealed class DocumentLine : ISegment
    {
        internal DocumentLine(int lineNumber, int offset, int length, int delimiterLength)
        {
            this.LineNumber = lineNumber;
            this.Offset = offset;
            this.Length = length;
            this.DelimiterLength = delimiterLength;
        }

        public int LineNumber { get; }
        public int Offset { get; }
        public int Length { get; }
        public int EndOffset => this.Offset + this.Length;
        internal int DelimiterLength { get; }
    }

    /// <summary>
    /// The text of an editor.
    /// </summary>
    public sealed class TextDocument : ITextSource
    {
        private readonly List<char> chars = new List<char>();
        private readonly List<DocumentLine> lines = new List<DocumentLine>();
        private string text = string.Empty;
        // Each entry is one undo step: the changes it made, in order.
        private readonly List<List<DocumentChangeEventArgs>> undos = new List<List<DocumentChangeEventArgs>>();
        private readonly List<List<DocumentChangeEventArgs>> redos = new List<List<DocumentChangeEventArgs>>();
        private List<DocumentChangeEventArgs> group;
        private int groupDepth;
        private bool undoing;

        public TextDocument()
        {
            this.CharList = new ReadOnlyCollection<char>(this.chars);
            this.RebuildLines();
        }

        /// <summary>
        /// Raised after each change, with what was removed and inserted where.
        /// </summary>
        public event EventHandler<DocumentChangeEventArgs> Changed;

        /// <summary>
        /// The characters of the text, read-only; it always shows the current text.
        /// </summary>
        public IList<char> CharList { get; }

        public string Text
        {
            get { return this.text ?? (this.text = new string(this.chars.ToArray())); }
            set { this.Replace(0, this.chars.Count, value ?? string.Empty); }
        }

        public int TextLength => this.chars.Count;

        internal int LineCount => this.lines.Count;

        public char GetCharAt(int offset)
        {
            return this.chars[offset];
        }

        internal string GetText(int offset, int length)
        {
            this.CheckRange(offset, length);
            return new string(this.chars.GetRange(offset, length).ToArray());
        }

        public DocumentLine GetLineByNumber(int number)
        {
            if (number < 1 || number > this.lines.Count)
                throw new ArgumentOutOfRangeException(nameof(number), number, "1 <= number <= " + this.lines.Count);
            return this.lines[number - 1];
        }

        internal DocumentLine GetLineByOffset(int offset)
        {
            if (offset < 0 || offset > this.chars.Count)
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "0 <= offset <= " + this.chars.Count);
            int lo = 0, hi = this.lines.Count - 1;
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (this.lines[mid].Offset <= offset) lo = mid; else hi = mid - 1;
            }
            return this.lines[lo];
        }

        /// <summary>
        /// The offset of a line and column. The column is clamped to the line, so a column before
        /// 1 gives the line's start and one past its end gives its end.
        /// </summary>
        public int GetOffset(int line, int column)
        {
            DocumentLine l = this.GetLineByNumber(line);
            if (column < 1) return l.Offset;
            if (column > l.Length + 1) return l.EndOffset;
            return l.Offset + column - 1;
        }

        public int GetOffset(TextLocation location)
        {
            return this.GetOffset(location.Line, location.Column);
        }

        public TextLocation GetLocation(int offset)
        {
            DocumentLine l = this.GetLineByOffset(offset);
            return new TextLocation(l.LineNumber, offset - l.Offset + 1);
        }

        public void Insert(int offset, string text)
        {
            this.Replace(offset, 0, text);
        }

        public void Remove(int offset, int length)
        {
            this.Replace(offset, length, string.Empty);
        }

        public void Replace(int offset, int length, string text)
        {
            this.CheckRange(offset, length);
            text = text ?? string.Empty;
            var e = new DocumentChangeEventArgs(offset, this.GetText(offset, length), text);
            this.chars.RemoveRange(offset, length);
            this.chars.InsertRange(offset, text);
            this.text = null;
            this.RebuildLines();
            if (!this.undoing)
            {
                this.redos.Clear();
                if (this.group != null) this.group.Add(e);
                else this.undos.Add(new List<DocumentChangeEventArgs> { e });
            }
            this.Changed?.Invoke(this, e);
        }

        #region Undo

        internal bool CanUndo => this.undos.Count > 0;
        internal bool CanRedo => this.redos.Count > 0;

        /// <summary>
        /// Changes made until the matching EndUndoGroup are undone as one step.
        /// </summary>
        internal void BeginUndoGroup()
        {
            if (this.groupDepth++ == 0) this.group = new List<DocumentChangeEventArgs>();
        }

        internal void EndUndoGroup()
        {
            if (--this.groupDepth > 0) return;
            if (this.group.Count > 0) this.undos.Add(this.group);
            this.group = null;
        }

        internal void ClearUndo()
        {
            this.undos.Clear();
            this.redos.Clear();
        }

        /// <summary>
        /// Takes back the last step and returns the offset after the text it restored.
        /// </summary>
        internal int Undo()
        {
            return this.Step(this.undos, this.redos, true);
        }

        internal int Redo()
        {
            return this.Step(this.redos, this.undos, false);
        }

        private int Step(List<List<DocumentChangeEventArgs>> from, List<List<DocumentChangeEventArgs>> to, bool back)
        {
            List<DocumentChangeEventArgs> step = from[from.Count - 1];
            from.RemoveAt(from.Count - 1);
            int caret = 0;
            this.undoing = true;
            try
            {
                for (int i = 0; i < step.Count; i++)
                {
                    DocumentChangeEventArgs c = step[back ? step.Count - 1 - i : i];
                    string remove = back ? c.InsertedText : c.RemovedText;
                    string insert = back ? c.RemovedText : c.InsertedText;
                    this.Replace(c.Offset, remove.Length, insert);
                    caret = c.Offset + insert.Length;
                }
            }
            finally
            {
                this.undoing = false;
            }
            to.Add(step);
            return caret;
        }

        #endregion

        private void CheckRange(int offset, int length)
        {
            if (offset < 0 || offset > this.chars.Count)
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "0 <= offset <= " + this.chars.Count);
            if (length < 0 || offset + length > this.chars.Count)
                throw new ArgumentOutOfRangeException(nameof(length), length, "0 <= length, offset + length <= " + this.chars.Count);
        }

        private void RebuildLines()
        {
            this.lines.Clear();
            int start = 0;
            int n = this.chars.Count;
            for (int i = 0; i < n; i++)
            {
                char c = this.chars[i];
                if (c != '\n' && c != '\r') continue;
                int delimiter = c == '\r' && i + 1 < n && this.chars[i + 1] == '\n' ? 2 : 1;
                this.lines.Add(new DocumentLine(this.lines.Count + 1, start, i - start, delimiter));
                i += delimiter - 1;
                start = i + 1;
            }
            this.lines.Add(new DocumentLine(this.lines.Count + 1, start, n - start, 0));
        }
    }
}
