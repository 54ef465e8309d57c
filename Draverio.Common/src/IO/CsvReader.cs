using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Draverio.Common.IO
{
    /// <summary>
    /// Reads comma-separated rows. The whole file (or files, one after the other) is read when it
    /// opens, so Length is the row count and Reset starts again from the first row. ReadLine
    /// gives a row at a time, Read a cell at a time.
    /// </summary>
    public class CsvReader : IDisposable
    {
        private List<string[]> rows = new List<string[]>();
        private int index;
        private int cell;

        public CsvReader(string filename) : this(new string[] { filename })
        {
        }

        private CsvReader(string[] filenames)
        {
            foreach (string filename in filenames)
            {
                using (StreamReader reader = new StreamReader(filename, Encoding.UTF8, true))
                {
                    Parse(reader.ReadToEnd(), this.rows);
                }
            }
        }

        /// <summary>
        /// The text encoding of a file, from its byte order mark; UTF-8 when it has none.
        /// </summary>
        public static Encoding GetEncoding(string filename)
        {
            using (StreamReader reader = new StreamReader(filename, Encoding.UTF8, true))
            {
                reader.Peek();
                return reader.CurrentEncoding;
            }
        }

        /// <summary>
        /// Opens the files as one reader, their rows in the order given.
        /// </summary>
        public static CsvReader OpenMulti(params string[] filenames)
        {
            return new CsvReader(filenames);
        }

        /// <summary>
        /// The number of rows.
        /// </summary>
        public int Length => this.rows.Count;

        /// <summary>
        /// The number of rows read so far.
        /// </summary>
        public int Index => this.index;

        public bool EndOfStream => this.index >= this.rows.Count;

        /// <summary>
        /// The next row (the rest of it, when Read has taken cells from it), or null after the last.
        /// </summary>
        public string[] ReadLine()
        {
            if (EndOfStream)
                return null;
            string[] row = this.rows[this.index++];
            if (this.cell > 0)
            {
                string[] rest = new string[Math.Max(0, row.Length - this.cell)];
                Array.Copy(row, Math.Min(this.cell, row.Length), rest, 0, rest.Length);
                row = rest;
            }
            this.cell = 0;
            return row;
        }

        /// <summary>
        /// The next cell; at the end of a row it goes on with the next row. Null after the last.
        /// </summary>
        public string Read()
        {
            while (!EndOfStream)
            {
                string[] row = this.rows[this.index];
                if (this.cell < row.Length)
                {
                    string text = row[this.cell++];
                    if (this.cell >= row.Length)
                    {
                        this.index++;
                        this.cell = 0;
                    }
                    return text;
                }
                this.index++;
                this.cell = 0;
            }
            return null;
        }

        public void Reset()
        {
            this.index = 0;
            this.cell = 0;
        }

        public void Close()
        {
            this.rows.Clear();
            Reset();
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Splits text into rows of cells. A quoted cell may hold commas, line breaks and doubled
        /// quotes.
        /// </summary>
        internal static void Parse(string text, List<string[]> rows)
        {
            List<string> row = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            bool any = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch != '"')
                        sb.Append(ch);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        sb.Append(text[++i]);
                    else
                        quoted = false;
                    continue;
                }
                switch (ch)
                {
                    case '"':
                        quoted = true;
                        any = true;
                        break;
                    case ',':
                        row.Add(sb.ToString());
                        sb.Clear();
                        any = true;
                        break;
                    case '\r':
                        break;
                    case '\n':
                        row.Add(sb.ToString());
                        sb.Clear();
                        rows.Add(row.ToArray());
                        row.Clear();
                        any = false;
                        break;
                    default:
                        sb.Append(ch);
                        any = true;
                        break;
                }
            }
            if (any)
            {
                row.Add(sb.ToString());
                rows.Add(row.ToArray());
            }
        }
    }
}
