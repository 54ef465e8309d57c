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
                Assert.Equal("two\nlines", value.Value());
                Assert.True(root.NextProperty(out name, out value));
                Assert.Equal("items", name);
                Assert.True(value.NextArrayItem(out var item));
                Assert.Equal("a", item.Value());
                Assert.True(value.NextArrayItem(out item));
                Assert.Equal("b", item.Value());
                Assert.False(value.NextArrayItem(out item));
                Assert.False(root.NextProperty(out name, out value));
            }
        }

        [Fact]
        public void UnclosedBracketIsAnErrorAndKeepsOnlyPairsClosedBeforeIt()
        {
            using (var reader = new JsonTextReader(new StringReader("{\"a\": [\"b\"")))
            {
                Assert.NotNull(reader.Error);
                var root = reader.GetRootObject();
                Assert.Equal('"', root.StartBraceChar);
                Assert.Equal("a", root.Value());
            }
        }
    }
}
