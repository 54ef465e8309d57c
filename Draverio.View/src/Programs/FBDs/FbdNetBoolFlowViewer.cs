/*
 * Tracks boolean power flow across the cells of one FBD net while the program is in monitor
 * status. Cells live in a flat row-major list addressed by the indexer. The indexer grows the list
 * on demand and widens rows when needed. NoticeChange seeds cells from stored variable values and
 * comparison results. WhileBoolRight pushes a cell's right-side state into the next column and to
 * vertically linked cells. WhileBoolLeft recomputes the unit it lands on. Every write goes back
 * through the indexer setter, which notifies the parent and restarts right-side propagation
 * whenever TrueRight flips. This chains the recursion until values settle.
 */
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Draverio.View.Programs.FBDs
{
    public class FbdNetBoolFlowViewer
        : IFbdNetBoolFlowViewer, IDisposable
    {
        /// <summary>
        /// 親要素
        /// </summary>
        private FbdBoolFlowViewer parent = null;
        /// <summary>
        /// 親ネットワーク
        /// </summary>
        private IFbdNet net = null;
        /// <summary>
        /// ビットの流れ
        /// </summary>
        private List<FbdNetCellBoolFlow> cells = new List<FbdNetCellBoolFlow>();
        /// <summary>
        /// ビットの流れの幅
        /// </summary>
        private int stride = 32;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_parent">親要素</param>
        /// <param name="_net">親ネットワーク</param>
        public FbdNetBoolFlowViewer(FbdBoolFlowViewer _parent, IFbdNet _net)
        {
            parent = _parent;
            net = _net;
        }
        /// <summary>
        /// 後始末して終わり
        /// </summary>
        public void Dispose()
        {
            // Clear resets the stride to 32, so a disposed viewer drops both the cell list and its
            // widened row width.
            Clear();
            parent = null;
            net = null;
        }

        /// <summary>
        /// 親要素
        /// </summary>
        public FbdBoolFlowViewer Parent
            => parent;
        /// <summary>
        /// 親ネットワーク
        /// </summary>
        public IFbdNet Net
            => net;

        /// <summary>
        /// インデクサ
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <returns>ビットの流れ</returns>
        public FbdNetCellBoolFlow this[int x, int y]
        {
            // Reading is not side-effect free: it may widen the stride and append default cells.
            // Unvisited cells therefore read as default.
            get
            {
                MakeSureStride(x);
                // Row-major index: with stride 32, cell (3, 2) maps to 2 * 32 + 3 = 67.
                int i = y * stride + x;
                if(i < 0) return default;
                while (i >= cells.Count())
                    cells.Add(default);
                return cells[i];
            }
            set
            {
                MakeSureStride(x);
                int i = y * stride + x;
                if (i < 0) return;
                while (i >= cells.Count())
                    cells.Add(default);
                // Writing an unchanged cell returns here, so no notification or propagation fires.
                // This is what stops the mutual recursion with WhileBoolRight.
                if (cells[i] == value) return;
                bool oldright = cells[i].TrueRight;
                bool newright = value.TrueRight;
                cells[i] = value;
                // The parent is told about every effective change, including those produced during
                // propagation.
                parent?.IvFlowChanged(net, x, y);
                // Only a change in the right-side flag triggers propagation. Left-only changes are
                // stored and reported but go no further.
                if(oldright != newright)
                    WhileBoolRight(x, y);
            }
        }
        /// <summary>
        /// クリアーする
        /// </summary>
        public void Clear()
        {
            cells.Clear();
            stride = 32;
        }
        /// <summary>
        /// 幅を拡張する
        /// </summary>
        /// <param name="x">X座標</param>
        protected void MakeSureStride(int x)
        {
            // Only the width ever grows. Rows are added just by appending to the list.
            if (x < stride) return;
            int newstride = stride;
            // Doubles until the stride exceeds x: from 32, x = 70 gives 64, then 128.
            for (; x >= newstride; newstride *= 2) ;
            // Walks from the end because each cell's new index is at least its old one. Moving
            // later cells first keeps earlier ones from being overwritten before they are copied.
            for (int i = cells.Count() - 1; i >= 0; i--)
            {
                int ox = i % stride;
                int ni = i / stride * newstride + ox;
                while (ni >= cells.Count())
                    cells.Add(default);
                cells[ni] = cells[i];
            }
            // After the move, the columns from the old stride onward still hold stale copies of
            // cells from later rows. They are reset to default. Example: from 32 to 64, old row 1
            // lands at 64..95 and indices 32..63 are cleared.
            for (int i = cells.Count() - 1; i >= 0; i--)
            {
                if (i % newstride >= stride)
                    cells[i] = default;
            }
            stride = newstride;
        }
        /// <summary>
        /// 右下へ電力を転送する
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        protected void WhileBoolRight(int x, int y)
        {
            // Like the other propagation entry points, this does nothing unless the owning
            // program's status is Monitor.
            if (net?.Parent?.Parent?.Status != Enum_LadStatus.Monitor) return;
            FbdNetCellBoolFlow cell = this[x, y];
            IFbdUnit unit = net.GetU(x, y);
            IFbdUnit uptop = net.GetV(x, y);
            IFbdUnit uptoup = net.GetV(x, y - 1);
            bool chkleft = cell.TrueRight;
            // A null unit falls to the default branch, so the state simply passes one column
            // right.
            switch (unit?.Type?.E)
            {
                case Enum_IFbdUnitType.And:
                case Enum_IFbdUnitType.Or:
                    // And/Or pass output only from the unit's right-most column on its top row.
                    // They use value 0's conversion: an edge conversion forces false and Not
                    // inverts.
                    if (unit.Count >= 1 && x == unit.X + unit.Width - 1 && y == unit.Y)
                    {
                        if ((unit[0].Conv & (Enum_FbdValConv.RisingEdge | Enum_FbdValConv.FallingEdge)) != 0)
                            chkleft = false;
                        else if ((unit[0].Conv & Enum_FbdValConv.Not) != 0)
                            chkleft = !chkleft;
                        WhileBoolLeft(x + 1, y, chkleft);
                    }
                    break;
                case Enum_IFbdUnitType.Output:
                    // Output forwards only when its ENO is shown, and only from the right-most
                    // column on value 0's row.
                    if (unit.IsShowENO && unit.Count >= 1 && x == unit.X + unit.Width - 1 && y == unit.Y + unit[0].Y)
                    {
                        if ((unit[0].Conv & (Enum_FbdValConv.RisingEdge | Enum_FbdValConv.FallingEdge)) != 0)
                            chkleft = false;
                        else if ((unit[0].Conv & Enum_FbdValConv.Not) != 0)
                            chkleft = !chkleft;
                        WhileBoolLeft(x + 1, y, chkleft);
                    }
                    break;
                default:
                    WhileBoolLeft(x + 1, y, chkleft);
                    break;
            }
            // When GetV reports something at (x, y-1), the cell above takes this cell's TrueRight.
            // When GetV reports something at (x, y), the cell below does. Each write goes through
            // the indexer and may chain further.
            if(uptoup != null && y > 0)
            {
                FbdNetCellBoolFlow newcell = this[x, y - 1];
                if(newcell.TrueRight != cell.TrueRight)
                {
                    newcell.TrueRight = cell.TrueRight;
                    this[x, y - 1] = newcell;
                }
            }
            if(uptop != null)
            {
                FbdNetCellBoolFlow newcell = this[x, y + 1];
                if (newcell.TrueRight != cell.TrueRight)
                {
                    newcell.TrueRight = cell.TrueRight;
                    this[x, y + 1] = newcell;
                }
            }
        }
        /// <summary>
        /// 左下へ電力を転送する
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="en">入力</param>
        protected void WhileBoolLeft(int x, int y, bool en)
        {
            // The value computed for the unit defaults to false. Unit types not handled in the
            // first switch, apart from TONOT, therefore store TrueRight false at (x, y).
            if (net?.Parent?.Parent?.Status != Enum_LadStatus.Monitor) return;
            IFbdUnit unit = net.GetU(x, y);
            bool value = false;
            uint chk = 0U;
            switch (unit?.Type?.E)
            {
                case Enum_IFbdUnitType.TONOT:
                    value = en;
                    break;
                case Enum_IFbdUnitType.And:
                    value = true;
                    // Inputs start at index 1. Each input's state is its row's TrueLeft in the
                    // unit's left column, except the input hit at (x, y), which uses en after its
                    // conversion. Example: inputs on rows 0 and 1, en true arriving on row 1, row
                    // 0 TrueLeft false gives And false.
                    for (int i = 1; i < unit.Count; i++)
                    {
                        IFbdVal val = unit[i];
                        FbdNetCellBoolFlow dat = this[unit.X, unit.Y + val.Y];
                        bool o = dat.TrueLeft;
                        if(x == unit.X && y == unit.Y + val.Y)
                        {
                            if ((val.Conv & (Enum_FbdValConv.RisingEdge | Enum_FbdValConv.FallingEdge)) != 0)
                                en = false;
                            else if ((val.Conv & Enum_FbdValConv.Not) != 0)
                                en = !en;
                            o = en;
                        }
                        value &= o;
                        // chk collects the row offsets of the inputs as bits, so the fill below
                        // can leave those rows' left flags alone.
                        chk |= 1U << val.Y;
                    }
                    break;
                case Enum_IFbdUnitType.Or:
                    value = false;
                    for (int i = 1; i < unit.Count; i++)
                    {
                        IFbdVal val = unit[i];
                        FbdNetCellBoolFlow dat = this[unit.X, unit.Y + val.Y];
                        bool o = dat.TrueLeft;
                        if (x == unit.X && y == unit.Y + val.Y)
                        {
                            if ((val.Conv & (Enum_FbdValConv.RisingEdge | Enum_FbdValConv.FallingEdge)) != 0)
                                en = false;
                            else if ((val.Conv & Enum_FbdValConv.Not) != 0)
                                en = !en;
                            o = en;
                        }
                        value |= o;
                        chk |= 1U << val.Y;
                    }
                    break;
                case Enum_IFbdUnitType.Output:
                    // Output reacts only to an EN input shown on value 1's row. Otherwise it
                    // returns without touching any cell.
                    if (!unit.IsShowEN || y != unit.Y + unit[1].Y) return;
                    if ((unit[1].Conv & (Enum_FbdValConv.RisingEdge | Enum_FbdValConv.FallingEdge)) != 0)
                        en = false;
                    else if ((unit[1].Conv & Enum_FbdValConv.Not) != 0)
                        en = !en;
                    value = en;
                    chk |= (1U << (y - unit.Y));
                    // SET and RST never show their own flow as true, and OUTPUT_INV shows the
                    // inverse of EN.
                    switch (unit.Type.ELad)
                    {
                        case Enum_ILadUnitType.SET:
                        case Enum_ILadUnitType.RST:
                            value = false;
                            break;
                        case Enum_ILadUnitType.OUTPUT_INV:
                            value = !value;
                            break;
                    }
                    break;
            }
            // The whole unit rectangle gets TrueRight = value. TrueLeft is set to en at the hit
            // cell and to value for columns right of x and for rows without an input. Cells at or
            // left of x on input rows keep their own TrueLeft.
            switch (unit?.Type?.E)
            {
                case Enum_IFbdUnitType.And:
                case Enum_IFbdUnitType.Or:
                case Enum_IFbdUnitType.Output:
                    for (int i = unit.X; i < unit.X + unit.Width; i++)
                        for (int j = unit.Y; j < unit.Y + unit.Height; j++)
                        {
                            FbdNetCellBoolFlow cell = this[i, j];
                            if (i == x && j == y)
                                cell.TrueLeft = en;
                            else if(i > x)
                                cell.TrueLeft = value;
                            else if (((1U << (j - unit.Y)) & chk) == 0U)
                                cell.TrueLeft = value;
                            cell.TrueRight = value;
                            this[i, j] = cell;
                        }
                    break;
                default:
                    // The hit cell alone records en on the left and the computed value on the
                    // right.
                    FbdNetCellBoolFlow cell2 = this[x, y];
                    cell2.TrueLeft = en;
                    cell2.TrueRight = value;
                    this[x, y] = cell2;
                    break;
            }
        }
        /// <summary>
        /// 初期化する
        /// </summary>
        public void Initialize()
        {
            // Seeds flow from every And, Or and Output input, from index 1 on, by first reading
            // its stored value and then propagating rightward. Outside monitor status both calls
            // return at once.
            foreach (IFbdUnit unit in net.GetAll())
            {
                switch (unit.Type.E)
                {
                    case Enum_IFbdUnitType.And:
                    case Enum_IFbdUnitType.Or:
                    case Enum_IFbdUnitType.Output:
                        for (int i = 1; i < unit.Count; i++)
                        {
                            NoticeChange(unit.X + unit[i].X, unit.Y + unit[i].Y);
                            WhileBoolRight(unit.X + unit[i].X, unit.Y + unit[i].Y);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 変更を通知する
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        public void NoticeChange(int x, int y)
        {
            if (net?.Parent?.Parent?.Status != Enum_LadStatus.Monitor) return;
            // Falls back to GetVal2 when GetVal finds nothing at (x, y).
            IFbdVal val = net.GetVal(x, y) ?? net.GetVal2(x, y);
            if (val == null) return;
            if (val.HasRoute) return;
            if (val.Y < 0) return;
            IValStore store = val.LadVal?.Store;
            if (store == null) return;
            IFbdUnit unit = val.Parent;
            if (unit == null) return;
            FbdNetCellBoolFlow cell = this[x, y];
            // A left-side BOOL sets both flags true only when the store's integer value is exactly
            // 1; any other value, such as 2, reads false.
            if (val.Type?.Dat?.E == Enum_IValDataType.BOOL && val.IsLeft)
            {
                cell.TrueRight = cell.TrueLeft = store.GetInt() == 1;
                this[x, y] = cell;
            }
            switch (unit.Type.ELad)
            {
                case Enum_ILadUnitType.LDWEQ:
                case Enum_ILadUnitType.LDWNE:
                case Enum_ILadUnitType.LDWGE:
                case Enum_ILadUnitType.LDWLE:
                case Enum_ILadUnitType.LDWG:
                case Enum_ILadUnitType.LDWL:
                case Enum_ILadUnitType.LDDEQ:
                case Enum_ILadUnitType.LDDNE:
                case Enum_ILadUnitType.LDDGE:
                case Enum_ILadUnitType.LDDLE:
                case Enum_ILadUnitType.LDDG:
                case Enum_ILadUnitType.LDDL:
                    // Comparison units need at least four values. Values 2 and 3 are the two
                    // operands, and both must have stores.
                    if (unit.Count < 4) break;
                    IFbdVal val3 = unit[2];
                    IFbdVal val4 = unit[3];
                    if (val3?.LadVal?.Store == null || val4?.LadVal?.Store == null) break;
                    int iv1 = val3.LadVal.Store.GetInt();
                    int iv2 = val4.LadVal.Store.GetInt();
                    bool test2 = false;
                    switch (val.Parent.Type.ELad)
                    {
                        case Enum_ILadUnitType.LDWEQ:
                        // W and D comparisons share the integer read, so both compare through
                        // GetInt.
                        case Enum_ILadUnitType.LDDEQ: test2 = (iv1 == iv2); break;
                        case Enum_ILadUnitType.LDWNE:
                        case Enum_ILadUnitType.LDDNE: test2 = !(iv1 == iv2); break;
                        case Enum_ILadUnitType.LDWGE:
                        case Enum_ILadUnitType.LDDGE: test2 = iv1 >= iv2; break;
                        case Enum_ILadUnitType.LDWLE:
                        case Enum_ILadUnitType.LDDLE: test2 = iv1 <= iv2; break;
                        case Enum_ILadUnitType.LDWG:
                        case Enum_ILadUnitType.LDDG: test2 = iv1 > iv2; break;
                        case Enum_ILadUnitType.LDWL:
                        case Enum_ILadUnitType.LDDL: test2 = iv1 < iv2; break;
                    }
                    // The comparison result fills both flags of every cell in the unit's
                    // rectangle, and each write may trigger rightward propagation.
                    for (int i = unit.Y; i < unit.Y + unit.Height; i++)
                        for (int j = unit.X; j < unit.X + unit.Width; j++)
                        {
                            FbdNetCellBoolFlow f = this[j, i];
                            f.TrueRight = f.TrueLeft = test2;
                            this[j, i] = f;
                        }
                    break;
                case Enum_ILadUnitType.LDFEQ:
                case Enum_ILadUnitType.LDFNE:
                case Enum_ILadUnitType.LDFGE:
                case Enum_ILadUnitType.LDFLE:
                case Enum_ILadUnitType.LDFG:
                case Enum_ILadUnitType.LDFL:
                    if (unit.Count < 4) break;
                    IFbdVal val1 = unit[2];
                    IFbdVal val2 = unit[3];
                    if (val1?.LadVal?.Store == null || val2?.LadVal?.Store == null) break;
                    float fv1 = val1.LadVal.Store.GetFloat();
                    float fv2 = val2.LadVal.Store.GetFloat();
                    bool test = false;
                    switch (val.Parent.Type.ELad)
                    {
                        // Float comparisons use plain operators. A NaN operand makes every test
                        // false except LDFNE, which becomes true.
                        case Enum_ILadUnitType.LDFEQ: test = (fv1 == fv2); break;
                        case Enum_ILadUnitType.LDFNE: test = !(fv1 == fv2); break;
                        case Enum_ILadUnitType.LDFGE: test = fv1 >= fv2; break;
                        case Enum_ILadUnitType.LDFLE: test = fv1 <= fv2; break;
                        case Enum_ILadUnitType.LDFG: test = fv1 > fv2; break;
                        case Enum_ILadUnitType.LDFL: test = fv1 < fv2; break;
                    }
                    for (int i = unit.Y; i < unit.Y + unit.Height; i++)
                        for (int j = unit.X; j < unit.X + unit.Width; j++)
                        {
                            FbdNetCellBoolFlow f = this[j, i];
                            f.TrueRight = f.TrueLeft = test;
                            this[j, i] = f;
                        }
                    break;
            }
        }
    }
}
