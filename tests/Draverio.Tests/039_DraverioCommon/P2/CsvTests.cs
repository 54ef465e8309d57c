using System.IO;
using Draverio.Common.Files.CSVs;
using Xunit;

namespace Draverio.Tests.Common.Files
{
    public class CsvTests
    {
        [Fact]
        public void WrittenCellsReadBackWithQuotesCommasAndRaggedRows()
        {
            var file = Path.GetTempFileName();
            try
            {
                var core = new CSVDataEx();
                core[0, 0] = "name";
                core[1, 0] = "say \"hi\", then go";
                core[0, 1] = "x";
                using (var writer = new CSVWriter(file, core)) writer.WriteToEnd();

                var read = new CSVDataEx();
                using (var reader = new CSVReader(file, read)) reader.ReadToEnd();

                Assert.Equal(2, read.Height);
                Assert.Equal("name", read[0, 0]);
                Assert.Equal("say \"hi\", then go", read[1, 0]);
                Assert.Equal("x", read[0, 1]);
                Assert.Equal(string.Empty, read[1, 1]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void UnclosedQuoteKeepsTheRestOfTheLineInOneCell()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "a,\"b,c\nd,e\n");
                var read = new CSVDataEx();
                using (var reader = new CSVReader(file, read)) reader.ReadToEnd();

                Assert.Equal(2, read.Height);
                Assert.Equal(2, read.GetWidth(0));
                Assert.Equal("a", read[0, 0]);
                Assert.Equal("b,c", read[1, 0]);
                Assert.Equal("e", read[1, 1]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
