using Draverio.Common.Programs.Ladders;
using System;
using System.IO;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs
{
    public static partial class LadExHelper
    {
        /// <summary>
        /// Stores the instruction's binary form in the node's Data attribute.
        /// </summary>
        public static void SaveBinary(this ILadEx ex, XElement xe)
        {
            using (var ms = new MemoryStream())
            {
                using (var bw = new BinaryWriter(ms)) ex.Save(bw);
                xe.SetAttributeValue("Data", Convert.ToBase64String(ms.ToArray()));
            }
        }

        /// <summary>
        /// Loads what SaveBinary stored; a node without data leaves the instruction as it is.
        /// </summary>
        public static void LoadBinary(this ILadEx ex, XElement xe)
        {
            var data = (string)xe?.Attribute("Data");
            if (string.IsNullOrEmpty(data)) return;
            using (var br = new BinaryReader(new MemoryStream(Convert.FromBase64String(data)))) ex.Load(br);
        }

        /// <summary>
        /// A tree node whose children are the named cells, in the order Save(BinaryWriter) writes them.
        /// </summary>
        public static LadExTree CellTree(string name, string[] names, object[] cells)
        {
            var tree = new LadExTree(name, null);
            for (int i = 0; i < cells.Length; i++) tree.Children.Add(new LadExTree(names[i], cells[i]));
            return tree;
        }

        /// <summary>
        /// Reads back a CellTree: each child found by name takes the place of its cell, in the cell's
        /// type, and the cells go to load as Save(BinaryWriter) wrote them (text sized, float,
        /// double, bool, else a 32-bit integer), so a missing child keeps the value it had.
        /// </summary>
        public static void LoadCells(ILadExTree tree, string[] names, object[] cells, Action<BinaryReader> load)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                int at = Array.IndexOf(names, tree[i]?.Name);
                if (at >= 0 && tree[i].Data != null) cells[at] = Convert.ChangeType(tree[i].Data, cells[at].GetType());
            }
            using (var ms = new MemoryStream())
            {
                using (var bw = new BinaryWriter(ms, System.Text.Encoding.UTF8, true))
                    foreach (var cell in cells)
                        switch (cell)
                        {
                            case string text: bw.WriteSizedString(text); break;
                            case float f: bw.Write(f); break;
                            case double d: bw.Write(d); break;
                            case bool b: bw.Write(b); break;
                            default: bw.Write(Convert.ToInt32(cell)); break;
                        }
                ms.Position = 0;
                using (var br = new BinaryReader(ms)) load(br);
            }
        }
    }
}
