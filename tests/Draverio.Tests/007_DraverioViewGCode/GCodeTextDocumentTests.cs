using Draverio.Common.MotionControls.GCode;
using Draverio.GCode;
using ICSharpCode.AvalonEdit.Document;
using Xunit;

namespace Draverio.Tests.ViewGCode
{
    public class GCodeTextDocumentTests
    {
        [Fact]
        public void TypedLine_ReachesTheProgramAtTheDocumentsOffsets()
        {
            var document = new TextDocument { Text = "G0 X0\no1 while [#1 GT 0]\n  G1 X10\no1 endwhile\n" };
            var program = new GProgram(null);
            program.Load(document.Text);
            // GCodeTextEditor hands each change on so: the text after it, offset, removed length, net change.
            document.Changed += (s, e) => program.IvChange(document.CharList, e.Offset, e.RemovalLength, e.InsertionLength - e.RemovalLength);

            document.Insert(document.GetLineByNumber(3).EndOffset, "\n  G2 Y5");

            DocumentLine typed = document.GetLineByNumber(4);
            Assert.Equal("  G2 Y5", document.Text.Substring(typed.Offset, typed.Length));
            IGActionGroup arc = program.GetObject<IGActionGroup>(typed.Offset + 2);
            Assert.Equal(3, arc.Line);
            Assert.Equal(new TextLocation(4, 3), document.GetLocation(arc.TextOffset));
            Assert.Equal(4, ((IGBlock)((IGBlock)program.Root)[1]).Tail.Line);
        }
    }
}
