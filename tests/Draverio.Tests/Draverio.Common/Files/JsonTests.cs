/*
 * Writes JSON with JsonTextWriter into a string and reads it back with JsonTextReader. The tree is
 * walked with NextProperty and NextArrayItem, each of which returns false once its items run out.
 * The reader has already parsed the text when Error is checked, so Error is null for well-formed
 * input and set when a bracket is left open. Value returns a scalar's text, with string escapes
 * decoded and numbers as written.
 */
using System.IO;
using Draverio.Common.Files.Json;
using Xunit;

namespace Draverio.Tests.Common.Files
{
    public class JsonTests
    {
        [Fact]
        public void WrittenObjectReadsBackWithEscapedLineBreaks()
        {
            // The writer's output is collected in memory so the reader can parse it.
            var text = new StringWriter();
            using (var writer = new JsonTextWriter(text))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("name");
                writer.WriteValue("two\nlines", true);
                writer.WritePropertyName("items");
                writer.WriteStartArray();
                writer.WriteValue("a", true);
                writer.WriteValue("b", true);
                writer.WriteEndArray();
                writer.WriteEndObject();
            }

            using (var reader = new JsonTextReader(new StringReader(text.ToString())))
            {
                Assert.Null(reader.Error);
                var root = reader.GetRootObject();
                Assert.True(root.NextProperty(out var name, out var value));
                Assert.Equal("name", name);
                // The line break was escaped on writing and decoded on reading.
                Assert.Equal("two\nlines", value.Value());
                Assert.True(root.NextProperty(out name, out value));
                Assert.Equal("items", name);
                Assert.True(value.NextArrayItem(out var item));
                Assert.Equal("a", item.Value());
                Assert.True(value.NextArrayItem(out item));
                Assert.Equal("b", item.Value());
                // After the last item, NextArrayItem returns false.
                Assert.False(value.NextArrayItem(out item));
                Assert.False(root.NextProperty(out name, out value));
            }
        }

        [Fact]
        public void NamesAndValuesWithQuotesBackslashesAndTabsReadBack()
        {
            var text = new StringWriter();
            using (var writer = new JsonTextWriter(text))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("say \"hi\"");
                // The backslashes and the tab must be escaped on writing and decoded on reading to
                // come back unchanged.
                writer.WriteValue("C:\\temp\\new\tend", true);
                writer.WriteEndObject();
            }

            using (var reader = new JsonTextReader(new StringReader(text.ToString())))
            {
                Assert.Null(reader.Error);
                var root = reader.GetRootObject();
                Assert.True(root.NextProperty(out var name, out var value));
                Assert.Equal("say \"hi\"", name);
                Assert.Equal("C:\\temp\\new\tend", value.Value());
                Assert.False(root.NextProperty(out name, out value));
            }
        }

        [Fact]
        public void SignedNumbersAndUnicodeEscapesAreRead()
        {
            var json = "{\"x\": -12, \"e\": 1.5e-3, \"s\": \"caf\\u00e9\\b\"}";
            using (var reader = new JsonTextReader(new StringReader(json)))
            {
                var root = reader.GetRootObject();
                Assert.True(root.NextProperty(out var name, out var value));
                // Numbers come back as their source text, sign and exponent included, with no
                // reformatting.
                Assert.Equal("-12", value.Value());
                Assert.True(root.NextProperty(out name, out value));
                Assert.Equal("1.5e-3", value.Value());
                Assert.True(root.NextProperty(out name, out value));
                Assert.Equal("caf\u00e9\b", value.Value());
            }
        }

        [Fact]
        public void UnclosedBracketIsAnErrorAndKeepsOnlyPairsClosedBeforeIt()
        {
            // Neither the object nor the array is ever closed.
            using (var reader = new JsonTextReader(new StringReader("{\"a\": [\"b\"")))
            {
                Assert.NotNull(reader.Error);
                var root = reader.GetRootObject();
                // Only the string "a", which closed before the text ended, survives as the root;
                // the unclosed array and object are dropped.
                Assert.Equal('"', root.StartBraceChar);
                Assert.Equal("a", root.Value());
            }
        }
    }
}
