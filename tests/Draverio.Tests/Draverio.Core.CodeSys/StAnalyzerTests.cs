/*
 * Each test builds a CodeTree in ST mode over the code, calls IvReset with that same text, and
 * then runs StAnalyzer on the code and tree. One test checks the error span, one checks the C the
 * compiled FOR loop writes, and one checks the bracketed string form of parsed expressions. The
 * CodeTree collection keeps these tests from running in parallel with other tests in that
 * collection.
 */
using System.IO;
using System.Text;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Core.CodeSys.STs;
using Draverio.Core.CodeSys.Compile;
using Draverio.Core.CodeSys.STs.Logics;
using Draverio.Core.Programs.FuncBlocks.Trees;
using Xunit;

namespace Draverio.Tests.CodeSys
{
    /// <summary>
    /// The CODESYS ST analysis as a POU runs it on its code (Pou.PouCodeToSt, over the tree the
    /// project makes with Project.CreateCodeTree).
    /// </summary>
    [Collection("CodeTree")]
    public class CsStAnalyzerTests
    {
        [Fact]
        public void A_statement_left_open_before_a_block_is_reported_over_its_text()
        {
            // The first statement has no semicolon. The error's Index and Length must cover
            // exactly "a := 1\n", newline included, so the span ends where IF begins.
            string code = "a := 1\nIF a > 1 THEN a := 2; END_IF;";
            var tree = new CodeTree(null, new CodeTreeCultureInfo(Enum_CodeTreeCultureInfo.ST), code, 0);
            tree.IvReset(code);
            using (var analyzer = new StAnalyzer(null, code, tree))
            {
                analyzer.Analyze();
                IStError error = Assert.Single(analyzer.Errors);
                Assert.Equal("a := 1\n", code.Substring(error.Index, error.Length));
            }
        }

        [Fact]
        public void A_FOR_DOWNTO_loop_compiles_to_a_loop_that_counts_down()
        {
            string code = "FOR i := 10 DOWNTO 1 DO END_FOR;";
            var tree = new CodeTree(null, new CodeTreeCultureInfo(Enum_CodeTreeCultureInfo.ST), code, 0);
            tree.IvReset(code);
            using (var analyzer = new StAnalyzer(null, code, tree))
            using (var ms = new MemoryStream())
            {
                // Analyze returns the parsed statements, and here it must return a single StFor.
                var loop = Assert.IsType<StFor>(Assert.Single(analyzer.Analyze()));
                var sw = new StreamWriter(ms);
                loop.ToCFinal(new CsCCodeBuilder(null, sw), false);
                // The StreamWriter buffers, so without Flush the MemoryStream may still be empty
                // when it is read.
                sw.Flush();
                string c = Encoding.UTF8.GetString(ms.ToArray());
                // DOWNTO must give a >= bound test and a decrement, not < and ++.
                Assert.Contains(">=", c);
                Assert.Contains("--", c);
            }
        }

        /// <summary>
        /// ToString brackets each operand and subexpression. a - b + c gives ((a)-(b))+(c), so
        /// same-level operators group leftwards. In b + 7 MOD 2, MOD binds tighter than +, and a
        /// unary minus wraps its operand as (-(b)).
        /// </summary>
        [Theory]
        [InlineData("x := a - b + c;", "(x)=(((a)-(b))+(c))")]
        [InlineData("x := a * b / c;", "(x)=(((a)*(b))/(c))")]
        [InlineData("x := a + -b;", "(x)=((a)+(-(b)))")]
        [InlineData("a := b + 7 MOD 2;", "(a)=((b)+((7)mod(2)))")]
        public void Operators_of_one_level_group_from_left_to_right(string code, string expected)
        {
            var tree = new CodeTree(null, new CodeTreeCultureInfo(Enum_CodeTreeCultureInfo.ST), code, 0);
            tree.IvReset(code);
            using (var analyzer = new StAnalyzer(null, code, tree))
            {
                Assert.Equal(expected, Assert.Single(analyzer.Analyze()).ToString());
            }
        }
    }
}
