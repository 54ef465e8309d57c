/*
 * Builds the cells that display one row segment of a ladder net, starting at net column x of net
 * row y. The indexer maps cell 0 to a label item, cell 1 to a step item and later cells to content
 * items, each built fresh on every access from the net's units and wires. Content items decode
 * continuation markers, wire flags and the shape of the unit found at that cell, filling in text,
 * comments and, in monitor modes, live values. Comment height is computed across the segment's
 * columns and cached in the net row's CommentPartHeights. The continuation-id and selection
 * setters raise PropertyChanged.
 */
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.GXWorks3;
using Draverio.Common.UI.VirStacks;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.GXWorks3
{
    public class GXW3LadRow
    {
        protected GXW3LadNet parent;
        protected ILadNet net;
        /// <summary>
        /// First net column and net row this segment displays; content cell id maps to net column x
        /// + id.
        /// </summary>
        protected int x, y;
        /// <summary>
        /// Continuation marker ids for the left and right edges; -1 means no marker, and 0 or more
        /// shows a K cell at that edge.
        /// </summary>
        protected int con0id, con1id;
        protected uint selectedmask;
        protected int selectedplot;

        protected int id = -1;

        public GXW3LadRow(GXW3LadNet _parent, ILadNet _net, int _id, int _x, int _y)
        {
            this.parent = _parent;
            this.net = _net;
            this.id = _id;
            this.x = _x;
            this.y = _y;
            this.con0id = -1;
            this.con1id = -1;
            this.selectedmask = 0;
            this.selectedplot = -3;
        }
        public GXW3LadNet Parent => this.parent;
        public ILadNet Net => this.net;
        public int ID => this.id;
        public int X => this.x;
        public int Y => this.y;
        public int Con0Id { get { return this.con0id; } set { this._SetCon0Id(value); } }
        public int Con1Id { get { return this.con1id; } set { this._SetCon1Id(value); } }
        public uint SelectedMask { get { return this.selectedmask; } set { this._SetSelectedMask(value); } }
        public int SelectedPlot { get { return this.selectedplot; } set { this._SetSelectedPlot(value); } }
        /// <summary>
        /// Falls back to 12 columns when the net or its parent is missing.
        /// </summary>
        public int CapacityWidth => this.parent?.Parent?.CapacityWidth ?? 12;
        public double CommentHeight => _GetCommentHeight();

        /// <summary>
        /// Two fixed cells come before the content, so the default width of 12 gives 14 cells.
        /// </summary>
        public int Count => CapacityWidth + (2 - 0);
        public GXW3LadItem this[int id]
        {
            get
            {
                // Every access builds a new item from current data; nothing is cached here.
                switch (id)
                {
                    case 0: return _GetLabelItem();
                    case 1: return _GetStepItem();
                    default: return _GetContentItem(id - 2);
                }
            }
        }

        #region 获取数据

        /// <summary>
        /// Each setter stores the value first and then notifies, so handlers read the new value.
        /// </summary>
        protected void _SetCon0Id(int value)
        {
            this.con0id = value;
            IvProp("Con0Id");
        }
        protected void _SetCon1Id(int value)
        {
            this.con1id = value;
            IvProp("Con1Id");
        }
        protected void _SetSelectedMask(uint value)
        {
            this.selectedmask = value;
            IvProp("SelectedMask");
        }
        protected void _SetSelectedPlot(int value)
        {
            this.selectedplot = value;
            IvProp("SelectedPlot");
        }
        protected virtual double _GetCommentHeight()
        {
            // Returns 0 without touching the cache when the net's parent, the net, the net row at
            // y, or a non-negative x is missing.
            if (this.parent?.Parent == null) return 0;
            if (this.net == null) return 0;
            var row = this.net[this.y];
            if (row == null) return 0;
            if (this.x < 0) return 0;
            // A positive entry counts as cached and is returned without rescanning.
            if (this.x < row.CommentPartHeights.Count() && row.CommentPartHeights[this.x] > 0)
            {
                return row.CommentPartHeights[this.x];
            }
            // A stored 0 is not a hit, so a segment whose height is 0 is rescanned on each call.
            var h = 0.0;
            for (var tx = this.x; tx < this.x + this.parent.Parent.CapacityWidth; tx++)
            {
                // Continuation marker cells carry no unit, so the left marker cell is skipped here
                // and the right one on the next line.
                if (this.con0id >= 0 && tx == this.x) continue;
                if (this.con1id >= 0 && tx == this.x + this.parent.Parent.CapacityWidth - 1) continue;
                var u = row[tx];
                if (u == null) continue;
                // Parsed as (left marker and first cell after it) or tx <= u.X. Example: x 12 with
                // a left marker skips column 12 and measures column 13's unit even if that unit's
                // X is 11.
                if (this.con0id >= 0 && tx == this.x + 1 || tx <= u.X)
                {
                    h = Math.Max(h, u.CommentHeight);
                }
            }
            while (this.x >= row.CommentPartHeights.Count()) row.CommentPartHeights.Add(0);
            row.CommentPartHeights[this.x] = h;
            return h;
        }
        protected virtual GXW3LadItem _GetLabelItem()
        {
            // Column -2 marks the label cell; only the net's first segment (x 0, y 0) shows the
            // parent's pointer text.
            return new GXW3LadItem(this.net, -2, this.y)
            {
                Parent = this.parent,
                Row = this,
                Status = Enum_GXW3LadItemStatus.Pointer,
                Text = this.x == 0 && this.y == 0 ? this.parent?.Pointer : string.Empty,
            };
        }
        protected virtual GXW3LadItem _GetStepItem()
        {
            var item = new GXW3LadItem(this.net, -1, this.y)
            {
                Parent = this.parent,
                Row = this,
                Status = Enum_GXW3LadItemStatus.Step,
            };
            item.Status |= Enum_GXW3LadItemStatus.BorderRight;
            // The step number shows only on the first segment and only when non-negative; for
            // example, Step 42 becomes "(42)".
            item.Text = this.x == 0 && this.y == 0 && this.parent != null && this.parent.Step >= 0 ? string.Format("({0})", this.parent.Step) : string.Empty;
            return item;
        }
        protected virtual GXW3LadItem _GetContentItem(int id)
        {
            // With x 12, content id 3 reads net column 15.
            var item = new GXW3LadItem(this.net, this.x + id, this.y);
            item.Parent = this.parent;
            item.Row = this;

            #region 准备断点以及最末位数的判断 

            // 曲线左边界时
            if (this.con0id >= 0 && id == 0)
            {
                // A left marker replaces the first cell outright, with no unit or wires; for
                // example, con0id 3 shows "K3". This check does not need parent.Parent.
                item.Status = Enum_GXW3LadItemStatus.ContinueEnd;
                item.Text = string.Format("K{0}", this.con0id);
                return item;

            }

            // 曲线有边界时
            if (this.parent?.Parent != null && id == this.parent.Parent.CapacityWidth - 1 && this.con1id >= 0)
            {
                // The right marker needs the capacity width from parent.Parent; without it this
                // check is skipped and the last cell is built as normal content.
                item.Status = Enum_GXW3LadItemStatus.ContinueBegin;
                item.Status |= Enum_GXW3LadItemStatus.BorderRight;
                item.Text = string.Format("K{0}", this.con1id);
                return item;
            }

            #endregion

            #region 准备线路和硬件

            // Horizontal unit at this cell, vertical wire above (row y - 1) and vertical wire
            // below (row y). Net is read without a null check, so parent must be set here.
            var unit = this.parent.Net.GetU(item.X, item.Y);
            var unitup = this.parent.Net.GetV(item.X, item.Y - 1);
            var unitdown = this.parent.Net.GetV(item.X, item.Y);

            // On a later segment without a left marker, a unit whose X is at or before x and whose
            // end is at or before x + 2 is dropped. Example: x 12, unit X 11, width 2 ends at 13
            // and is removed.
            if (unit != null && this.x > 0 && con0id < 0 && unit.X <= this.x && (unit.X + unit.Width) <= (this.x + 2))
            {
                // 老式梯形图是对端
                unit = null;
            }
            item.Unit = unit;
            // Status is reset here so only the flags derived below remain.
            item.Status = 0;
            if (unit != null) item.Status |= Enum_GXW3LadItemStatus.HorizontalLine;
            if (unitup != null) item.Status |= Enum_GXW3LadItemStatus.VerticalLineUp;
            if (unitdown != null) item.Status |= Enum_GXW3LadItemStatus.VerticalLine;

            if (this.parent?.Parent != null && id == this.parent.Parent.CapacityWidth - 1)
            {
                item.Status |= Enum_GXW3LadItemStatus.BorderRight;
            }

            #endregion

            #region 对于线路中匹配的器件

            // A unit without a type or shape, or with a shape not listed below, keeps only the
            // wire and border flags.
            var shape = unit?.Type?.Shape?.E;
            if (shape != null)
            {
                switch (shape.Value)
                {
                    // 触点
                    case Enum_ILadUnitShape.Input:
                        {
                            // 可能是辅助继电器和步进继电器
                            if (unit.Count == 0)
                            {
                                item.Status |= Enum_GXW3LadItemStatus.Contact;
                            }
                            else if (unit.Count == 1)
                            {
                                item.Status |= Enum_GXW3LadItemStatus.Contact;
                                // With one operand the contact shows its name and comment; live
                                // values are read only in MonitorRead or MonitorWrite mode.
                                item.Text = unit[0]?.ShowName;
                                item.Comment = unit[0]?.Comment;
                                if (this.parent?.Parent?.AccessMode?.E == Enum_GXW3LadAccessMode.MonitorRead
                                    || this.parent?.Parent?.AccessMode?.E == Enum_GXW3LadAccessMode.MonitorWrite)
                                {
                                    item.ShowValue = ((IMonitorViewportElement)unit[0])?.Store?.ShowValue;
                                }
                            }
                            else
                            {
                                // 可能有预设等，都显示为文字
                                this._FillBox(item, unit);
                            }
                        }
                        break;

                    // 软元件
                    case Enum_ILadUnitShape.Output:
                        {
                            if (unit.Count == 0)
                            {
                                item.Status |= Enum_GXW3LadItemStatus.Coil;
                            }
                            else
                            {
                                // CJ_ and CJP show their operand on the coil; any other output
                                // with operands is drawn as a box.
                                if (unit.Type.E == Enum_ILadUnitType.CJ_ || unit.Type.E == Enum_ILadUnitType.CJP)
                                {
                                    // 跳线指针
                                    item.Status |= Enum_GXW3LadItemStatus.Coil;
                                    item.Text = unit[0]?.ShowName;
                                    item.Comment = unit[0]?.Comment;
                                    if (this.parent?.Parent?.AccessMode?.E == Enum_GXW3LadAccessMode.MonitorRead
                                        || this.parent?.Parent?.AccessMode?.E == Enum_GXW3LadAccessMode.MonitorWrite)
                                    {
                                        item.ShowValue = ((IMonitorViewportElement)unit[0])?.Store?.ShowValue;
                                    }
                                }
                                else
                                {
                                    // 线圈指针
                                    this._FillBox(item, unit);
                                }
                            }
                        }
                        break;

                    // 指令格
                    case Enum_ILadUnitShape.OutputRect:
                        {
                            // Instruction boxes always go through _FillBox, which picks the name
                            // or an operand by column.
                            this._FillBox(item, unit);
                        }
                        break;

                    default: break;
                }
            }

            #endregion

            return item;
        }
        protected void _FillBox(GXW3LadItem item, ILadUnit unit)
        {
            if (unit == null) return;
            // The cell at the unit's X shows the instruction name, and the following Count cells
            // show operands.
            if (item.X == unit.X)
            {
                item.Status |= Enum_GXW3LadItemStatus.BoxName;
                item.Text = GXW3LadItem.GetName(unit);
            }
            else if ((item.X - unit.X - 1) >= 0 && (item.X - unit.X - 1) < unit.Count)
            {
                // Example: unit X 5 with 2 operands gives cell 6 operand 0 with IndexOfUnit 1, and
                // cell 7 operand 1 with IndexOfUnit 2. Cell 8 and cells before 5 keep only their
                // wire flags.
                var val = unit[item.X - unit.X - 1];
                item.Status |= Enum_GXW3LadItemStatus.BoxItem;
                item.Text = val?.ShowName;
                item.Comment = val?.Comment;
                item.IndexOfUnit = item.X - unit.X;
                if (this.parent?.Parent?.AccessMode?.E == Enum_GXW3LadAccessMode.MonitorRead
                    || this.parent?.Parent?.AccessMode?.E == Enum_GXW3LadAccessMode.MonitorWrite)
                {
                    item.ShowValue = ((IMonitorViewportElement)val)?.Store?.ShowValue;
                }
            }
        }

        #endregion


        #region 属性变更通知

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name; with no subscribers nothing happens.
        /// </summary>
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
