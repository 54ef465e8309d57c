using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// One ladder net as the grid shows it: a line-comment row when the net has a comment, then
    /// each ladder line folded into segments of CapacityWidth columns. A segment that does not
    /// hold the line's end closes with a continuation marker in its last column, and the next
    /// segment starts two columns earlier than that column with the same marker number, so each
    /// column of the line is shown once.
    /// </summary>
    public class GXW3LadNet
    {
        private GXW3LadCore parent;
        private ILadNet net;
        private List<GXW3LadRow> rows;
        private int startrow;
        private int step;
        private string pointer;

        public GXW3LadNet(GXW3LadCore _parent, ILadNet _net)
        {
            this.parent = _parent;
            this.net = _net;
            this.rows = new List<GXW3LadRow>();
            this.startrow = 0;
            this.step = -1;
            this.pointer = string.Empty;
        }

        public GXW3LadCore Parent => this.parent;
        public ILadNet Net => this.net;
        public IList<GXW3LadRow> Rows => this.rows;
        /// <summary>
        /// The grid row of this net's first row.
        /// </summary>
        public int StartRow { get { return this.startrow; } set { this.startrow = value; } }
        /// <summary>
        /// The program step of the net's first instruction; negative when it has none.
        /// </summary>
        public int Step { get { return this.step; } set { this.step = value; } }
        /// <summary>
        /// The pointer label shown in front of the net, taken from the pointer net before it.
        /// </summary>
        public string Pointer { get { return this.pointer; } set { this.pointer = value; } }

        /// <summary>
        /// The label of a pointer net (the header net GXW3LadCmdPointer writes, whose pointer unit
        /// holds "K" and the number): "P" and the number, or null for any other net.
        /// </summary>
        public string GetPointer()
        {
            ILadUnit unit = this.net?.GetAll().FirstOrDefault((_unit) => _unit.Type?.E == Enum_ILadUnitType.LBL);
            if (unit == null || unit.Count == 0) return null;
            string text = unit[0]?.Text;
            if (string.IsNullOrEmpty(text)) return null;
            return "P" + text.SafeSub(1);
        }

        /// <summary>
        /// Rebuilds the rows from the net.
        /// </summary>
        public void Update()
        {
            this.rows.Clear();
            if (this.net == null) return;

            int capacity = this.parent?.CapacityWidth ?? 12;

            if (!string.IsNullOrEmpty(this.net.Comment))
                this.rows.Add(new GXW3LadLineCommentRow(this, this.net));

            int marker = 0;
            for (int y = 0; y < this.net.Height; y++)
            {
                int right = GetRightmost(y);
                int x = 0;
                int left = -1;
                while (true)
                {
                    GXW3LadRow row = new GXW3LadRow(this, this.net, this.rows.Count, x, y);
                    row.Con0Id = left;
                    bool folded = right > x + capacity - 1;
                    if (folded)
                    {
                        left = ++marker;
                        row.Con1Id = left;
                    }
                    this.rows.Add(row);
                    if (!folded) break;
                    x += capacity - 2;
                }
            }
        }

        /// <summary>
        /// The last column that line y uses: a unit's right end, or a vertical link on it or on
        /// the line above.
        /// </summary>
        protected int GetRightmost(int y)
        {
            int right = 0;
            for (int x = 0; x < this.net.Width; x++)
            {
                ILadUnit u = this.net.GetU(x, y);
                if (u != null) right = Math.Max(right, u.X + u.Width - 1);
                if (this.net.GetV(x, y) != null || this.net.GetV(x, y - 1) != null) right = Math.Max(right, x);
            }
            return right;
        }

        /// <summary>
        /// Height of one row: a line-comment row has its fixed height, any other row the unit
        /// height plus its comment band while comments are shown.
        /// </summary>
        public double GetActualHeight(GXW3LadRow row)
        {
            if (row is GXW3LadLineCommentRow) return GXW3LadLineComment.DefaultHeight;
            double height = GXW3LadItemView.UnitHeight;
            if (this.parent?.Lad != null && (this.parent.Lad.ShowMode & Enum_ShowMode.Comment) != 0)
                height += row.CommentHeight;
            return height;
        }

        public double GetActualHeight()
        {
            return this.rows.Sum((_row) => GetActualHeight(_row));
        }

        /// <summary>
        /// Top of the item's row, from the top of this net.
        /// </summary>
        public double GetRelateTop(GXW3LadItem item)
        {
            double top = 0;
            foreach (GXW3LadRow row in this.rows)
            {
                if (row == item?.Row) break;
                top += GetActualHeight(row);
            }
            return top;
        }
    }
}
