/*
 * Writes an ICSVCore grid to a file as comma-separated lines, creating or overwriting the file
 * when constructed and closing it after WriteToEnd. Every row is written Width cells wide, so the
 * short rows of a jagged core are padded through the core's indexer. A cell is quoted only when it
 * contains a quote or comma, and each inner quote is doubled, which CSVReader's ReadItem reads
 * back.
 */
using System;
using System.IO;

namespace Draverio.Common.Files.CSVs
{
    /// <summary>
    /// 写表格
    /// </summary>
    public class CSVWriter : IDisposable
    {
        string filename;
        ICSVCore core;
        StreamWriter sw;

        /// <summary>
        /// 写表格
        /// </summary>
        /// <param name="_filename"></param>
        /// <param name="_core"></param>
        public CSVWriter(string _filename, ICSVCore _core)
        {
            filename = _filename;
            core = _core;
            // false makes the writer overwrite an existing file rather than append to it.
            sw = new StreamWriter(filename, false);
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

        /// <summary>
        /// 写至结束
        /// </summary>
        public void WriteToEnd()
        {
            // sw is null after an earlier WriteToEnd or Close, so repeat calls do nothing.
            if (sw == null) return;
            if (core is ICSVCoreEx)
            {
                var ex = core as ICSVCoreEx;
                for (int y = 0; y < ex.Height; ++y)
                {
                    ex.GetWidth(y);
                    // Loops to the overall Width, not the row's own length, so every line has the
                    // same number of fields; CSVDataEx returns an empty string for missing cells.
                    for (int x = 0; x < ex.Width; ++x)
                    {
                        if (x > 0) sw.Write(',');
                        Write(ex[x, y]);
                    }
                    sw.WriteLine();
                }
            }
            else
            {
                for (int y = 0; y < core.Height; ++y)
                {
                    for (int x = 0; x < core.Width; ++x)
                    {
                        if (x > 0) sw.Write(',');
                        Write(core[x, y]);
                    }
                    sw.WriteLine();
                }
            }
            Close();
        }

        protected void Write(string v)
        {
            // Null and empty cells write nothing, leaving only the separators around them.
            if (string.IsNullOrEmpty(v)) return;
            bool needsplit = false;
            foreach (var c in v) {
                needsplit |= c == '"';
                needsplit |= c == ',';
                if (needsplit) break;
            }
            // E.g. the value a,"b is written as "a,""b": it is quoted for the comma and the quote,
            // and the inner quote is doubled.
            if (needsplit) sw.Write('"');
            foreach (var c in v) {
                if (c == '"')
                    sw.Write("\"\"");
                else
                    sw.Write(c);
            }
            if (needsplit) sw.Write('"');
        }

        public void Close()
        {
            sw?.Close();
            sw = null;
        }

    }
}
