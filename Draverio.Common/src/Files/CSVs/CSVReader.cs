/*
 * Opens a CSV file when constructed and, on ReadToEnd, parses it line by line into an ICSVCore
 * grid, then closes the stream. With an ICSVCoreEx core the grid is cleared and rebuilt with one
 * row per line. With a plain ICSVCore only the core's existing Height by Width area is filled:
 * extra lines and cells are cut off and missing cells are set to empty strings. The field parser
 * handles quoted fields that contain commas and doubled quotes, but every field must lie on one
 * physical line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Draverio.Common.Files.CSVs
{
    /// <summary>
    /// 读表格
    /// </summary>
    public class CSVReader : IDisposable
    {
        string filename;
        ICSVCore core;
        StreamReader sr;

        /// <summary>
        /// 读表格
        /// </summary>
        /// <param name="_filename"></param>
        public CSVReader(string _filename)
        {
            filename = _filename;
            core = new CSVDataEx();
            Open();
        }

        /// <summary>
        /// 读表格
        /// </summary>
        /// <param name="_filename"></param>
        /// <param name="_core"></param>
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

        /// <summary>
        /// 获取文件名
        /// </summary>
        public string Filename => filename;

        /// <summary>
        /// 获取核数据
        /// </summary>
        public ICSVCore Core => core;

        protected void Open()
        {
            // The encoding comes from FileHelper.GetFileEncoding; the true flag lets a byte order
            // mark in the file override it.
            sr = new StreamReader(File.OpenRead(filename), FileHelper.GetFileEncoding(filename), true);
        }

        /// <summary>
        /// 读至结束
        /// </summary>
        public void ReadToEnd()
        {
            // After ReadToEnd or Close, sr is null, so a second call does nothing.
            if (sr == null) return;
            var items = new List<string>();
            if (core is ICSVCoreEx)
            {
                ICSVCoreEx ex = (ICSVCoreEx)core;
                ex.Clear();
                // ReadLine clears and reuses the same list for every line.
                while (ReadLine(items))
                {
                    ex.AppendHeight();
                    foreach (var v in items) ex.AppendWidth(v);
                }
            }
            else
            {
                // Stops at whichever comes first, the core's Height or the end of the file.
                for (int y = 0; y < core.Height && ReadLine(items); ++y)
                    for (int x = 0; x < core.Width; ++x)
                        core[x, y] = (x < items.Count()) ? items[x] : string.Empty;
            }
            Close();
        }

        protected bool ReadLine(List<string> items)
        {
            if (sr == null || sr.EndOfStream) return false;
            var line = sr.ReadLine();
            int i = 0;
            // An empty line leaves items empty, so it becomes a row with no cells.
            items.Clear();
            while (i < line.Length)
            {
                // ReadItem moves i past the comma that ends each field. A line ending in a comma
                // therefore gives no trailing empty cell, because i then equals the length and the
                // loop stops.
                items.Add(ReadItem(line, ref i));
            }
            return true;
        }

        protected string ReadItem(string line, ref int i)
        {
            bool quotation = false;
            StringBuilder buf = new StringBuilder();
            while (i < line.Length)
            {
                char c = line[i];
                char last = i > 0 ? line[i-1] : '\0';
                // Each quote flips the quoted state, and a comma ends the field only outside
                // quotes. Trace "a""b": the first quote opens, the second closes, the third
                // reopens and, because it follows a quote, appends one quote character, and the
                // last closes, which gives a"b.
                if (c == '"') quotation = !quotation;
                if (c == '"' && last == '"' && quotation)
                {
                    buf.Append('"');
                }
                else
                {
                    if (c == ',' && !quotation) break;
                    if (c != '"') buf.Append(c);
                }
                i++;
            }
            // Steps past the comma that ended the field, or past the end of the line.
            i++;
            return buf.ToString();
        }

        public void Close()
        {
            sr?.Close();
            sr = null;
        }
    }
}
