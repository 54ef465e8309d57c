/*
 * Each test parses G-code text through Load into a tree whose blocks keep their head and tail
 * among their children, and checks the statements, the paired blocks and the errors GetErrors
 * reports. IvChange edits an already parsed program in place, and the tests check that objects
 * outside the edit keep their identity while their lines and offsets shift. GExecutor then
 * evaluates assigned expressions and runs an action group.
 */
using Draverio.Common.MotionControls.GCode;
using Draverio.GCode;
using Draverio.GCode.Executes;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Draverio.Tests.GCode
{
    public class GProgramTests
    {
        private const string Program =
            "%\n" +
            "G0 X0 Y0 (start)\n" +
            "#<r> = [10 - 3 + 2 * 2]\n" +
            "o100 call [5]\n" +
            "o1 while [#<r> GT 0]\n" +
            "  G1 X10 F100\n" +
            "  G2 X20 Y0 I5\n" +
            "  #<r> = [#<r> - 1]\n" +
            "o1 endwhile\n" +
            "%\n" +
            "o100 sub\n" +
            "  G1 Z-#1\n" +
            "o100 endsub\n";

        /// <summary>
        /// A program with no parent, filled from the given text.
        /// </summary>
        private static GProgram Load(string text)
        {
            GProgram prog = new GProgram(null);
            prog.Load(text);
            return prog;
        }

        [Fact]
        public void Load_BuildsStatementsAndPairsBlocks()
        {
            IGBlock root = (IGBlock)Load(Program).Root;

            // The eight top-level objects: "%", the G0 group, its "(start)" comment, the
            // assignment, the call, the while block, the second "%" and the sub block.
            Assert.Equal(8, root.Count);
            Assert.IsAssignableFrom<IGStartAndEnd>(root[0]);
            IGActionGroup g0 = Assert.IsAssignableFrom<IGActionGroup>(root[1]);
            Assert.Equal(new[] { Enum_GAction.g, Enum_GAction.x, Enum_GAction.y }, Enumerable.Range(0, g0.Count).Select(i => g0[i].E));
            Assert.IsAssignableFrom<IGComment>(root[2]);
            IGAssign assign = Assert.IsAssignableFrom<IGAssign>(root[3]);
            Assert.Equal("r", ((IGSymbol)assign.Variable).Symbol);
            IGO call = Assert.IsAssignableFrom<IGO>(root[4]);
            Assert.Equal(Enum_GO.Call, call.E);
            Assert.Equal(1, Assert.IsAssignableFrom<IGArguments>(call.Operand).Count);

            IGBlock loop = Assert.IsAssignableFrom<IGBlock>(root[5]);
            Assert.Equal(Enum_GO.While, loop.Head.E);
            Assert.Equal(Enum_GO.endwhile, loop.Tail.E);
            // The count takes in the head and the tail, so loop[1] is G1, loop[2] is G2 and
            // loop[3] is the assignment.
            Assert.Equal(5, loop.Count);
            Assert.Equal(4, loop.Line);
            Assert.Equal(5, loop.LineHeight);
            Assert.Equal(Enum_GOperator.GT, ((IGExpr)loop.Head.Operand).Operator);
            IGActionGroup arc = Assert.IsAssignableFrom<IGActionGroup>(loop[2]);
            Assert.Equal(6, arc.Line);

            IGBlock sub = Assert.IsAssignableFrom<IGBlock>(root[7]);
            Assert.Equal(Enum_GO.Begin, sub.Head.E);
            Assert.True(sub.Head.IsHeadOf(sub.Tail));
            Assert.Empty(Load(Program).GetErrors(0, Program.Length));
        }

        [Fact]
        public void Load_IfBlockRecordsItsElseBranches()
        {
            IGBlock block = (IGBlock)((IGBlock)Load("o2 if [#1 EQ 1]\nG0 X1\no2 elseif [#1 EQ 2]\nG0 X2\no2 else\nG0 X3\no2 endif\n").Root)[0];

            Assert.Equal(Enum_GO.If, block.Head.E);
            // Block children are head 0, G0 X1 at 1, elseif at 2, G0 X2 at 3, else at 4, G0 X3 at
            // 5 and endif at 6, so the branches sit at 2 and 4.
            Assert.Equal(new[] { 2, 4 }, block.SpIndics);
        }

        [Fact]
        public void GetErrors_ReportsSyntaxAndGrammarErrorsOnTheirLines()
        {
            string text = "G1 X10\n#1 5\nG0 X[1 + 2\no2 if [1]\nG1 X1\n";
            List<IGObject> errors = Load(text).GetErrors(0, text.Length).OrderBy(e => e.Line).ToList();

            Assert.Equal(3, errors.Count);
            Assert.Equal(1, errors[0].Line);
            Assert.Equal(Enum_GSyntaxError.CharacterExpectedButOthers, ((IGSyntaxError)errors[0]).E);
            Assert.Equal(2, errors[1].Line);
            Assert.Equal(Enum_GSyntaxError.CharacterUnmatchedButLineFeed, ((IGSyntaxError)errors[1]).E);
            Assert.Equal(3, errors[2].Line);
            Assert.Equal(Enum_GGrammerError.UnmatchedPair, ((IGGrammerError)errors[2]).E);
        }

        [Fact]
        public void IvChange_ReparsesOnlyTheEditedLines()
        {
            GProgram prog = Load(Program);
            IGBlock root = (IGBlock)prog.Root;
            IGObject first = root[1];
            IGBlock loop = (IGBlock)root[5];
            IGObject arc = loop[2];
            IGObject sub = root[7];

            string insert = "\n  G1 Y5";
            int at = Program.IndexOf("F100") + 4;
            string text = Program.Insert(at, insert);
            prog.IvChange(text.ToCharArray(), at, 0, insert.Length);

            // Objects outside the edit are the same instances; only the new line is parsed into
            // the loop, which grows from 5 to 6.
            Assert.Same(first, root[1]);
            Assert.Same(loop, root[5]);
            Assert.Equal(6, loop.Count);
            Assert.Equal(Enum_GAction.y, ((IGActionGroup)loop[2])[1].E);
            Assert.Equal(6, loop[2].Line);
            Assert.Same(arc, loop[3]);
            Assert.Equal(7, arc.Line);
            // The offset skips the two indenting spaces, matching where the G2 statement begins in
            // the new text.
            Assert.Equal(text.IndexOf("  G2 X20") + 2, arc.TextOffset);
            Assert.Equal(9, loop.Tail.Line);
            Assert.Same(sub, root[7]);
            // Everything after the insert moves down one line: arc 6 to 7, endwhile 8 to 9, sub 10
            // to 11.
            Assert.Equal(11, sub.Line);
            Assert.Same(arc, prog.GetObject<IGActionGroup>(text.IndexOf("G2 X20")));
        }

        [Fact]
        public void IvChange_OpensABlockWhoseHeadIsDeleted()
        {
            GProgram prog = Load(Program);
            IGObject sub = ((IGBlock)prog.Root)[7];
            string head = "o1 while [#<r> GT 0]\n";
            int at = Program.IndexOf(head);
            string text = Program.Remove(at, head.Length);

            // Deleting the head passes its length as removed and its negative as the size change.
            prog.IvChange(text.ToCharArray(), at, head.Length, -head.Length);

            IGBlock root = (IGBlock)prog.Root;
            // Without its head the loop's statements fall into the root: G1 at 5, G2 at 6, the
            // assignment at 7 and the stray endwhile at 8, which takes the count from 8 to 11.
            Assert.Equal(11, root.Count);
            Assert.Equal(4, root[5].Line);
            Assert.Equal(Enum_GO.endwhile, ((IGO)root[8]).E);
            Assert.Same(sub, root[10]);
            Assert.Equal(9, sub.Line);
            IGObject error = Assert.Single(prog.GetErrors(0, text.Length));
            Assert.Equal(7, error.Line);
            Assert.IsAssignableFrom<IGGrammerError>(error);
        }

        [Fact]
        public void IvChange_PairsABlockCompletedByTheEdit()
        {
            string text = "o3 repeat [2]\nG1 X1\n";
            GProgram prog = Load(text);
            Assert.Single(prog.GetErrors(0, text.Length));

            string added = text + "o3 endrepeat\n";
            // Appending the endrepeat line closes the open repeat, so the parser pairs the block
            // and its single error goes away.
            prog.IvChange(added.ToCharArray(), text.Length, 0, added.Length - text.Length);

            IGBlock block = (IGBlock)((IGBlock)prog.Root)[0];
            Assert.Equal(Enum_GO.Repeat, block.Head.E);
            Assert.Empty(prog.GetErrors(0, added.Length));
        }

        [Fact]
        public void GetValue_EvaluatesExpressionsLeftToRight()
        {
            IGBlock root = (IGBlock)Load(Program + "#2 = -[1 + 2]\n").Root;
            GExecutor exe = new GExecutor();

            // 10 - 3 + 2 * 2 gives 11: the product binds first, then 10 - 3 + 4 is taken left to
            // right; the appended line becomes root[8] and gives -3.
            Assert.Equal(11.0, exe.GetValue<double>(((IGAssign)root[3]).Value));
            Assert.Equal(-3.0, exe.GetValue<double>(((IGAssign)root[8]).Value));
        }

        [Fact]
        public void GetValue_ReadsDecimalsUnderACommaCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma; the literal 2.5 must still read as two and a
            // half.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                IGBlock root = (IGBlock)Load("#1 = 2.5\n").Root;
                Assert.Equal(2.5, new GExecutor().GetValue<double>(((IGAssign)root[0]).Value));
            }
            finally
            {
                // Put back so later tests run under the culture they started with.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ActionGroup_SetsModesAndMotionWords()
        {
            IGActionGroup group = (IGActionGroup)((IGBlock)Load("G91 G2 X10 Y-2.5 I5 F120\n").Root)[0];
            GExecutor exe = new GExecutor();

            group.Execute(exe);

            Assert.Equal(Enum_MotionState.ArcCW, exe.State);
            Assert.Equal(Enum_AbsOrRel.Relative, exe.LocateMode);
            Assert.Equal(120.0, exe.FeedRate);
            Assert.Equal(10.0, exe.MotionParams.X);
            Assert.Equal(-2.5, exe.MotionParams.Y);
            Assert.Equal(5.0, exe.MotionParams.I);
            // Z was not written in the group, so it stays unset.
            Assert.Null(exe.MotionParams.Z);
        }
    }
}
