/*
 * Loads a G-code program with a while block that holds an if block. It asks GCodeFoldingStrategy
 * for foldings and compares the folded text.
 */
using System.Linq;
using Draverio.GCode;
using Draverio.View.GCode.Foldings;
using ICSharpCode.AvalonEdit.Document;
using Xunit;

namespace Draverio.Tests.ViewGCode
{
    public class GCodeFoldingStrategyTests
    {
        [Fact]
        public void NestedBlocks_FoldBelowTheirHeadLineToTheirTail()
        {
            var document = new TextDocument { Text = "G0 X0\no1 while [#1 GT 0]\n  o2 if [#2 EQ 1]\n    G1 Y5\n  o2 endif\no1 endwhile\nG0 X1\n" };
            var program = new GProgram(null);
            program.Load(document.Text);
            string[] Folded() => GCodeFoldingStrategy.CreateNewFoldings(program, document)
                .Select(f => document.Text.Substring(f.StartOffset, f.EndOffset - f.StartOffset)).ToArray();
            // Each fold starts at the end of its head line and ends at the end of its tail line.
            // The outer fold is listed before the inner one.
            string[] expected = { "\n  o2 if [#2 EQ 1]\n    G1 Y5\n  o2 endif\no1 endwhile", "\n    G1 Y5\n  o2 endif" };

            Assert.Equal(expected, Folded());
        }
    }
}
