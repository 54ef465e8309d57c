/*
 * Holds one display cell of a ladder grid: its net and x/y position, the owning net view and row,
 * status flags, unit and argument index, text, live value and comment. Static helpers turn a
 * ladder unit into a display name, line flags read from the net's U and V entries, and a centre
 * glyph per instruction type. Selection is not stored on the item; it reads and writes one bit of
 * the row's SelectedMask, so Row must be set before selection has any effect. Plot selection
 * compares the row's SelectedPlot with X, and it gates both CanReselectUnitType and CanPulselize.
 */
using System;
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.View.GXWorks3.Units;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// <para>ラダーアイテム</para>
    /// </summary>
    public class GXW3LadItem
    {
        /// <summary>
        /// ベース取得
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string GetName(ILadUnit unit)
        {
            // The rising-edge suffix goes after the resolved base name; a unit whose name resolves
            // to X with IsRisingEdge true gives X(P).
            var ans = GetName(unit.Type);
            if (unit.IsRisingEdge) ans += "(P)";
            return ans;
        }
        /// <summary>
        /// ベース取得
        /// </summary>
        /// <param name="unittype"></param>
        /// <returns></returns>
        public static string GetName(ILadUnitType unittype)
        {
            GXW3UnitFormat format;
            // A UnitOfOlds entry for the type's enum value overrides the type's own Name; without
            // an entry, Name is used unchanged.
            if (GXW3LadCore.UnitOfOlds.TryGetValue(unittype.E, out format)) return format.Name;
            else return unittype.Name;
        }
        /// <summary>
        /// アイテムの線をチェック
        /// </summary>
        /// <param name="net"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static Enum_GXW3LadItemStatus GetLineStatus(ILadNet net, int x, int y)
        {
            var status = Enum_GXW3LadItemStatus.None;
            // A null net leaves the status at None. The horizontal flag depends only on whether a
            // U entry exists at (x, y).
            var u = net == null ? null : net.GetU(x, y);
            var v = net == null ? null : net.GetV(x, y);
            if (u != null) status |= Enum_GXW3LadItemStatus.HorizontalLine;
            // Among V entries, only one typed VLINE adds VerticalLine; a null or other type leaves
            // the status unchanged.
            if (v != null)
            {
                switch (v.Type?.E)
                {
                    case Enum_ILadUnitType.VLINE:
                        status |= Enum_GXW3LadItemStatus.VerticalLine;
                        break;
                }
            }
            return status;
        }
        /// <summary>
        /// ユニットから中央テキスト取得
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string GetCenterText(ILadUnit unit)
        {
            // A null unit or type falls through to an empty string. LD breaks to the same empty
            // result, so a plain contact has no centre mark, while the negated types add a slash.
            switch (unit?.Type?.E)
            {
                case Enum_ILadUnitType.LD: break;
                case Enum_ILadUnitType.LDI: case Enum_ILadUnitType.LDIIM: return "/";
                case Enum_ILadUnitType.OUT: case Enum_ILadUnitType.OUTIM: return "|";
                case Enum_ILadUnitType.INV: return "/|";
                case Enum_ILadUnitType.LDP: case Enum_ILadUnitType.MEP: return "↑";
                case Enum_ILadUnitType.LDF: case Enum_ILadUnitType.MEF: return "↓";
                case Enum_ILadUnitType.LDPI: return "/↑";
                case Enum_ILadUnitType.LDFI: return "/↓";
            }
            return string.Empty;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_net"></param>
        /// <param name="_x"></param>
        /// <param name="_y"></param>
        public GXW3LadItem(ILadNet _net, int _x, int _y)
        {
            this.net = _net;
            this.x = _x;
            this.y = _y;
            // Starts with no flags and no unit, and every string field is set to empty rather than
            // null.
            this.status = Enum_GXW3LadItemStatus.None;
            this.unit = null;
            this.indexofunit = 0;
            this.text = string.Empty;
            this.showvalue = string.Empty;
            this.comment = string.Empty;
        }
        /// <summary>
        /// ネットワーク
        /// </summary>
        public GXW3LadNet Parent { get { return this.parent; } set { this.parent = value; } }
        GXW3LadNet parent;
        /// <summary>
        /// 行
        /// </summary>
        public GXW3LadRow Row { get { return this.row; } set { this.row = value; } }
        GXW3LadRow row;

        /// <summary>
        /// ラダーネットワーク
        /// </summary>
        public ILadNet Net { get { return this.net; } }
        ILadNet net;
        /// <summary>
        /// xの情報
        /// </summary>
        public int X { get { return this.x; } }
        int x;
        /// <summary>
        /// yの情報
        /// </summary>
        public int Y { get { return this.y; } }
        int y;
        /// <summary>
        /// ステータス
        /// </summary>
        public Enum_GXW3LadItemStatus Status { get { return this.status; } set { this.status = value; } }
        Enum_GXW3LadItemStatus status;
        /// <summary>
        /// ユニットの情報
        /// </summary>
        public ILadUnit Unit { get { return this.unit; } set { this.unit = value; } }
        ILadUnit unit;
        /// <summary>
        /// ユニットの引数ID
        /// </summary>
        public int IndexOfUnit { get { return this.indexofunit; } set { this.indexofunit = value; } }
        int indexofunit;
        /// <summary>
        /// ユニットの画面表示上のテキスト
        /// </summary>
        public string Text { get { return this.text; } set { this.text = value; } }
        string text;
        /// <summary>
        /// ユニットの値
        /// </summary>
        public string ShowValue { get { return this.showvalue; } set { this.showvalue = value; } }
        string showvalue;
        /// <summary>
        /// 表示ONをチェック
        /// </summary>
        public bool ShowOn
        {
            get
            {
                // LDI and INV are negated, so they show on when the value reads as off. ShowValue
                // 0 or off gives true, 1 gives false, and an empty value gives false.
                switch (Unit?.Type?.E)
                {
                    case Enum_ILadUnitType.LDI:
                    case Enum_ILadUnitType.INV:
                        if (string.IsNullOrEmpty(this.ShowValue)) return false;
                        if (this.ShowValue.Equals("0")) return true;
                        if (this.ShowValue.Equals("FALSE", StringComparison.CurrentCultureIgnoreCase)) return true;
                        if (this.ShowValue.Equals("OFF", StringComparison.CurrentCultureIgnoreCase)) return true;
                        return false;
                }
                // Every other type, including a null unit, shows on only for 1, TRUE or ON. The
                // words are matched case-insensitively under the current culture.
                if (!string.IsNullOrEmpty(this.ShowValue))
                {
                    if (this.ShowValue.Equals("1")) return true;
                    if (this.ShowValue.Equals("TRUE", StringComparison.CurrentCultureIgnoreCase)) return true;
                    if (this.ShowValue.Equals("ON", StringComparison.CurrentCultureIgnoreCase)) return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 選択中化
        /// </summary>
        public bool IsSelected { get { return this._GetIsSelected(); } set { this._SetIsSelected(value); } }
        /// <summary>
        /// プロット選択中化
        /// </summary>
        public bool IsSelectedPlot { get { return this._GetIsSelectedPlot(); } }
        /// <summary>
        /// コメント
        /// </summary>
        public string Comment { get { return this.comment; } set { this.comment = value; } }
        public string comment;

        /// <summary>
        /// マスクIDを取得
        /// </summary>
        /// <returns></returns>
        int _GetSelectedMaskIndex()
        {
            // Bits 0 and 1 belong to the two columns left of the grid (x -2 and -1). Content
            // columns start at bit 2, counted from the row's start; with row.X 3 and X 5 the index
            // is 4.
            switch (this.x)
            {
                case -2: return 0;
                case -1: return 1;
            }
            // With no row, or with a column left of the row's start, the index is -1 and the item
            // cannot be selected.
            if (this.row == null) return -1;
            if (this.X < this.row.X) return -1;
            return this.X - this.row.X + 2;
        }
        /// <summary>
        /// 選択中か
        /// </summary>
        /// <returns></returns>
        bool _GetIsSelected()
        {
            var index = _GetSelectedMaskIndex();
            if (index < 0) return false;
            // The row's mask holds the selection for all its cells; this reads only this column's
            // bit.
            return ((this.row.SelectedMask >> index) & 0x1u) != 0;
        }
        /// <summary>
        /// 選択中化
        /// </summary>
        /// <param name="value"></param>
        void _SetIsSelected(bool value)
        {
            var index = _GetSelectedMaskIndex();
            if (index < 0) return;
            if (value)
            {
                // Returns early when the bit already matches, so the mask is written only on a
                // real change.
                if (this.IsSelected) return;
                this.row.SelectedMask |= 1u << index;
            }
            else
            {
                if (!this.IsSelected) return;
                this.row.SelectedMask &= ~(1u << index);
            }
        }
        /// <summary>
        /// プロット選択中か
        /// </summary>
        /// <returns></returns>
        bool _GetIsSelectedPlot()
        {
            if (this.row == null) return false;
            // Only the cell whose X equals the row's SelectedPlot counts as plot-selected; with no
            // row, no cell is.
            if (this.row.SelectedPlot != this.X) return false;
            return true;
        }
        /// <summary>
        /// ユニットタイプが再選択可能か
        /// </summary>
        public bool CanReselectUnitType()
        {
            // Requires the plot-selected cell at a non-negative column. An empty cell may take any
            // type.
            if (!this.IsSelectedPlot) return false;
            if (this.X < 0) return false;
            if (this.Unit == null) return true;
            // Only the listed contact, coil, edge and pattern types can be re-chosen; every other
            // type returns false.
            switch (this.Unit.Type.E)
            {
                case Enum_ILadUnitType.LDIM: case Enum_ILadUnitType.LDI: case Enum_ILadUnitType.OUT: 
                case Enum_ILadUnitType.INV: case Enum_ILadUnitType.LDP: case Enum_ILadUnitType.LDF: 
                case Enum_ILadUnitType.MEP: case Enum_ILadUnitType.MEF: case Enum_ILadUnitType.LDIIM: 
                case Enum_ILadUnitType.LD: 
                case Enum_ILadUnitType.LDPI: case Enum_ILadUnitType.LDFI: case Enum_ILadUnitType.PatternCID: 
                    return true;
            }
            return false;
        }
        /// <summary>
        /// パルス化できるか
        /// </summary>
        /// <returns></returns>
        public bool CanPulselize()
        {
            // Uses the same gating as CanReselectUnitType. For an existing unit, the answer is its
            // type's CanRisingEdge flag.
            if (!this.IsSelectedPlot) return false;
            if (this.X < 0) return false;
            if (this.Unit == null) return true;
            return this.Unit.Type.CanRisingEdge;
        }
    }
}
