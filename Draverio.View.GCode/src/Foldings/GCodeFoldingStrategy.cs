using System.Collections.Generic;
using Draverio.Common.MotionControls.GCode;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace Draverio.View.GCode.Foldings
{
    /// <summary>
    /// Folds the blocks of the editor's program (o-word sub, while, do, repeat, if) that span more
    /// than one line, as the program lists them: from the end of the block's first line to the end
    /// of its tail, so that the head line stays in view.
    /// </summary>
    public class GCodeFoldingStrategy : AbstractFoldingStrategy
    {
        private GCodeTextEditor editor;

        public GCodeFoldingStrategy(GCodeTextEditor _editor)
        {
            this.editor = _editor;
        }

        public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            // The program reports its own errors; the folds need no error position.
            firstErrorOffset = -1;
            return CreateNewFoldings(this.editor?.Core, document);
        }

        public static IEnumerable<NewFolding> CreateNewFoldings(IGProgram program, TextDocument document)
        {
            List<NewFolding> foldings = new List<NewFolding>();
            if (program == null) return foldings;
            foreach (IGObject block in program.GetFoldings())
            {
                int start = document.GetLineByNumber(document.GetLocation(block.TextOffset).Line).EndOffset;
                foldings.Add(new NewFolding(start, block.TextOffset + block.TextLength) { Name = "..." });
            }
            return foldings;
        }
    }
}
