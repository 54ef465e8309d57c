/*
 * Stores a jagged grid of strings as a list of rows, where each row can have its own length, and
 * keeps Width as the longest row length reached. The indexer reads cells outside the grid as empty
 * and grows the grid on write, padding new rows and cells with empty strings. AppendHeight and
 * AppendWidth build the grid one row at a time, which is how CSVReader fills it. Clear resets both
 * the rows and Width.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.Files.CSVs
{
    /// <summary>
    /// 有Height属性的csv数据
    /// </summary>
    public class CSVDataEx : ICSVCoreEx
    {
        /// <summary>
        /// Rows indexed by y, each holding cells indexed by x; rows may differ in length.
        /// </summary>
        List<List<string>> items;
        /// <summary>
        /// The largest row length seen since the last Clear; it is never lowered when shorter rows
        /// are added.
        /// </summary>
        int width;

        /// <summary>
        /// CSV数据
        /// </summary>
        public CSVDataEx()
        {
            items = new List<List<string>>();
            width = 0;
        }

        /// <summary>
        /// 获取宽度
        /// </summary>
        public int Width => width;

        /// <summary>
        /// 获取高度
        /// </summary>
        public int Height => items.Count();

        /// <summary>
        /// 访问数据
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public string this[int x, int y]
        {
            get
            {
                // Reads outside the grid return an empty string instead of throwing, so callers
                // can scan every row up to Width even when the row is shorter.
                if (y < 0 || y >= items.Count()) return string.Empty;
                var list = items[y];
                if (x < 0 || x >= list.Count()) return string.Empty;
                return list[x];
            }
            set
            {
                // Negative coordinates are ignored; otherwise rows and then cells are padded until
                // the target exists. E.g. setting [2,1] on an empty grid adds rows 0 and 1, then
                // three cells to row 1, and Width becomes 3.
                if (x < 0 || y < 0) return;
                while (y >= items.Count())
                {
                    items.Add(new List<string>());
                }
                var list = items[y];
                while (x >= list.Count())
                {
                    list.Add(string.Empty);
                }
                list[x] = value;
                width = Math.Max(width, x + 1);
            }
        }

        /// <summary>
        /// 清除并重置行列
        /// </summary>
        public void Clear()
        {
            items.Clear();
            width = 0;
        }

        /// <summary>
        /// 获取该行的宽度
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public int GetWidth(int y)
        {
            if (y < 0 || y >= items.Count()) return 0;
            var list = items[y];
            return list.Count();
        }

        /// <summary>
        /// 添加新行
        /// </summary>
        public void AppendHeight()
        {
            items.Add(new List<string>());
        }

        /// <summary>
        /// 添加新项目
        /// </summary>
        /// <param name="v"></param>
        public void AppendWidth(string v)
        {
            // Appends to the last row. With no rows, Count-1 is -1 and the value is dropped, so
            // AppendHeight must come first.
            AppendWidth(v, items.Count() - 1);
        }

        /// <summary>
        /// 添加新项目
        /// </summary>
        /// <param name="v"></param>
        /// <param name="y"></param>
        public void AppendWidth(string v, int y)
        {
            if (y < 0 || y >= items.Count()) return;
            var list = items[y];
            list.Add(v);
            // Width only grows here, so it always equals the longest row.
            width = Math.Max(width, list.Count());
        }
    }
}
