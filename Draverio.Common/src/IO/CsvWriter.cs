using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Draverio.Common.IO
{
    /// <summary>
    /// Writes comma-separated rows: Write adds a cell to the current row, WriteLine adds its cells
    /// and ends the row. A cell holding a comma, quote or line break is quoted.
    /// </summary>
    public class CsvWriter : IDisposable
    {
        private StreamWriter writer;
        private List<string> row = new List<string>();

        public CsvWriter(string filename)
        {
            this.writer = new StreamWriter(filename, false, new UTF8Encoding(true));
        }

        public void Write(object cell)
        {
            this.row.Add(cell?.ToString() ?? string.Empty);
        }

        public void WriteLine(params object[] cells)
        {
            foreach (object cell in cells)
                Write(cell);
            for (int i = 0; i < this.row.Count; i++)
            {
                if (i > 0)
                    this.writer.Write(',');
                this.writer.Write(Quote(this.row[i]));
            }
            this.writer.WriteLine();
            this.row.Clear();
        }

        private static string Quote(string cell)
        {
            if (cell.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return cell;
            return "\"" + cell.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Ends a row left open by Write, then closes the file.
        /// </summary>
        public void Close()
        {
            if (this.writer == null)
                return;
            if (this.row.Count > 0)
                WriteLine();
            this.writer.Close();
            this.writer = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
