/*
 * Round-trips CSV text through temporary files with the two CSV APIs. CSVDataEx holds cells by
 * column then row: CSVWriter writes them all, and CSVReader fills a fresh CSVDataEx. CsvWriter
 * writes rows field by field, and CsvReader.OpenMulti reads several files in turn as one run of
 * rows. Each test deletes its files in finally, even when an assertion fails.
 */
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
                // The indexer is [column, row], so this row gets two cells and the next row only
                // one.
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
                // The shorter second row reads back padded with an empty cell.
                Assert.Equal(string.Empty, read[1, 1]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

namespace Draverio.Tests.Common.IO
{
    using System.IO;
    using Draverio.Common.IO;
    using Xunit;

    /// <summary>
    /// The import and export files: an export writes its rows with CsvWriter, an import of
    /// several files reads them as one (CsvReader.OpenMulti), row by row.
    /// </summary>
    public class CsvReaderWriterTests
    {
        [Fact]
        public void ExportedRowsAreImportedFromSeveralFilesInTheirOrder()
        {
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            try
            {
                using (var writer = new CsvWriter(first))
                {
                    // The quoted field holds a quote, a comma and a line break; the number is
                    // written as text and reads back as "12".
                    writer.WriteLine("D0", "say \"hi\", then\ngo", 12);
                    // Write adds a field without ending the row, yet the row still reads as its
                    // own at the end of the first file.
                    writer.Write("M1");
                }
                using (var writer = new CsvWriter(second))
                    writer.WriteLine("X0", null);

                using (var reader = CsvReader.OpenMulti(first, second))
                {
                    // Three rows across both files: the line break inside the quoted field does
                    // not start a new row.
                    Assert.Equal(3, reader.Length);
                    // Read takes one field, and ReadLine then returns the rest of that same row.
                    Assert.Equal("D0", reader.Read());
                    Assert.Equal(new[] { "say \"hi\", then\ngo", "12" }, reader.ReadLine());
                    Assert.Equal(new[] { "M1" }, reader.ReadLine());
                    // The null field reads back as an empty string.
                    Assert.Equal(new[] { "X0", "" }, reader.ReadLine());
                    Assert.Null(reader.ReadLine());
                }
            }
            finally
            {
                File.Delete(first);
                File.Delete(second);
            }
        }
    }
}
