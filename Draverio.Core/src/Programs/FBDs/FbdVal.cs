/*
 * Represents one pin of a function-block unit, tying a position relative to its parent FbdUnit to
 * a ladder argument (LadVal) that carries its text, value and error. The pin's id indexes the
 * parent type's pin list. Pins 0 and 1, every pin of an AND/OR unit and every EA pin get a private
 * LD or OUT ladder unit paired with an STL unit; the remaining pins use the matching argument of
 * the parent's ladder unit. Position decides role: left of the body is input, right of it is
 * output. ApplyConversion turns Conv into the type of the ladder unit behind the pin, and Dispose
 * leaves the parent's shared unit alone.
 */
using Draverio.Common;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using System;
using System.IO;

namespace Draverio.Core.Programs.FBDs
{
    /// <summary>
    /// FBD要素
    /// </summary>
    public class FbdVal : IFbdVal, IDisposable, IComparable<IFbdVal>
    {
        /// <summary>
        /// 親
        /// </summary>
        private FbdUnit parent;

        /// <summary>
        /// 中身
        /// </summary>
        private ILadVal ladval;
        /// <summary>
        /// ladunit is the owner of ladval and changes only through _SetLadVal.
        /// </summary>
        private ILadUnit ladunit;
        /// <summary>
        /// ladinv is a separate INV unit created for every pin and released in Dispose.
        /// </summary>
        private ILadUnit ladinv;

        /// <summary>
        /// 配置
        /// </summary>
        private int id;
        /// <summary>
        /// x and y are relative to the parent unit's origin: x &lt; 0 is the left edge and x &gt;=
        /// parent.Width the right edge.
        /// </summary>
        private int x;
        private int y;

        /// <summary>
        /// 変換タイプ。
        /// </summary>
        private Enum_FbdValConv conv;

        /// <summary>
        /// LID。
        /// </summary>
        private int lid;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public FbdVal(FbdUnit _parent, int _id)
        {
            _SetParent(_parent);
            _SetId(_id);
            _SetConv(Enum_FbdValConv.None);

            // Which pins own their ladder value follows the layout from
            // FbdUnitType.InvalidateArguments. Ids 0 and 1 are the enable output and input, ids 2
            // to 1+CountEA are EA pins, and later ids map to the parent's ladder arguments at
            // id-2-CountEA. For example, id 5 on a unit with one EA pin uses argument 2. With no
            // parent unit and an id of 2 or more, no ladder value is set.
            if (_parent?.Type?.IsBase ?? false) { _CreateLadVal(); }
            else if (id < 2) { _CreateLadVal(); }
            else if (_parent?.Type?.LadType != null && id >= 2 && id - 2 < _parent.Type.LadType.CountEA) { _CreateLadVal(); }
            else if (_parent?.LadUnit != null) { _SetLadVal(_parent.LadUnit[_id - 2 - _parent.LadUnit.CountEA]); }

            // Created in the parent's ladder network, or with a null network when there is no
            // parent.
            ladinv = Ladders.LadUnit.CreatePure(parent?.Parent?.LadNet, LadUnitType.Get(Enum_ILadUnitType.INV));

            // Starts at the pin type's default position. Ids outside the type's pin list have a
            // null Type and stay at (0,0).
            if (Type != null)
            {
                x = Type.DefaultX;
                y = Type.DefaultY;
            }
        }

        /// <summary>
        /// 片付け。
        /// </summary>
        public void Dispose()
        {
            // Disposes ladunit only when it is not the parent's shared ladder unit, such as the
            // one _CreateLadVal made, so argument pins leave the parent's unit alive. All
            // references are cleared afterwards.
            ladinv?.Dispose();
            ladinv = null;

            if (!ReferenceEquals(ladunit, parent?.LadUnit)) { ladunit?.Dispose(); }

            _SetLadVal(null);
            _SetLadUnit(null);
            _SetParent(null);
        }

        /// <summary>
        /// ハッシュ値。
        /// </summary>
        public override int GetHashCode()
        {
            // Combines id, the ladder value's hash and Conv with XOR; X and Y are not part of it.
            int hash = id.GetHashCode();
            if (LadVal != null) { hash ^= LadVal.GetHashCode(); }
            hash ^= conv.GetHashCode();
            return hash;
        }

