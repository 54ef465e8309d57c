/*
 * Keeps CSV text in memory as a grid of strings and moves it to and from files. CSVData stores a
 * fixed-size grid in one flat row-major list, while CSVDataEx stores ragged rows that grow as
 * cells are set or appended. CSVReader opens its file in the constructor, and ReadToEnd then
 * splits each line into cells and fills the core. An ICSVCoreEx core is cleared and rebuilt row by
 * row, and any other core is filled only up to its current size. CSVWriter writes a core back with
 * quoting, and both classes close their stream after one full pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Draverio.Common.Files.CSVs
{
    /// <summary>
    /// Cell (x, y) sits at index y * width + x, so (1, 2) is at index 7 in a 3-wide grid. The list
    /// holds exactly width * height entries. Coordinates outside the grid read as empty and are
    /// ignored on write.
    /// </summary>
    public class CSVData : ICSVCore
    {
        private int width;
        private int height;
        private List<string> items;
        public CSVData()
        {
            width = 0;
            height = 0;
            items = new List<string>();
        }
        public int Width => width;
        public int Height => height;
        public string this[int x, int y]
        {
            get
            {
                if (x < 0 || x >= width) return string.Empty;
                if (y < 0 || y >= height) return string.Empty;
                return items[y * width + x];
            }
            set
            {
                if (x < 0 || x >= width) return;
                if (y < 0 || y >= height) return;
                items[y * width + x] = value;
            }
        }
        /// <summary>
        /// Keeps each old cell at its (x, y) and blanks the new cells. The list first grows so
        /// every target index exists, cells then move to their new flat index, and a closing loop
        /// trims the surplus tail.
        /// </summary>
        public void Resize(int _width, int _height)
        {
            int oldW = width;
            int oldH = height;
            width = _width;
            height = _height;
            while (items.Count() < width * height) items.Add(string.Empty);
            // When rows get no narrower, a cell's new index j * width + i is never below its old
            // index j * oldW + i, so walking backwards moves each value before its source is
            // overwritten. Example, 2x2 to 3x2: (1,1) moves from index 3 to 4 before index 3 takes
            // (0,1) from index 2.
            if (oldW <= width)
            {
                for (int j = height - 1; j >= 0; j--) for (int i = width - 1; i >= 0; i--)
                    {
                        items[j * width + i] = i < oldW && j < oldH ? items[j * oldW + i] : string.Empty;
                    }
            }
            else
            {
                // When rows get narrower, each new index is below the old one, so a forward walk
                // reads every source before it is overwritten. Example, 3x2 to 2x2: index 2, which
                // held the dropped (2,0), takes (0,1) from index 3.
                for (int j = 0; j < height; j++) for (int i = 0; i < width; i++)
                    {
                        items[j * width + i] = i < oldW && j < oldH ? items[j * oldW + i] : string.Empty;
                    }
            } while (items.Count() > width * height) items.RemoveAt(items.Count() - 1);
        }
    }
    /// <summary>
    /// Each row is its own list, so rows may differ in length. Height is the row count and Width is
    /// the longest row length reached since the last Clear.
    /// </summary>
    public class CSVDataEx : ICSVCoreEx
    {
        private List<List<string>> items;
        private int width;
        public CSVDataEx()
        {
            items = new List<List<string>>();
            width = 0;
        }
        public int Width => width;
        public int Height => items.Count();
        public string this[int x, int y]
        {
            get
            {
                if (y < 0 || y >= items.Count()) return string.Empty;
                var curColumn = items[y];
                if (x < 0 || x >= curColumn.Count()) return string.Empty;
                return curColumn[x];
            }
            set
            {
                // Negative coordinates are ignored; otherwise missing rows, then missing cells of
                // the target row, are padded with empty strings. Setting (2, 1) on an empty grid
                // leaves row 0 empty, gives row 1 three cells and makes Width 3.
                if (x < 0 || y < 0) return;
                while (y >= items.Count()) items.Add(new List<string>());
                var curColumn = items[y];
                while (x >= curColumn.Count()) curColumn.Add(string.Empty);
                curColumn[x] = value;
                width = Math.Max(width, x + 1);
            }
        }
        public void Clear()
        {
            items.Clear();
            width = 0;
        }
        public int GetWidth(int y)
        {
            if (y < 0 || y >= items.Count()) return 0;
            return items[y].Count();
        }

        public void AppendHeight()
        {
            items.Add(new List<string>());
        }

        /// <summary>
        /// Adds to the last row. On an empty grid the index is -1 and the call does nothing, so
        /// AppendHeight must come first.
        /// </summary>
        public void AppendWidth(string v)
        {
            AppendWidth(v, items.Count() - 1);
        }

        public void AppendWidth(string v, int y)
        {
            if (y < 0 || y >= items.Count()) return;
            var curColumn = items[y];
            curColumn.Add(v);
            width = Math.Max(width, curColumn.Count());
        }
    }
    public class CSVReader : IDisposable
    {
        private string filename;
        private ICSVCore core;
        private StreamReader sr;

        public CSVReader(string _filename)
        {
            filename = _filename;
            core = new CSVDataEx();
            Open();
        }
        public CSVReader(string _filename, ICSVCore _core)
        {
            filename = _filename;
            core = _core;
            Open();
        }
        public void Dispose()
        {
            Close();
            filename = null;
            core = null;
        }
        public string Filename => filename;
        public ICSVCore Core => core;
        protected void Open()
        {
            sr = new StreamReader(File.OpenRead(filename), FileHelper.GetFileEncoding(filename));
        }
        public void ReadToEnd()
        {
            if (this.sr == null) return;
            List<string> items = new List<string>();
            // A fixed core keeps its size: extra lines and cells are not stored and short lines
            // are padded with empty strings. Rows past the file's last line keep their old values.
            if (core is ICSVCoreEx)
            {
                ICSVCoreEx coreEx = (ICSVCoreEx)core;
                coreEx.Clear();
                while (ReadLine(items))
                {
                    coreEx.AppendHeight();
                    foreach (var item in items)
                    {
                        coreEx.AppendWidth(item);
                    }
                }
            }
            else
            {
                for (int y = 0; y < core.Height; y++)
                {
                    if (!ReadLine(items)) break;
                    for (int x = 0; x < core.Width; x++)
                    {
                        core[x, y] = x < items.Count() ? items[x] : string.Empty;
                    }
                }
            }
            Close();
        }

        /// <summary>
        /// Splits one physical line by calling ReadItem until pos reaches the end. Quoted cells
        /// therefore cannot span lines, an empty line gives a row with no cells, and a trailing
        /// comma adds no empty last cell.
        /// </summary>
        protected bool ReadLine(List<string> items)
        {
            if (sr == null || sr.EndOfStream) return false;
            var Item = sr.ReadLine();
            int pos = 0;
            items.Clear();
            while (pos < Item.Length)
            {
                items.Add(ReadItem(Item, ref pos));
            }
            return true;
        }

        /// <summary>
        /// Reads one cell starting at i and leaves i past the comma that ended it. Any quote,
        /// wherever it appears, toggles inStr and is dropped, so commas between quotes stay text.
        /// Trace for "a""b",c: the quotes at 0 and 2 open and close, the one at 3 reopens right
        /// after a quote and appends one, and the one at 5 closes. The comma at 6 then ends the
        /// cell as a"b, with i at 7.
        /// </summary>
        protected string ReadItem(string line, ref int i)
        {
            bool inStr = false;
            StringBuilder sb = new StringBuilder();
            while (i < line.Length)
            {
                char c = line[i];
                char c2 = i > 0 ? line[i - 1] : '\0';
                if (c == '\"')
                {
                    // The quotes that open and close a cell are not its text; a doubled quote
                    // inside one stands for a single quote.
                    inStr = !inStr;
                    if (inStr && c2 == '\"') sb.Append('\"');
                }
                else if (c == ',' && inStr == false)
                    break;
                else sb.Append(c);
                i++;
            }
            i++;
            return sb.ToString();
        }

        public void Close()
        {
            sr?.Close();
            sr = null;
        }
    }
    public class CSVWriter : IDisposable
    {
        private string filename;
        private ICSVCore core;
        private StreamWriter sw;

        public CSVWriter(string _filename, ICSVCore _core)
        {
            filename = _filename;
            core = _core;
            sw = new StreamWriter(filename, false);
        }
        public void Dispose()
        {
            Close();
            filename = null;
            core = null;
        }
        public string Filename => filename;
        public ICSVCore Core => core;
        public void WriteToEnd()
        {
            if (sw == null) return;
            if (core is ICSVCoreEx)
            {
                var coreEx = (ICSVCoreEx)core;
                for (int j = 0; j < coreEx.Height; j++)
                {
                    int width = coreEx.GetWidth(j);
                    // Every row is written out to the grid-wide Width. Cells past a short row's
                    // end read as empty, so rows [a] and [b, c] come out as "a," and "b,c".
                    for (int i = 0; i < coreEx.Width; i++)
                    {
                        if (i > 0) sw.Write(",");
                        Write(coreEx[i, j]);
                    }
                    sw.WriteLine();
                }
            }
            else
            {
                for (int j = 0; j < core.Height; j++)
                {
                    for (int i = 0; i < core.Width; i++)
                    {
                        if (i > 0) sw.Write(",");
                        Write(core[i, j]);
                    }
                    sw.WriteLine();
                }
            }
            Close();
        }

        /// <summary>
        /// Null or empty cells write nothing between the commas. A cell containing a quote or comma
        /// is wrapped in quotes with each quote doubled, so a"b is written as "a""b", which
        /// ReadItem reads back as a"b.
        /// </summary>
        protected void Write(string v)
        {
            if (string.IsNullOrEmpty(v)) return;
            bool iswt = false;
            foreach (var c in v)
            {
                iswt |= c == '\"';
                iswt |= c == ',';
                if (iswt) break;
            }
            if (iswt) sw.Write("\"");
            foreach (var c in v)
            {
                if (c == '\"')
                {
                    sw.Write("\"\"");
                }
                else sw.Write(c);
            }
            if (iswt) sw.Write("\"");
        }
        public void Close()
        {
            sw?.Close();
            sw = null;
        }
    }
}
