/*
 * Keeps the unit grid of one FBD network. Every placed unit sits in the units list and is also
 * indexed under every (x, y) it covers in one of two dictionaries: ucells for ordinary units and
 * horizontal lines, vcells for vertical lines. Placement goes through _Set and _Remove, which keep
 * the list, the dictionaries and row measurement in step. Row and column insertion or deletion
 * first shifts unit coordinates and then rebuilds both dictionaries with _Reindex. Shooter,
 * Knocker and UpdatePositionPreferred scan the dictionaries for wiring analysis, and two Save/Load
 * pairs handle the stream and header formats.
 */
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.FBDs.Analyses;
using Draverio.Core.Programs.FBDs.FbdUnits;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Draverio.Core.Programs.FBDs
{
    /// <summary>
    /// FBDネットワーク。ラダーネットワークの横に置かれ、部品（FbdUnit）を格子に配置します。
    /// 縦線は別の層に置かれ、(x, y) の縦線は列 x の右端で行 y と行 y + 1 をつなぎます。
    /// </summary>
    public class FbdNet : IFbdNet, IQList<IFbdRow>, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable
    {
        #region メンバ

        /// <summary>
        /// When set, its MinWidth, MaxWidth, MinHeight and MaxHeight clamp this net's size, and it
        /// is notified of width changes.
        /// </summary>
        private Fbd parent;

        // ラダーネットワーク
        private LadNet ladnet;

        // STLネットワーク
        private StlNet stlnet;

        // ネットワークID
        private int id;

        // 横幅（列数）
        private int width;

        // 行
        private List<FbdRow> rows;

        // 配置済みの部品
        private List<FbdUnit> units;

        // 格子：部品の層と縦線の層
        private Dictionary<(int, int), FbdUnit> ucells;
        /// <summary>
        /// vcells at (x, y) holds a line joining rows y and y + 1 at column x's right edge, so row
        /// y touches lines at both (x, y - 1) and (x, y).
        /// </summary>
        private Dictionary<(int, int), FbdUnit> vcells;

        // 編集したか
        private bool ismodified;

        // コンパイルしたか
        private bool isaccepted;

        private List<FbdUnit> sr3updatedunits = new List<FbdUnit>();

        #endregion // メンバ
        #region 構築と消滅

        /// <summary>
        /// The parent is the Fbd of the ladder's owner. Without a ladder there are no size limits.
        /// </summary>
        public FbdNet(LadNet _ladnet)
        {
            // The null-conditional steps let a net be built without a ladder or without an owner;
            // parent is then null and no size limits apply.
            parent = _ladnet?.Parent?.Fbd;
            ladnet = _ladnet;
            stlnet = null;
            rows = new List<FbdRow>();
            units = new List<FbdUnit>();
            ucells = new Dictionary<(int, int), FbdUnit>();
            vcells = new Dictionary<(int, int), FbdUnit>();
            // With no units yet, this requests a 0 by 0 size, which the setters raise to MinWidth
            // and MinHeight when a parent exists.
            Resize();
        }

        public void Dispose()
        {
            // The handlers are cleared first, so listeners are released even when units is null
            // and the method returns early.
            PropertyChanging = null;
            PropertyChanged = null;
            if (units == null)
                return;
            // Iterates a copy so the loop stays valid even if a unit's Dispose reaches back into
            // this net.
            foreach (var u in units.ToList())
                u.Dispose();
            units.Clear();
            ucells.Clear();
            vcells.Clear();
            rows.Clear();
            parent = null;
            ladnet = null;
            stlnet = null;
        }

        #endregion // 構築と消滅
        #region プロパティ

        public Fbd Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }
        IFbd IFbdNet.Parent
        {
            get { return Parent; }
            set { Parent = (Fbd)value; }
        }

        public LadNet LadNet
        {
            get { return ladnet; }
            set { _SetLadNet(value); }
        }
        ILadNet IFbdNet.LadNet
        {
            get { return LadNet; }
            set { LadNet = (LadNet)value; }
        }

        public StlNet StlNet
        {
            get { return stlnet; }
            set { _SetStlNet(value); }
        }
        IStlNet IFbdNet.StlNet
        {
            get { return StlNet; }
            set { StlNet = (StlNet)value; }
        }

        public int ID
        {
            get { return id; }
            set { _SetID(value); }
        }

        public int Width
        {
            get { return width; }
            set { _SetWidth(value); }
        }

        public int Height
        {
            get { return rows.Count; }
            set { _SetHeight(value); }
        }

        public bool IsModified
        {
            get { return ismodified; }
            set { _SetIsModified(value); }
        }

        public bool IsAccepted
        {
            get { return isaccepted; }
            set { _SetIsAccepted(value); }
        }

        /// <summary>
        /// 行のコメント高さを測った行の数（まだ測っていない行は数えない）。
        /// </summary>
        public int RowCommentMeasuredCount
        {
            // TryGetCommentHeight returns null for a row not yet measured, so this count can be
            // smaller than Height.
            get { return rows.Count(r => r.TryGetCommentHeight() != null); }
        }

        /// <summary>
        /// 測った行のコメント高さの合計。
        /// </summary>
        public double RowCommentMeasuredHeight
        {
            // Unmeasured rows add 0, so dividing by RowCommentMeasuredCount, not Height, gives the
            // average of the measured rows.
            get { return rows.Sum(r => r.TryGetCommentHeight() ?? 0); }
        }

        public IList<FbdRow> Rows { get { return rows; } }

        /// <summary>
        /// SR3 読み込みで更新された部品
        /// </summary>
        public List<FbdUnit> SR3UpdatedUnits { get { return sr3updatedunits; } }

        public int Count { get { return rows.Count; } }

        public IFbdRow this[int id]
        {
            get
            {
                if (id < 0 || id >= rows.Count)
                    return null;
                return rows[id];
            }
        }

        #endregion // プロパティ
        #region 内部処理

        protected void _SetParent(Fbd value)
        {
            IvProp0("Parent");
            parent = value;
            IvProp1("Parent");
        }

        protected void _SetLadNet(LadNet value)
        {
            IvProp0("LadNet");
            ladnet = value;
            IvProp1("LadNet");
            // The ID is copied through the ID property, so listeners see that change too; setting
            // null keeps the old ID.
            if (ladnet != null)
                ID = ladnet.ID;
        }

        protected void _SetStlNet(StlNet value)
        {
            IvProp0("StlNet");
            stlnet = value;
            IvProp1("StlNet");
        }

        protected void _SetID(int value)
        {
            IvProp0("ID");
            id = value;
            IvProp1("ID");
        }

        protected void _SetIsModified(bool value)
        {
            IvProp0("IsModified");
            ismodified = value;
            IvProp1("IsModified");
        }

        protected void _SetIsAccepted(bool value)
        {
            IvProp0("IsAccepted");
            isaccepted = value;
            IvProp1("IsAccepted");
        }

        /// <summary>
        /// The width is clamped to the parent's limits, and the parent hears of it before and after.
        /// </summary>
        protected void _SetWidth(int value)
        {
            // MinWidth is applied first and MaxWidth last, so MaxWidth wins if the two conflict;
            // with MinWidth 3, MaxWidth 10 and a request of 12, the width becomes 10.
            if (parent != null)
            {
                value = Math.Max(value, parent.MinWidth);
                value = Math.Min(value, parent.MaxWidth);
            }
            IvProp0("Width");
            // The parent is notified between this net's Changing and Changed events: it sees the
            // old width on the first call and the new width on the second.
            parent?.IvNetWidth0(this);
            // Without a parent, a negative request becomes 0.
            width = Math.Max(value, 0);
            IvProp1("Width");
            parent?.IvNetWidth1(this);
        }

        /// <summary>
        /// Rows are added or removed at the end only.
        /// </summary>
        protected void _SetHeight(int value)
        {
            // Clamped like the width. Rows are then added or cut at the bottom through AddR or
            // RemoveR; going from 5 rows to 3 calls RemoveR(3, 2).
            if (parent != null)
            {
                value = Math.Max(value, parent.MinHeight);
                value = Math.Min(value, parent.MaxHeight);
            }
            IvProp0("Height");
            if (value > Height)
                AddR(Height, value - Height);
            else if (value < Height)
                RemoveR(value, Height - value);
            IvProp1("Height");
        }

        // 行番号を振り直す
        private void _RenumberRows(int count)
        {
            // Every row object is replaced, not just renumbered, so nothing cached on the old rows
            // carries over.
            rows.Clear();
            for (int i = 0; i < count; i++)
                rows.Add(new FbdRow(this, i));
        }

        // 部品の座標から格子を作り直す
        private void _Reindex()
        {
            // Needed after coordinates change in bulk, because the dictionaries are keyed by the
            // positions units had when they were placed.
            ucells.Clear();
            vcells.Clear();
            foreach (var u in units)
                _Place(u);
        }

        private void _Place(FbdUnit unit)
        {
            var cells = unit.IsVLine ? vcells : ucells;
            // A Width or Height of 0 or less still takes one cell. A 3 by 2 unit at (4, 1) fills x
            // 4 to 6 and y 1 to 2, six keys in all. A later unit overwrites the keys of an earlier
            // one, so list order decides any overlap.
            for (int y = unit.Y; y < unit.Y + Math.Max(unit.Height, 1); y++)
                for (int x = unit.X; x < unit.X + Math.Max(unit.Width, 1); x++)
                    cells[(x, y)] = unit;
        }

        private void _Unplace(FbdUnit unit)
        {
            var cells = unit.IsVLine ? vcells : ucells;
            // Keys are found by value, not from the unit's coordinates, so this still works after
            // X or Y changed since placement; ToList avoids changing the dictionary while
            // enumerating it.
            foreach (var key in cells.Where(p => p.Value == unit).Select(p => p.Key).ToList())
                cells.Remove(key);
        }

        #endregion // 内部処理
        #region 格子の操作

        public IFbdUnit GetU(int x, int y)
        {
            return ucells.TryGetValue((x, y), out var u) ? u : null;
        }

        public IFbdUnit GetV(int x, int y)
        {
            return vcells.TryGetValue((x, y), out var u) ? u : null;
        }

        /// <summary>
        /// 部品を置く。覆うセルにあった同じ層の部品は取り除かれ、足りない行と列は増やされる。
        /// </summary>
        public void SetU(IFbdUnit unit)
        {
            // SetU, SetV and Set all go through _Set, which picks the layer from IsVLine, not from
            // which method was called.
            _Set((FbdUnit)unit);
        }

        public void SetV(IFbdUnit unit)
        {
            _Set((FbdUnit)unit);
        }

        /// <summary>
        /// 層を問わず部品を置く。
        /// </summary>
        public void Set(IFbdUnit unit)
        {
            _Set((FbdUnit)unit);
        }

        private void _Set(FbdUnit unit)
        {
            if (unit == null)
                return;
            // A unit that is already placed is lifted without being detached, so it can be moved
            // by changing X and Y and then setting it again.
            if (units.Contains(unit))
                _Remove(unit, false);
            var cells = unit.IsVLine ? vcells : ucells;
            var h = Math.Max(unit.Height, 1);
            var w = Math.Max(unit.Width, 1);
            // Any other unit of the same layer under the new footprint is removed and detached.
            // The other layer is untouched, so a vertical line can share a cell with a unit.
            for (int y = unit.Y; y < unit.Y + h; y++)
                for (int x = unit.X; x < unit.X + w; x++)
                    if (cells.TryGetValue((x, y), out var old) && old != unit)
                        _Remove(old, true);
            // The grid grows to fit the unit. Rows are appended through AddR directly, without the
            // Height clamp, while the width goes through the Width setter and its clamp.
            if (unit.Y + h > Height)
                AddR(Height, unit.Y + h - Height);
            if (unit.X + w > Width)
                Width = unit.X + w;
            // The parent is set before indexing, then the rows under the unit are marked for
            // remeasurement.
            unit.Parent = this;
            units.Add(unit);
            _Place(unit);
            for (int y = unit.Y; y < unit.Y + h && y < rows.Count; y++)
                rows[y].InvalidateMeasure();
        }

        public void RemoveU(IFbdUnit unit)
        {
            _Remove(unit as FbdUnit, true);
        }

        public void RemoveV(IFbdUnit unit)
        {
            _Remove(unit as FbdUnit, true);
        }

        private void _Remove(FbdUnit unit, bool detach)
        {
            // Returns quietly for null or for a unit not in this net; units.Remove also serves as
            // the membership test, so removing twice is harmless.
            if (unit == null || !units.Remove(unit))
                return;
            _Unplace(unit);
            // The y >= 0 check keeps rows[y] from being read for a unit with a negative Y.
            for (int y = unit.Y; y < unit.Y + Math.Max(unit.Height, 1) && y < rows.Count; y++)
                if (y >= 0)
                    rows[y].InvalidateMeasure();
            // detach is false only when _Set re-places the same unit, which keeps its Parent.
            if (detach)
                unit.Parent = null;
        }

        public void Set(IEnumerable<IFbdUnit> units)
        {
            if (units == null)
                return;
            // Copied with ToList so that a lazy query over this net's own units is not disturbed
            // by the edits.
            foreach (var u in units.ToList())
                _Set((FbdUnit)u);
        }

        public void Remove(IEnumerable<IFbdUnit> units)
        {
            if (units == null)
                return;
            foreach (var u in units.ToList())
                _Remove(u as FbdUnit, true);
        }

        /// <summary>
        /// Shifts a batch of units. All of them are lifted before any is set again, so a unit moving
        /// into a cell still held by another of the batch does not evict it.
        /// </summary>
        public void Move(IEnumerable<IFbdUnit> units, int dx, int dy)
        {
            if (units == null)
                return;
            // Materialized once so the same objects are removed, shifted and set again; X and Y
            // are changed directly, so a negative result is not clamped here.
            var list = units.ToList();
            Remove(list);
            foreach (var u in list)
            {
                u.X += dx;
                u.Y += dy;
            }
            Set(list);
        }

        public void Load(FbdNet _that, int _x0, int _x1, int _y0, int _y1)
        {
            Load(_that, _x0, _x1, _y0, _y1, 0, 0);
        }

        /// <summary>
        /// Copies the units of a range of another network, shifted so that the corner (x0, y0) lands
        /// on (tx, ty).
        /// </summary>
        public void Load(FbdNet _that, int _x0, int _x1, int _y0, int _y1, int _tx, int _ty)
        {
            // GetR selects overlapping units, so a unit only partly inside the range is copied
            // whole. With x0 2, y0 1, tx 0 and ty 0, a unit at (3, 1) lands at (1, 0).
            foreach (var u in _that.GetR(_x0, _x1, _y0, _y1))
            {
                IFbdUnit t = u.Clone(this);
                t.X += _tx - _x0;
                t.Y += _ty - _y0;
                // Each copy is set in turn, so a later copy evicts an earlier one where their
                // footprints overlap.
                this.Set(new[] { t });
            }
        }

        /// <summary>
        /// 空いているセルに横線を引く（x1を含む）。
        /// </summary>
        public void SetH(int y, int x0, int x1)
        {
            // Only cells with no ucells entry are filled, so existing units and lines stay, and
            // each filled cell gets its own one-cell FbdH.
            for (int x = x0; x <= x1; x++)
                if (GetU(x, y) == null)
                    _Set(new FbdH(this) { X = x, Y = y });
        }

        /// <summary>
        /// 空いているセルに縦線を引く（y1を含まない）。
        /// </summary>
        public void SetV(int x, int y0, int y1)
        {
            // Only the vertical layer is checked, so a line can be drawn through a cell that holds
            // a unit.
            for (int y = y0; y < y1; y++)
                if (GetV(x, y) == null)
                    _Set(new FbdV(this) { X = x, Y = y });
        }

        /// <summary>
        /// 行 y の前に count 行を挿入する。行をまたぐ部品は自分で伸びられれば伸びる。
        /// </summary>
        public void AddR(int y, int count)
        {
            if (count <= 0)
                return;
            // y is clamped to the range 0 to rows.Count, so a large y appends at the bottom.
            y = Math.Max(0, Math.Min(y, rows.Count));
            foreach (var u in units)
            {
                // Units at or below y move down. A unit starting above y stretches only if it
                // reports that it can; otherwise it keeps its size even when it spans y.
                if (u.Y >= y)
                    u.Y += count;
                else if (u.CanAddR(y, count))
                    u.AddR(y, count);
            }
            _RenumberRows(rows.Count + count);
            // Required because X and Y were changed directly, which leaves the cell dictionaries
            // stale.
            _Reindex();
        }

        /// <summary>
        /// 行 y から count 行を削除する。その行だけにある部品は取り除かれる。
        /// </summary>
        public void RemoveR(int y, int count)
        {
            y = Math.Max(0, y);
            // count is cut to the rows that exist, so with 5 rows RemoveR(3, 4) removes rows 3 and
            // 4, and a y past the last row does nothing.
            count = Math.Min(count, rows.Count - y);
            if (count <= 0)
                return;
            // Iterates a copy because _Remove takes units out of the list. A unit lying wholly
            // inside the cut rows is removed. One that only partly overlaps is shrunk if it can
            // be, otherwise it is left as is.
            foreach (var u in units.ToList())
            {
                if (u.Y >= y + count)
                    u.Y -= count;
                else if (u.Y >= y && u.Y + Math.Max(u.Height, 1) <= y + count)
                    _Remove(u, true);
                else if (u.CanRemoveR(y, count))
                    u.RemoveR(y, count);
            }
            _RenumberRows(rows.Count - count);
            _Reindex();
        }

        /// <summary>
        /// 列 x の前に count 列を挿入する。
        /// </summary>
        public void AddC(int x, int count)
        {
            if (count <= 0)
                return;
            x = Math.Max(0, x);
            foreach (var u in units)
            {
                if (u.X >= x)
                    u.X += count;
                else if (u.CanAddC(x, count))
                    u.AddC(x, count);
            }
            // Width is set through the property, so the parent's limits and width notifications
            // apply.
            Width = Width + count;
            _Reindex();
        }

        /// <summary>
        /// 列 x から count 列を削除する。その列だけにある部品は取り除かれる。
        /// </summary>
        public void RemoveC(int x, int count)
        {
            x = Math.Max(0, x);
            if (count <= 0)
                return;
            foreach (var u in units.ToList())
            {
                if (u.X >= x + count)
                    u.X -= count;
                else if (u.X >= x && u.X + Math.Max(u.Width, 1) <= x + count)
                    _Remove(u, true);
                else if (u.CanRemoveC(x, count))
                    u.RemoveC(x, count);
            }
            // Width never drops below the used width measured after the shift: width 10 with
            // RemoveC(0, 2) and a one-wide unit at x 8 moves the unit to 6 and gives max(8, 7) =
            // 8.
            Width = Math.Max(Width - count, _GetUsedWidth());
            _Reindex();
        }

        private int _GetUsedWidth()
        {
            // Exclusive right edge: a unit at X 4 with Width 3 gives 7.
            return units.Count == 0 ? 0 : units.Max(u => u.X + Math.Max(u.Width, 1));
        }

        /// <summary>
        /// セルにある端子。左の部品の右端子か、右の部品の左端子。
        /// </summary>
        public IFbdVal GetVal(int x, int y)
        {
            // The unit to the right is asked first for its pin at (x, y); the left neighbour is
            // asked only when the right one is missing or returns null.
            return GetU(x + 1, y)?.GetValue(x, y) ?? GetU(x - 1, y)?.GetValue(x, y);
        }

        /// <summary>
        /// セルが部品の端の列である時、その端の端子。
        /// </summary>
        public IFbdVal GetVal2(int x, int y)
        {
            return GetU(x, y)?.GetValueInside(x, y);
        }

        public IEnumerable<IFbdUnit> GetAll()
        {
            return units.Cast<IFbdUnit>().ToList();
        }

        public IEnumerable<IFbdUnit> GetR(int x0, int x1, int y0, int y1)
        {
            // Overlap test with inclusive bounds on both axes, so a unit partly inside the range
            // is returned.
            return units.Where(u => u.X <= x1 && u.X + Math.Max(u.Width, 1) - 1 >= x0
                && u.Y <= y1 && u.Y + Math.Max(u.Height, 1) - 1 >= y0).Cast<IFbdUnit>().ToList();
        }

        public void Clear()
        {
            // Units are detached but not disposed.
            foreach (var u in units.ToList())
                u.Parent = null;
            units.Clear();
            ucells.Clear();
            vcells.Clear();
            _RenumberRows(0);
            // With a parent set, the 0 by 0 request still ends at MinWidth and MinHeight.
            Resize(0, 0);
        }

        /// <summary>
        /// 配置済みの部品が入る大きさに直す。
        /// </summary>
        public void Resize()
        {
            var h = units.Count == 0 ? 0 : units.Max(u => u.Y + Math.Max(u.Height, 1));
            // Never requests less than the current size; it only enlarges when a unit reaches past
            // it.
            Resize(Math.Max(Width, _GetUsedWidth()), Math.Max(Height, h));
        }

        public void Resize(int _width, int _height)
        {
            Width = _width;
            // Width is set first, then Height, each through its own clamp.
            Height = _height;
        }

        public void SqueezeLeft()
        {
            SqueezeLeft(0, Height - 1);
        }

        /// <summary>
        /// 行 y0..y1 の中で空いている列を詰める。詰めるのはその行の範囲に収まる部品だけ。
        /// </summary>
        public void SqueezeLeft(int y0, int y1)
        {
            // Walks columns from right to left, so shifting units left at column x only moves
            // columns that were already checked; the used width is measured once, at the start.
            for (int x = _GetUsedWidth() - 1; x >= 0; x--)
            {
                if (!_IsColumnEmpty(x, y0, y1))
                    continue;
                // Movers are units right of x that fit wholly within rows y0 to y1. If any other
                // unit right of x overlaps those rows, the column is skipped so rows outside the
                // range stay aligned.
                var movers = units.Where(u => u.X > x && u.Y >= y0 && u.Y + Math.Max(u.Height, 1) - 1 <= y1).ToList();
                var blocked = units.Any(u => u.X > x && !movers.Contains(u) && u.Y <= y1 && u.Y + Math.Max(u.Height, 1) - 1 >= y0);
                if (blocked)
                    continue;
                foreach (var u in movers)
                    u.X -= 1;
                // The dictionaries are rebuilt after each shift so that the next column check sees
                // the new positions.
                _Reindex();
            }
        }

        private bool _IsColumnEmpty(int x, int y0, int y1)
        {
            // A column counts as used if it holds a unit, a vertical line on either edge (x - 1 or
            // x), or a pin of a neighbouring unit.
            for (int y = y0; y <= y1; y++)
                if (GetU(x, y) != null || GetV(x, y) != null || GetV(x - 1, y) != null || GetVal(x, y) != null)
                    return false;
            return true;
        }

        /// <summary>
        /// 空いている行を削除する。
        /// </summary>
        public void SqueezeUp()
        {
            // Works from the bottom up, so removing row y does not change the index of any row
            // still to be checked.
            for (int y = Height - 1; y >= 0; y--)
            {
                var empty = true;
                // x runs from -1 to Width to cover the grid edges. A row is kept if any cell has a
                // unit, a line coming down into it from row y - 1, or a line going out of it at
                // row y.
                for (int x = -1; x <= Width && empty; x++)
                    if (GetU(x, y) != null || GetV(x, y) != null || GetV(x, y - 1) != null)
                        empty = false;
                if (empty)
                    RemoveR(y, 1);
            }
        }

        #endregion // 格子の操作
        #region 解析

        /// <summary>
        /// (x, y) から dir の方へ、空きセルと横線を越えて進み、最初に当たった所を返す。
        /// 左へ進む時は当たったセルを、右へ進む時は当たる手前のセルを返す。
        /// 縦線や、その行に端子がある部品に当たれば受け入れられ、境界や端子のない部品では受け入れられない。
        /// </summary>
        public IFbdShooter Shooter(int x, int y, Enum_FbdDirection dir)
        {
            switch (dir)
            {
                case Enum_FbdDirection.Left:
                    // The start cell itself is tested. A vertical line at this row, stored under y
                    // - 1 or y, ends the scan as accepted, and horizontal lines are passed over.
                    for (int c = x; ; c--)
                    {
                        if (c < 0)
                            return new FbdShooter(dir, c, y, false);
                        if (GetV(c, y - 1) != null || GetV(c, y) != null)
                            return new FbdShooter(dir, c, y, true);
                        var u = GetU(c, y);
                        // The hit is accepted only if the unit has a pin on its right side, at c +
                        // 1.
                        if (u != null && !u.IsHLine)
                            return new FbdShooter(dir, c, y, u.GetValue(c + 1, y) != null);
                    }
                case Enum_FbdDirection.Right:
                    for (int c = x + 1; ; c++)
                    {
                        // Reaching the right edge reports the last column, Width - 1, as not
                        // accepted.
                        if (c >= Width)
                            return new FbdShooter(dir, c - 1, y, false);
                        if (GetV(c, y - 1) != null || GetV(c, y) != null)
                            return new FbdShooter(dir, c - 1, y, true);
                        var u = GetU(c, y);
                        // Reports the cell before the hit unit; it is accepted when the unit has a
                        // pin at c - 1, on its left side.
                        if (u != null && !u.IsHLine)
                            return new FbdShooter(dir, c - 1, y, u.GetValue(c - 1, y) != null);
                    }
                case Enum_FbdDirection.Up:
                    // Up and Down follow vertical lines only. Any unit other than a vertical line
                    // ends the scan as accepted. Each step needs a line joining the current row to
                    // the next one, or the scan stops there as not accepted.
                    for (int r = y; ; r--)
                    {
                        if (r < 0)
                            return new FbdShooter(dir, x, r, false);
                        var u = GetU(x, r);
                        if (u != null && !u.IsVLine)
                            return new FbdShooter(dir, x, r, true);
                        if (GetV(x, r - 1) == null)
                            return new FbdShooter(dir, x, r, false);
                    }
                default:
                    for (int r = y; ; r++)
                    {
                        if (r >= Height)
                            return new FbdShooter(dir, x, r, false);
                        var u = GetU(x, r);
                        if (u != null && !u.IsVLine)
                            return new FbdShooter(dir, x, r, true);
                        if (GetV(x, r) == null)
                            return new FbdShooter(dir, x, r, false);
                    }
            }
        }

        /// <summary>
        /// 範囲 x0..x1, y0..y1 の外を dir の方へ探し、最初に当たった物の種類と座標を返す。
        /// 左右はその方向へ、Up は下の行へ、Down は上の行へ探す（呼び出し側の読み方）。
        /// 何もなければ境界の座標を返す。
        /// </summary>
        public IFbdKnocker Knocker(int x0, int x1, int y0, int y1, Enum_FbdDirection dir)
        {
            switch (dir)
            {
                case Enum_FbdDirection.Left:
                    // The column nearest the range is scanned first, top to bottom, so the first
                    // hit is in the closest column.
                    for (int x = x0 - 1; x >= 0; x--)
                        for (int y = y0; y <= y1; y++)
                            if (_Knock(x, y, dir) is FbdKnocker k) return k;
                    // When nothing is found, the coordinate is one past the edge: -1 here, Width
                    // for Right.
                    return new FbdKnocker(Enum_IFbdKnocker.OutOfRange, -1, y0);
                case Enum_FbdDirection.Right:
                    for (int x = x1 + 1; x < Width; x++)
                        for (int y = y0; y <= y1; y++)
                            if (_Knock(x, y, dir) is FbdKnocker k) return k;
                    return new FbdKnocker(Enum_IFbdKnocker.OutOfRange, Width, y0);
                case Enum_FbdDirection.Up:
                    for (int y = y1 + 1; y < Height; y++)
                        for (int x = x0; x <= x1; x++)
                            if (_Knock(x, y, dir) is FbdKnocker k) return k;
                    return new FbdKnocker(Enum_IFbdKnocker.OutOfRange, x0, Height);
                default:
                    for (int y = y0 - 1; y >= 0; y--)
                        for (int x = x0; x <= x1; x++)
                            if (_Knock(x, y, dir) is FbdKnocker k) return k;
                    return new FbdKnocker(Enum_IFbdKnocker.OutOfRange, x0, -1);
            }
        }

        private FbdKnocker _Knock(int x, int y, Enum_FbdDirection dir)
        {
            // Priority is a pin, then a unit, then a vertical line. Left looks for the line on the
            // cell's right edge (x), and Right for the line on its left edge (x - 1).
            if (GetVal(x, y) is IFbdVal val)
                return new FbdKnocker(val.IsLeft ? Enum_IFbdKnocker.LeftValue : Enum_IFbdKnocker.RightValue, x, y);
            if (GetU(x, y) != null)
                return new FbdKnocker(Enum_IFbdKnocker.Rigid, x, y);
            if (dir == Enum_FbdDirection.Left && GetV(x, y) != null)
                return new FbdKnocker(Enum_IFbdKnocker.RightVerticalLine, x, y);
            if (dir == Enum_FbdDirection.Right && GetV(x - 1, y) != null)
                return new FbdKnocker(Enum_IFbdKnocker.LeftVerticalLine, x, y);
            if (GetV(x, y) != null)
                return new FbdKnocker(Enum_IFbdKnocker.VerticalLine, x, y);
            return null;
        }

        /// <summary>
        /// 各部品の左を調べ、縦線につながる部品は分岐、部品の出力につながる部品はその端子を優先する。
        /// </summary>
        public void UpdatePositionPreferred()
        {
            foreach (var u in units)
            {
                u.PositionPreferred = Enum_FbdPositionPreferred.None;
                if (!u.IsRect)
                    continue;
                // The row checked is the unit's top plus its pin 1's Y, or the top row when it has
                // no pin 1.
                var y = u.Y + (u[1]?.Y ?? 0);
                for (int x = u.X - 1; x >= 0; x--)
                {
                    // Walks left from the unit; a vertical line touching this row makes it a
                    // branch.
                    if (GetV(x, y - 1) != null || GetV(x, y) != null)
                    {
                        u.PositionPreferred = Enum_FbdPositionPreferred.Branch;
                        break;
                    }
                    var l = GetU(x, y);
                    if (l != null && !l.IsHLine)
                    {
                        // A unit to the left with no pin facing this side gives Cross, a pin with
                        // ID 0 gives AsEno, and any other ID gives AsInput. Reaching column 0 with
                        // nothing found leaves None.
                        var v = l.GetValue(x + 1, y);
                        u.PositionPreferred = v == null ? Enum_FbdPositionPreferred.Cross
                            : v.ID == 0 ? Enum_FbdPositionPreferred.AsEno : Enum_FbdPositionPreferred.AsInput;
                        break;
                    }
                }
            }
        }

        #endregion // 解析
        #region プログラム状態チェック

        public bool IsEmpty()
        {
            // Lines and units of type NULL do not count, and a net with no units is also empty.
            return units.All(u => u.IsHLine || u.IsVLine || u.Type?.E == Enum_IFbdUnitType.NULL);
        }

        public void Rebuild()
        {
            // Rebuilds each unit's ladder unit, then flags this net and its parent as modified and
            // not accepted.
            foreach (var u in units)
                u.LadUnit?.Rebuild();
            IsModified = true;
            IsAccepted = false;
            if (parent != null)
            {
                parent.IsModified = true;
                parent.IsAccepted = false;
            }
        }

        public IFbdUnit CreateMapUnit(Enum_ILadUnitType e)
        {
            return FbdUnit.Create(this, FbdUnitType.Get(e));
        }

        #endregion // プログラム状態チェック
        #region シリアル化

        public void Save(BinaryWriter bw)
        {
            // When a ladder is attached, its ID is written instead of the stored id.
            Save(bw, ladnet?.ID ?? id);
        }

        /// <summary>
        /// Record order is ID, IsUsed, IsExpand, comment, width, height, unit count, then the units.
        /// Load reads the same order. seemid lets the caller store an ID other than the ladder's.
        /// </summary>
        public void Save(BinaryWriter bw, int seemid)
        {
            bw.Write(seemid);
            // Without a ladder, true is written for both flags and an empty string for the
            // comment.
            bw.Write(ladnet?.IsUsed ?? true);
            bw.Write(ladnet?.IsExpand ?? true);
            bw.WriteSizedString(ladnet?.Comment ?? string.Empty);
            bw.Write(Width);
            bw.Write(Height);
            bw.Write(units.Count);
            foreach (var unit in units)
                unit.Save(bw);
        }

        public void Load(BinaryReader br)
        {
            var _id = br.ReadInt32();
            var _isused = br.ReadBoolean();
            var _isexpand = br.ReadBoolean();
            var _comment = br.ReadSizedString();
            // The header fields are always read, so the stream stays aligned, but they are applied
            // only to an attached ladder net.
            if (ladnet != null)
            {
                ladnet.ID = _id;
                ladnet.IsUsed = _isused;
                ladnet.IsExpand = _isexpand;
                ladnet.Comment = _comment;
            }
            var _width = br.ReadInt32();
            var _height = br.ReadInt32();
            var _count = br.ReadInt32();
            // Clear runs before Resize so old units cannot hold the old size. Each unit is then
            // placed through _Set, which may grow the grid past the stored size.
            Clear();
            Resize(_width, _height);
            for (int i = 0; i < _count; i++)
            {
                var unit = FbdUnit.Create(this, br);
                _Set(unit);
            }
        }

        /// <summary>
        /// Nets of another program type store no units.
        /// </summary>
        public void Save(FbdNetHeader_V3 hd)
        {
            hd.dwWidth = Width;
            hd.dwHeight = Height;
            // Only nets whose ladder is FBD, or that have no ladder, store units.
            if (ladnet != null && ladnet.ProgType != Enum_ProgramType.FBD)
            {
                hd.dwCount = 0;
                hd.lpUnits = -1;
                return;
            }
            // One header is allocated per unit, and lpUnits points at the first. Load reads the
            // others back by stepping from it by each HeaderSize.
            var headers = units.Select(u => FileFormat.AllocHeader(FileHeaderTypes.FbdUnit_V3)).ToArray();
            hd.dwCount = units.Count;
            hd.lpUnits = headers.FirstOrDefault()?.LPHeader ?? -1;
            for (int i = 0; i < units.Count; i++)
                units[i].Save((FbdUnitHeader_V3)headers[i].Header);
        }

        public void Load(FbdNetHeader_V3 hd)
        {
            Clear();
            Resize(hd.dwWidth, hd.dwHeight);
            var lpheader = hd.lpUnits;
            for (int i = 0; i < hd.dwCount; i++)
            {
                var uh = (FbdUnitHeader_V3)FileFormat.GetHeader(lpheader, FileHeaderTypes.FbdUnit_V3);
                // The pointer advances before the type is checked, so a skipped unit does not
                // misalign the next read.
                lpheader += uh.HeaderSize;
                FbdUnitType tp;
                // Line, And and Or units are mapped from the base type; every other base type is
                // resolved from wUnitType.
                switch ((Enum_IFbdUnitType)uh.bBaseType)
                {
                    case Enum_IFbdUnitType.HLine: tp = FbdUnitType.HLINE; break;
                    case Enum_IFbdUnitType.VLine: tp = FbdUnitType.VLINE; break;
                    case Enum_IFbdUnitType.And: tp = FbdUnitType.And; break;
                    case Enum_IFbdUnitType.Or: tp = FbdUnitType.Or; break;
                    default: tp = FbdUnitType.Get((Enum_ILadUnitType)uh.wUnitType); break;
                }
                // A type that cannot be resolved is skipped, and the load goes on with the next
                // header.
                if (tp == null)
                    continue;
                var unit = FbdUnit.Create(this, tp);
                if (unit == null)
                    continue;
                unit.Load(uh);
                _Set(unit);
            }
        }

        #endregion // シリアル化
        #region イベント

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        public void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }

        public void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion // イベント
    }
}
