/*
 * Computes fold regions for an AvalonEdit document by matching configurable opening and closing
 * characters with a stack, using curly braces by default.
 */
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace Draverio.View.Programs.FuncBlocks
{
    public class BraceFoldingStrategy : AbstractFoldingStrategy
    {
        public char OpeningBrace { get; set; }
        public char ClosingBrace { get; set; }

        public BraceFoldingStrategy()
        {
            char default_left = '{';
            char default_right = '}';

            OpeningBrace = default_left;
            ClosingBrace = default_right;
        }

        public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            //  添加扩展，可能是错误的，但无所谓，至少不会错得离谱。

            firstErrorOffset = -1;
            return CreateNewFoldings(document);
        }

        public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
        {
            List<NewFolding> foldingRegions = new List<NewFolding>();
            Stack<int> startOffsets = new Stack<int>();
            int lastNewLineOffset = 0;

            char openingBrace = OpeningBrace;
            char closingBrace = ClosingBrace;

            for (int i = 0; i < document.TextLength; i++)
            {
                char c = document.GetCharAt(i);

                if (c == openingBrace)
                    startOffsets.Push(i);
                else if (c == closingBrace && startOffsets.Count > 0)
                {
                    // Example: for "{\n}", the brace at 0 is pushed, the newline sets
                    // lastNewLineOffset to 2, and the brace at 2 pops 0. Since 0 < 2, offsets 0 to
                    // 3 fold. A closing brace with no open one is ignored, and unmatched openings
                    // are dropped.
                    int startOffset = startOffsets.Pop();

                    // don't fold if opening and closing brace are on the same line
                    if (startOffset < lastNewLineOffset)
                        foldingRegions.Add(new NewFolding(startOffset, i + 1));
                }
                else if (c == '\r' || c == '\n')
                    lastNewLineOffset = i + 1;
            }

            // Inner regions close and are added before their outer ones, so sorting by start
            // restores document order, which AvalonEdit's folding manager expects.
            foldingRegions.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
            return foldingRegions;
        }
    }
}
