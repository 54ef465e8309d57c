/*
 * Computes fold regions for an AvalonEdit document by pairing opening and closing characters with
 * a stack of start offsets and keeping only pairs that span a line break. The TextDocument
 * override reports no error offset (-1) and delegates to the ITextSource scan.
 */
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace Draverio.Dialogs.Configs.Demos
{
    public class BraceFoldingStrategy : AbstractFoldingStrategy
    {
        public char OpeningBrace { get; set; }
        public char ClosingBrace { get; set; }

        public BraceFoldingStrategy()
        {
            OpeningBrace = '{';
            ClosingBrace = '}';
        }

        public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            firstErrorOffset = -1;
            return CreateNewFoldings(document);
        }
        public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
        {
            List<NewFolding> folds = new List<NewFolding>();
            Stack<int> startOffsets = new Stack<int>();
            // Offset just past the latest '\n' or '\r'. Example: "{\n}" pushes 0, sets this to 2,
            // and the closing brace at 2 gives a fold from 0 to 3.
            int lastNewLineOffset = 0;
            char opening = OpeningBrace;
            char closing = ClosingBrace;
            for (int i = 0; i < document.TextLength; i++)
            {
                char c = document.GetCharAt(i);
                if (c == opening)
                {
                    startOffsets.Push(i);
                }
                else if (c == closing && startOffsets.Count > 0)
                {
                    int startOffset = startOffsets.Pop();
                    // don't fold if opening and closing brace are on the same line
                    if (startOffset < lastNewLineOffset)
                    {
                        folds.Add(new NewFolding(startOffset, i + 1));
                    }
                }
                else if (c == '\n' || c == '\r')
                {
                    lastNewLineOffset = i + 1;
                }
            }
            // Inner pairs close, and so are added, before their outer pair, hence the sort by
            // start offset.
            folds.Sort(new System.Comparison<NewFolding>((a, b) => a.StartOffset.CompareTo(b.StartOffset)));
            return folds;
        }
    }
}