        /// <summary>
        /// 比較。
        /// </summary>
        public int CompareTo(IFbdVal that)
        {
            // Orders by ID, then by LadVal with a missing one first, then by Conv. A null argument
            // counts as smaller than any pin.
            int cmp = 0;

            if (that == null) { return 1; }

            if ((cmp = ID.CompareTo(that.ID)) != 0) { return cmp; }

            if (LadVal != null && that.LadVal == null) { return 1; }
            if (LadVal == null && that.LadVal != null) { return -1; }
            if (LadVal != null && that.LadVal != null)
            {
                if ((cmp = LadVal.CompareTo(that.LadVal)) != 0) { return cmp; }
            }

            if ((cmp = Conv.CompareTo(that.Conv)) != 0) { return cmp; }

            return 0;
        }

        /// <summary>
        /// 親のFbdUnit。
        /// </summary>
        public FbdUnit Parent
        {
            get { return parent; }
            set { _SetParent(value); }
        }
        IFbdUnit IFbdVal.Parent
        {
            get { return Parent; }
            // The cast throws InvalidCastException for any IFbdUnit that is not an FbdUnit.
            set { Parent = (FbdUnit)value; }
        }

        /// <summary>
        /// 中身のLadVal。
        /// </summary>
        public ILadVal LadVal
        {
            get { return ladval; }
            set { _SetLadVal(value); }
        }

        /// <summary>
        /// ladvalの持ち主。
        /// </summary>
        public ILadUnit LadUnit
        {
            get { return ladunit; }
            protected set { _SetLadUnit(value); }
        }

        /// <summary>
        /// 極性反転用の。
        /// </summary>
        public ILadUnit LadInv { get { return ladinv; } }

        /// <summary>
        /// 種類。
        /// </summary>
        public IFbdValType Type
        {
            get
            {
                // Looks up this pin's entry in the parent type's pin list. A missing parent type
                // or an id outside the list gives null.
                if (parent?.Type == null) { return null; }
                return parent.Type[id];
            }
        }

        /// <summary>
        /// ID。
        /// </summary>
        public int ID
        {
            get { return id; }
            set { _SetId(value); }
        }

        /// <summary>
        /// X座標。
        /// </summary>
        public int X
        {
            get { return x; }
            set { _SetX(value); }
        }

        /// <summary>
        /// Y座標。
        /// </summary>
        public int Y
        {
            get { return y; }
            set { _SetY(value); }
        }

        /// <summary>
        /// 中身の文字。
        /// </summary>
        public string Text
        {
            get { return ladval?.Text ?? string.Empty; }
            // Writes are dropped when there is no ladder value, and this also applies to text read
            // by Load.
            set { if (ladval != null) { ladval.Text = value; } }
        }

        /// <summary>
        /// 中身の表示名。
        /// </summary>
        public string ShowName { get { return ladval?.ShowName ?? string.Empty; } }
        /// <summary>
        /// 中身の表示値。
        /// </summary>
        public string ShowValue
        {
            get { return ladval?.ShowValue ?? string.Empty; }
            set { if (ladval != null) { ladval.ShowValue = value; } }
        }

