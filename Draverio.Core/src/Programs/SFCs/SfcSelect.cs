/*
 * Tracks a cursor cell and a rectangular selection over a parent Sfc grid, and raises change
 * notifications around each selection change. The cursor (x, y) is always one corner of the
 * rectangle. The opposite corner, the anchor, is recovered as x0 + x1 - x. Shift extends the
 * rectangle from that anchor, while Enter and Move collapse it onto the cursor. Release, Enter,
 * Move and both Shift overloads call IvSelect0 before changing any field and IvSelect1 afterwards.
 * Enumeration walks the rectangle and uses each unit's Tick0 stamp to skip repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.ComponentModel;

using static Draverio.Common.App;
using Draverio.Common.Programs.SFCs;

namespace Draverio.Core.Programs.SFCs
{
    // ISfcUnitの選択オブジェクト。
    public class SfcSelect : ISfcSelect
    {
        // 親オブジェクト。
        private Sfc parent;

        // 選択位置。 値が負の場合は未選択。
        private int x, y;

        // 選択範囲。 左上x、左上y、右下x、右下y。
        private int x0, x1, y0, y1;

        // タグ。
        private bool isfullx;
        private bool isfully;

        // コンストラクタ。
        public SfcSelect(Sfc _parent)
        {
            parent = _parent;// 親オブジェクト指定。
            // The negative cursor makes E report Idle. With x1 below x0 and y1 below y0, the range
            // is empty, so IsSelected is false for every cell.
            x = -1;
            y = -1;
            x0 = 0;
            y0 = 0;
            x1 = -1;
            y1 = -1;
            isfullx = false;
            isfully = false;// 選択初期化。
        }

        // IDisposableの実装。
        public void Dispose()
        {
            // 変更イベント破棄。
            SelectChanging = null;
            SelectChanged = null;
            PropertyChanging = null;
            PropertyChanged = null;
        }

        // 親オブジェクトのプロパティ。
        public Sfc Parent
        {
            get { return parent; }
        }
        ISfc ISfcSelect.Parent
        {
            get { return Parent; }
        }

        // 選択指定位置のプロパティ。
        public int X
        {
            get { return x; }
        }
        public int Y
        {
            get { return y; }
        }

        // 選択範囲のプロパティ。
        public int X0
        {
            get { return x0; }
        }
        public int X1
        {
            get { return x1; }
        }
        public int Y0
        {
            get { return y0; }
        }
        public int Y1
        {
            get { return y1; }
        }

        // タグのプロパティ。
        public bool IsFullX
        {
            get { return isfullx; }
        }
        public bool IsFullY
        {
            get { return isfully; }
        }

        // 選択状態のプロパティ。
        public Enum_ISfcSelect E
        {
            get
            {
                // A negative cursor means Idle even if the range fields hold values.
                if (x < 0 || y < 0)
                    return Enum_ISfcSelect.Idle;
                // Multi means the rectangle covers more than one cell; Enter and Move always leave
                // it at Single.
                if (x0 != x1 || y0 != y1)
                    return Enum_ISfcSelect.Multi;
                return Enum_ISfcSelect.Single;
            }
        }

        // 選択指定位置のユニットのプロパティ。
        public ISfcUnit Selected
        {
            get
            {
                switch (E)
                {
                    case Enum_ISfcSelect.Single:
                        // Both Single and Multi return the unit at the cursor, not the whole
                        // range; a null parent yields null.
                        return parent?[x, y];
                    case Enum_ISfcSelect.Multi:
                        return parent?[x, y];
                    default: return null;
                }
            }
        }

        // 選択の各項目用のイテレータ。
        public IEnumerator<ISfcUnit> GetEnumerator()
        {
            // Each yielded unit gets this tick in Tick0, and units whose Tick0 already equals it
            // are skipped. This way a unit object returned for several cells is yielded once per
            // enumeration.
            int tick = MC.CreateTick();
            switch (E)
            {
                case Enum_ISfcSelect.Single:
                    // Single yields at most one unit and nothing when the cursor cell is empty.
                    if (Selected != null)
                        yield return Selected;
                    break;
                case Enum_ISfcSelect.Multi:
                    // Walks rows top to bottom and cells left to right, with both bounds
                    // inclusive.
                    for (int iy = y0; iy <= y1; iy++)
                        for (int ix = x0; ix <= x1; ix++)
                        {
                            ISfcUnit u = parent[ix, iy];
                            if (u != null)
                                if (u.Tick0 != tick)
                                {
                                    u.Tick0 = tick;
                                    yield return u;
                                }
                        }
                    break;
            }
        }

        // IEnumerableの実装。
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        // 選択解除メソッド。
        public void Release()
        {
            IvSelect0();
            x = -1;
            y = -1;
            x0 = 0;
            y0 = 0;
            x1 = -1;
            y1 = -1;
            isfullx = false;
            isfully = false;
            IvSelect1();// 選択設定。
        }

        // 入力メソッド。
        public void Enter(int _x, int _y)
        {
            IvSelect0();
            x = x0 = x1 = _x;
            y = y0 = y1 = _y;
            isfullx = false;
            isfully = false;
            IvSelect1();// 選択設定。
        }

        // シフトメソッド。
        public void Shift(int _x, int _y)
        {
            IvSelect0();
            // Recovers the anchor opposite the cursor. For example, with x0 = 2, x1 = 5 and x = 5,
            // ix is 2; shifting to x = 1 then gives x0 = 1 and x1 = 2.
            int ix = x0 + x1 - x, iy = y0 + y1 - y;
            x = _x;
            y = _y;
            // Min and max keep x0 <= x1 and y0 <= y1 even when the cursor crosses the anchor.
            x0 = Math.Min(ix, x);
            x1 = Math.Max(ix, x);
            y0 = Math.Min(iy, y);
            y1 = Math.Max(iy, y);
            // Unlike the direction overload, this overload resets both full tags.
            isfullx = false;
            isfully = false;// タグ設定。
            IvSelect1();// 選択設定。
        }

        // 移動メソッド。
        public void Move(Enum_ISfcDirect _dir)
        {
            IvSelect0();
            // The cursor wraps at the grid edges, and then the range collapses onto it.
            _MoveBase(_dir);
            x0 = x1 = x;
            y0 = y1 = y;
            isfullx = false;
            isfully = false;
            IvSelect1();// 選択設定。
        }

        // シフトメソッド。
        public void Shift(Enum_ISfcDirect _dir)
        {
            IvSelect0();
            // The anchor is taken before the move, so wrapping can stretch the range across the
            // grid. With Width 10, x0 = 0, x1 = 3 and x = 0, ix is 3; Left wraps x to 9, giving x0
            // = 3 and x1 = 9.
            int ix = x0 + x1 - x, iy = y0 + y1 - y;
            _MoveBase(_dir);
            x0 = Math.Min(ix, x);
            x1 = Math.Max(ix, x);
            y0 = Math.Min(iy, y);
            y1 = Math.Max(iy, y);
            IvSelect1();// 選択設定。
        }

        // 選択判定メソッド。
        public bool IsSelected(int _x, int _y)
        {
            // The bounds are inclusive. This checks only the range, not the cursor, so after
            // Release (x1 = -1) it returns false for every cell.
            return
                _x >= x0 && _x <= x1 &&
                _y >= y0 && _y <= y1;
        }

        // 移動メソッド元。
        protected void _MoveBase(Enum_ISfcDirect _dir)
        {
            // Each direction changes only one axis and wraps using parent.Width or parent.Height.
            // From Idle, Right sets x to 0 but leaves y at -1, so E stays Idle.
            switch (_dir)
            {
                case Enum_ISfcDirect.Left:
                    // Going left from column 0 wraps to Width - 1; from x = -1 it also lands on
                    // Width - 1.
                    x = x - 1 < 0 ? parent.Width - 1 : x - 1;
                    break;
                case Enum_ISfcDirect.Right:
                    x = x + 1 >= parent.Width ? 0 : x + 1;
                    break;
                case Enum_ISfcDirect.Up:
                    y = y - 1 < 0 ? parent.Height - 1 : y - 1;
                    break;
                case Enum_ISfcDirect.Down:
                    y = y + 1 >= parent.Height ? 0 : y + 1;
                    break;
            }
        }

        // イベント。
        public event EventHandler SelectChanging;
        public event EventHandler SelectChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        // プロパティ変更メソッド。
        public void IvProp0(string name)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        public void IvProp1(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Handlers of these events run before any field changes, so they see the old selection.
        /// </summary>
        protected void IvSelect0()
        {
            IvProp0(nameof(E));
            IvProp0(nameof(Selected));
            SelectChanging?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Handlers of these events run after the change, so they see the new selection.
        /// </summary>
        protected void IvSelect1()
        {
            IvProp1(nameof(E));
            IvProp1(nameof(Selected));
            SelectChanged?.Invoke(this, new EventArgs());
        }
    }
}
