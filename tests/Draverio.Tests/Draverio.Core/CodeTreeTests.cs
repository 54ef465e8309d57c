/*
 * Parses short C and ST snippets into a CodeTree and checks the top-level tokens' formats and the
 * paired regions (braces, parentheses, macros, IF and VAR zones) with their source spans. It also
 * checks that ST keywords match in any case but not inside longer names.
 */
using System.Linq;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Core.Programs.FuncBlocks.Trees;
using Xunit;

namespace Draverio.Tests.DraverioCore
{
    /// <summary>
    /// The code tree a C function block's declarations and an ST program are read from: tokens
    /// and the paired regions around them.
    /// </summary>
    [Collection("CodeTree")]
    public class CodeTreeTests
    {
        static CodeTree Parse(Enum_CodeTreeCultureInfo culture, string code)
        {
            var tree = new CodeTree(null, new CodeTreeCultureInfo(culture), string.Empty, 0);
            // IvReset fills the tree from the code, and its top-level nodes are then read by index
            // up to Count.
            tree.IvReset(code);
            return tree;
        }

        [Fact]
        public void ACFunctionBlocksDeclarationsFormTheirRegions()
        {
            var code = "typedef struct { int a; float *b; } PAIR;\r\n#define LIMIT 10\r\nint add(int a, int b) { return a + b; }";
            var tree = Parse(Enum_CodeTreeCultureInfo.C, code);
            // The nodes are copied into a list so LINQ can search them, since the tree itself is
            // only indexable.
            var top = Enumerable.Range(0, tree.Count).Select(i => tree[i]).ToList();

            Assert.Equal(Enum_CodeTreeFormat.Typedef, top[0].Format?.E);
            Assert.Equal(Enum_CodeTreeFormat.Struct, top[2].Format?.E);
            var body = top.First(t => t.Pair?.E == Enum_CodeTreePair.Flower);
            // A node's Index and Length give its span in the source, so Substring recovers the
            // braced struct body exactly.
            Assert.Equal("{ int a; float *b; }", code.Substring(body.Index, body.Length));
            Assert.Contains(top, t => t.Pair?.E == Enum_CodeTreePair.Macro1 && code.Substring(t.Index, t.Length).StartsWith("#define"));
            var args = top.Single(t => t.Pair?.E == Enum_CodeTreePair.Round);
            Assert.Equal("(int a, int b)", code.Substring(args.Index, args.Length));
            // A region's children are read the same way as the top level, by index up to the
            // region's own Count.
            Assert.Single(Enumerable.Range(0, args.Count).Where(i => args[i].Format?.E == Enum_CodeTreeFormat.Quota));
        }

        [Fact]
        public void StructuredTextBlocksAreZonesFromKeywordToEnd()
        {
            var code = "VAR\r\n a : INT;\r\nEND_VAR\r\nIF a > 1 THEN a := a + 1; END_IF;";
            var tree = Parse(Enum_CodeTreeCultureInfo.ST, code);

            Assert.Equal(Enum_CodeTreePair.VAR_ZONE, tree[0].Pair?.E);
            var ifzone = Enumerable.Range(0, tree.Count).Select(i => tree[i]).Single(t => t.Pair?.E == Enum_CodeTreePair.IF_ZONE);
            // The IF zone's span ends with the END_IF keyword itself and leaves out the semicolon
            // that follows it.
            Assert.EndsWith("END_IF", code.Substring(ifzone.Index, ifzone.Length));
        }

        [Fact]
        public void StructuredTextKeywordsIgnoreCaseButNotNeighbouringLetters()
        {
            var tree = Parse(Enum_CodeTreeCultureInfo.ST, "if x then y := 1; end_if; IFX := 2;");

            Assert.Equal(Enum_CodeTreePair.IF_ZONE, tree[0].Pair?.E);
            // The lower-case if at node 0 opens the only IF zone, and IFX must not open another.
            Assert.DoesNotContain(Enumerable.Range(1, tree.Count - 1), i => tree[i].Pair?.E == Enum_CodeTreePair.IF_ZONE);

            // The other word keywords too: ELSIFX, EXITS and BYTE are names, not ELSIF, EXIT or BY.
            tree = Parse(Enum_CodeTreeCultureInfo.ST, "ELSIFX := EXITS; y : BYTE;");
            Assert.DoesNotContain(Enumerable.Range(0, tree.Count), i => tree[i].Format?.E is Enum_CodeTreeFormat.ELSIF or Enum_CodeTreeFormat.EXIT or Enum_CodeTreeFormat.BY);
        }
    }
}