        /// <summary>
        /// 中身の文字。
        /// </summary>
        public string Label
        {
            get
            {
                // AND/OR pins are unlabeled. Other units label pin 0 ENO, pin 1 EN and the rest
                // with the argument type's name.
                if (parent?.IsBase ?? false) { return string.Empty; }

                if (id == 0) { return "ENO"; }
                if (id == 1) { return "EN"; }

                return LadVal?.Type?.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// エラー。
        /// </summary>
        public IValError Error
        {
            get
            {
                // On units other than AND/OR, an OK status on the ENO pin is hidden by returning
                // null. Every other case passes the ladder value's error through.
                if (id == 0)
                {
                    if (parent?.IsBase != true) //演算要素以外にOKは表示しない。
                    {
                        if (ladval?.Error?.E == Enum_IValError.OK) { return null; }
                    }
                }

                return ladval?.Error;
            }
        }

        /// <summary>
        /// ラインの始点に立てるか。
        /// </summary>
        public bool CanRoute
        {
            get
            {
                if (parent == null) { return false; }
                if (parent.IsBase) { return true; } //演算要素はON/OFFを持っている。
                if (id == 0 || id == 1) { return true; } //ENOは側面から描画する。
                if (Type?.LadEAType != null) { return true; } //EAはON/OFFを持っている。
                return false;
            }
        }

        /// <summary>
        /// ラインの終点か。
        /// </summary>
        public bool HasRoute
        {
            get
            {
                // Checks the parent's grid at absolute cells: a horizontal line at the pin's own
                // cell, or a vertical line at row y-1 or y. Left pins check their own column;
                // right pins check one column further left. Example: parent at (10,5) and right
                // pin (1,1) checks U(11,6), V(10,5) and V(10,6).
                if (parent?.Parent == null) { return false; } //親がいない。
                if (IsInside) { return false; } //中身の上にいる。

                if (parent.Parent.GetU(parent.X + x, parent.Y + y) != null) { return true; } //左にラインがある。
                if (parent.Parent.GetV(parent.X + x - (x < 0 ? 0 : 1), parent.Y + y - 1) != null) { return true; } //左上にラインがある。
                if (parent.Parent.GetV(parent.X + x - (x < 0 ? 0 : 1), parent.Y + y) != null) { return true; } //左下にラインがある。

                return false;
            }
        }

        /// <summary>
        /// 値があるか。
        /// </summary>
        public bool HasValue
        {
            get
            {
                // A pin wired by a line reports no value even if text remains; otherwise any
                // non-empty text counts.
                if (HasRoute) { return false; } //ラインオブジェクトがある。

                return !string.IsNullOrEmpty(ladval?.Text);
            }
        }

        /// <summary>
        /// もしかしたら。
        /// </summary>
        public Enum_FbdValConv Conv
        {
            get { return conv; }
            set { _SetConv(value); }
        }

        /// <summary>
        /// コメントの高さ。
        /// </summary>
        public double CommentHeight
        {
            // Asks the active item in App.LV for this value's comment and returns 0 when there is
            // no active item or comment.
            get { return App.LV.ActivedItem?.GetComment(ladval)?.Height ?? 0.0; }
        }

        /// <summary>
        /// LID。
        /// </summary>
        public int LID { get { return lid; } set { lid = value; } }

        /// <summary>
        /// 左端か。
        /// </summary>
        public bool IsLeft { get { return x < 0; } }
        /// <summary>
        /// 右端か。
        /// </summary>
        public bool IsRight { get { return parent == null ? false : x >= parent.Width; } }
        /// <summary>
        /// 中身の上か。
        /// </summary>
        public bool IsInside { get { return parent == null ? false : x >= 0 && x < parent.Width; } }

        /// <summary>
        /// 親の設定。
        /// </summary>
        protected void _SetParent(FbdUnit value)
        {
            parent = value;
        }

        /// <summary>
        /// 中身の設定。
        /// </summary>
        protected void _SetLadVal(ILadVal value)
        {
            // Also takes the owning ladder unit from the value and links the value back to this
            // pin. Passing null clears LadUnit too.
            ladval = value;
            LadUnit = ladval?.Parent;
            if (ladval != null) { ladval.FbdVal = this; }
        }
        protected void _SetLadUnit(ILadUnit value)
        {
            ladunit = value;
        }

        /// <summary>
        /// ID。
        /// </summary>
        protected void _SetId(int value)
        {
            id = value;
        }

        /// <summary>
        /// X座標。
        /// </summary>
        protected void _SetX(int value)
        {
            x = value;
        }

        /// <summary>
        /// Y座標。
        /// </summary>
        protected void _SetY(int value)
        {
            y = value;
        }

        /// <summary>
        /// もしかしたら。
        /// </summary>
        protected void _SetConv(Enum_FbdValConv value)
        {
            conv = value;
        }

        /// <summary>
        /// バイナリで保存。
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            // The field order X, Y, Text, Conv must match Load(BinaryReader).
            bw.Write(X);
            bw.Write(Y);
            bw.WriteSizedString(Text);
            bw.Write((int)Conv);
        }

        /// <summary>
        /// バイナリで読み込み。
        /// </summary>
        public void Load(BinaryReader br)
        {
            // Reads in Save's order; Text is applied only if a ladder value exists.
            X = br.ReadInt32();
            Y = br.ReadInt32();
            Text = br.ReadSizedString();
            Conv = (Enum_FbdValConv)br.ReadInt32();
        }

        /// <summary>
        /// その他からコピー（上書き）。
        /// </summary>
        public void Load(IFbdVal that)
        {
            // Copies position, text and conversion only; ID and the ladder value stay as they are.
            X = that.X;
            Y = that.Y;
            Text = that.Text;
            Conv = that.Conv;
        }

        /// <summary>
        /// LadValを生成。
        /// </summary>
        protected void _CreateLadVal()
        {
            // Pin 0 (ENO) gets an OUT unit, and every other self-owned pin gets an LD unit.
            var type = LadUnitType.Get(id == 0 ? Enum_ILadUnitType.OUT : Enum_ILadUnitType.LD);
            var stype = STLs.StlUnitType.Get(id == 0 ? Enum_ILadUnitType.OUT : Enum_ILadUnitType.LD);
            // When the registered type has no arguments, a fresh LadUnitType is built with its
            // arguments so that unit[0] below exists, and its STL type is used instead.
            if (type.Count == 0)
            {
                type = new LadUnitType(type.E);
                type.InvalidateArguments(); //戻り値の型、入力値の型と数を調べてつくる。
                type.V3GetReal();
                stype = (StlUnitType)type.StlType;
            }
            // Creates the ladder and STL units in the parent's networks and pairs them both ways,
            // disposing any partner either already had that is not the other.
            var unit = Ladders.LadUnit.CreatePure(parent?.Parent?.LadNet, type);
            var sunit = StlUnit.CreatePure(parent?.Parent?.LadNet?.StlNet, stype);
            if (unit.StlUnit != null && unit.StlUnit != sunit) { unit.StlUnit.Dispose(); }
            if (sunit.LadUnit != null && sunit.LadUnit != unit) { sunit.LadUnit.Dispose(); }
            unit.StlUnit = sunit;
            sunit.LadUnit = unit;
            // The unit's first argument becomes this pin's value, which also makes the unit this
            // pin's LadUnit, so Dispose releases it.
            var val = unit[0];
            _SetLadVal(val);
            val.FbdVal = this;
        }

        /// <summary>
        /// もしかしたらをユニットに反映。
        /// </summary>
        public void ApplyConversion()
        {
            // For left and inside pins, Conv selects the input type; None and any value not listed
            // give LD.
            Enum_ILadUnitType ffc = Enum_ILadUnitType.LD;
            switch (conv)
            {
                case Enum_FbdValConv.Not:
                    ffc = Enum_ILadUnitType.LDI;
                    break;
                case Enum_FbdValConv.Continue:
                    ffc = Enum_ILadUnitType.CONT;
                    break;
                case Enum_FbdValConv.Latch:
                    ffc = Enum_ILadUnitType.SET;
                    break;
                case Enum_FbdValConv.Unlatch:
                    ffc = Enum_ILadUnitType.RST;
                    break;
                case Enum_FbdValConv.Trigger:
                    ffc = Enum_ILadUnitType.PL;
                    break;
                case Enum_FbdValConv.WidthBack:
                    ffc = Enum_ILadUnitType.PF352;
                    break;
                case Enum_FbdValConv.Width8:
                    ffc = Enum_ILadUnitType.PF353;
                    break;
            }

            // Right-edge pins start again from OUT and keep only Continue, Unlatch and Trigger,
            // each mapped to its own output type. Any other Conv there, Not and Latch included,
            // gives OUT.
            if (IsRight) //出力
            {
                ffc = Enum_ILadUnitType.OUT;
                switch (conv)
                {
                    case Enum_FbdValConv.Continue:
                        ffc = Enum_ILadUnitType.R_CONT;
                        break;
                    case Enum_FbdValConv.Unlatch:
                        ffc = Enum_ILadUnitType.R_RST;
                        break;
                    case Enum_FbdValConv.Trigger:
                        ffc = Enum_ILadUnitType.FAA5;
                        break;
                }
            }

            // The type is replaced only when it differs, and nothing happens when no ladder unit
            // is set. For argument pins, LadUnit is the parent's shared unit, so that unit's type
            // is the one changed.
            if (LadUnit != null && LadUnit.Type.E != ffc) { LadUnit.Type = LadUnitType.Get(ffc); }
        }
    }
}
