using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Translators.XD
{
    /// <summary>
    /// A project of ladders, and which instructions use each register.
    /// </summary>
    public class XDProject
    {
        private List<XDLadder> ladders = new List<XDLadder>();
        private List<XDValueInteract> interacts = new List<XDValueInteract>();

        public IList<XDLadder> Ladders { get { return ladders; } }
        /// <summary>One entry a register kind in use.</summary>
        public IList<XDValueInteract> Interacts { get { return interacts; } }

        /// <summary>
        /// Fills Interacts from every unit operand that names a register. A counting instruction
        /// (CNT, DCNT) counts only for its first operand, its input.
        /// </summary>
        public void GatherInteracts()
        {
            interacts.Clear();
            var units = ladders.SelectMany(l => l.Units);
            var byvalue = new Dictionary<Enum_XDValue, Dictionary<int, XDValueInteractItem>>();
            foreach (XDUnit unit in units)
            {
                bool counting = unit.InstName.StartsWith("CNT") || unit.InstName.StartsWith("DCNT");
                for (int i = 0; i < unit.Args.Count && (!counting || i < 1); i++)
                {
                    XDValue v = new XDValue(unit.Args[i]);
                    if (!v.IsValid) continue;
                    Dictionary<int, XDValueInteractItem> items;
                    if (!byvalue.TryGetValue(v.E, out items)) byvalue[v.E] = items = new Dictionary<int, XDValueInteractItem>();
                    XDValueInteractItem item;
                    if (!items.TryGetValue(v.Ofs, out item)) items[v.Ofs] = item = new XDValueInteractItem(v);
                    if (!item.Units.Contains(unit)) item.Units.Add(unit);
                }
            }
            foreach (var pair in byvalue.OrderBy(p => p.Key))
            {
                var range = new XDValueRange(pair.Key.ToString(), pair.Value.Keys.Min(), pair.Value.Keys.Max(), 10);
                interacts.Add(new XDValueInteract(range, pair.Value));
            }
        }
    }

    /// <summary>
    /// The registers of one kind in use, keyed by offset.
    /// </summary>
    public class XDValueInteract
    {
        public XDValueInteract(XDValueRange _parent, Dictionary<int, XDValueInteractItem> _items)
        {
            Parent = _parent;
            Items = _items;
        }

        public XDValueRange Parent { get; private set; }
        public Dictionary<int, XDValueInteractItem> Items { get; private set; }
    }

    /// <summary>
    /// A ladder: a grid of unit cells, the vertical links between rows, and comment lines.
    /// </summary>
    public class XDLadder
    {
        private Dictionary<Tuple<int, int>, XDUnit> cells = new Dictionary<Tuple<int, int>, XDUnit>();
        private HashSet<Tuple<int, int>> vlines = new HashSet<Tuple<int, int>>();
        private List<XDLineComment> lines = new List<XDLineComment>();

        public XDLadder(string _name)
        {
            Name = _name;
        }

        public string Name { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>Comment lines, ordered by row.</summary>
        public IList<XDLineComment> Lines { get { return lines; } }
        public IEnumerable<XDUnit> Units { get { return cells.Values; } }

        /// <summary>Places a unit at its cell; the grid grows to hold it.</summary>
        public void Add(XDUnit unit)
        {
            cells[Tuple.Create(unit.X, unit.Y)] = unit;
            Grow(unit.X, unit.Y);
        }

        /// <summary>Marks a vertical link from the cell (x, y) down to the next row.</summary>
        public void AddVLine(int x, int y)
        {
            vlines.Add(Tuple.Create(x, y));
            Grow(x, y);
        }

        public void AddComment(int y, string comment)
        {
            lines.Add(new XDLineComment(this) { Y = y, Comment = comment });
            lines.Sort((a, b) => a.Y.CompareTo(b.Y));
            Grow(0, y);
        }

        public XDUnit GetUnit(int x, int y)
        {
            XDUnit unit;
            return cells.TryGetValue(Tuple.Create(x, y), out unit) ? unit : null;
        }

        /// <summary>The unit at (x, y) when a vertical link leaves that cell, else null; a link at
        /// an empty cell gives a unit named VLINE.</summary>
        public XDUnit GetVLine(int x, int y)
        {
            if (!vlines.Contains(Tuple.Create(x, y))) return null;
            return GetUnit(x, y) ?? new XDUnit("VLINE", x, y);
        }

        private void Grow(int x, int y)
        {
            Width = Math.Max(Width, x + 1);
            Height = Math.Max(Height, y + 1);
        }
    }

    /// <summary>
    /// A comment line of a ladder, above the row Y.
    /// </summary>
    public class XDLineComment
    {
        public XDLineComment(XDLadder _parent)
        {
            Parent = _parent;
        }

        public XDLadder Parent { get; private set; }
        public int Y { get; set; }
        public string Comment { get; set; }
    }
}
