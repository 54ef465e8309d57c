/*
 * Wraps one ladder comparison result for display in the compare window and judges whether the two
 * programs really differ there. Name, Network, Row and Status read the wrapped difference and its
 * first old-side range, and return an empty name, -1 or the Change status when either is missing.
 * IsDefinitelyDifferent first checks the status and the shapes of the ranges, then walks the
 * covered cells and hands each pair of units to IsSyntaxEqual. IsSyntaxEqual treats units as equal
 * when they are identical or when they match one of several equivalence rules. Those rules are
 * immediate and plain forms of contacts and coils, and one-step increments or decrements written
 * with different instructions, found through CanImme and the Get…Value helpers.
 */
using System;
using System.Linq;

namespace Draverio.View.Mains.Compares
{
    /// <summary>
    /// Subclasses override the virtual members to describe differences that do not come from a
    /// single ladder difference.
    /// </summary>
    public class CompareProgramDifferenceItem
    {
        /// <summary>
        /// May be null, because the SFC subclass passes null, so every member below that reads it
        /// checks it first.
        /// </summary>
        private Draverio.Common.Compares.Ladders.ILadDifference diff;
        public CompareProgramDifferenceItem(Draverio.Common.Compares.Ladders.ILadDifference _diff)
        {
            this.diff = _diff;
        }
        public Draverio.Common.Compares.Ladders.ILadDifference Diff
        {
            get { return this.diff; }
        }
        public virtual string Name
        {
            get
            {
                if (this.diff == null)
                    return string.Empty;
                // SFC differences report their ladder name with an "(SFC)" suffix, so they differ
                // from a plain ladder of the same name.
                if (this.diff is Draverio.Common.Compares.Ladders.ILadDifferenceInSfc)
                    return string.Format("{0}(SFC)", this.diff.Lad0.Name);
                return this.diff.Lad0.Name;
            }
        }
        public virtual int Network
        {
            get
            {
                if (this.diff == null)
                    return -1;
                // Only the first range on the old side gives the location; the new-side ranges are
                // not consulted here.
                if (this.diff.R0s.Count == 0)
                    return -1;
                // Inside an SFC the network number is made relative to the unit's first network:
                // N0 12 with NetStart 10 gives 2. With no SfcUnit0, the absolute number is kept.
                if (this.diff is Draverio.Common.Compares.Ladders.ILadDifferenceInSfc)
                {
                    var _diff = (Draverio.Common.Compares.Ladders.ILadDifferenceInSfc)this.diff;
                    if (_diff.SfcUnit0 == null)
                        return this.diff.R0s[0].N0;
                    return this.diff.R0s[0].N0 - _diff.SfcUnit0.NetStart;
                }
                return this.diff.R0s[0].N0;
            }
        }
        public virtual int Row
        {
            get
            {
                if (this.diff == null)
                    return -1;
                if (this.diff.R0s.Count == 0)
                    return -1;
                return this.diff.R0s[0].Y0;
            }
        }
        public virtual CompareStatus Status
        {
            get
            {
                if (this.diff == null)
                    return CompareWindow.Status_Change;
                // Lad0 is tested before Lad1. An empty Lad0 gives Remove and an empty Lad1 gives
                // New, so a difference with both sides empty reports Remove.
                if (this.diff.IsEmpty(this.diff.Lad0))
                    return CompareWindow.Status_Remove;
                if (this.diff.IsEmpty(this.diff.Lad1))
                    return CompareWindow.Status_New;
                return CompareWindow.Status_Change;
            }
        }
        /// <summary>
        /// Returns true as soon as any sign of a real difference is found, and false only when
        /// every compared cell passes IsSyntaxEqual. A status other than Change counts as different
        /// without looking at any cells.
        /// </summary>
        public virtual bool IsDefinitelyDifferent()
        {
            if (this.Status != CompareWindow.Status_Change)
                return true;
            // Ranges are paired by index, so both lists must have the same count before either is
            // indexed below.
            if (this.Diff.R0s.Count != this.Diff.R1s.Count)
                return true;
            // The first pass checks only shapes, before any network is fetched. Paired ranges must
            // span the same number of networks, and ranges lying in one network must have the same
            // column and row extent. Because the spans are equal past this point, r0 lies in a
            // single network exactly when r1 does, and the second pass relies on that.
            for (int i = 0; i < this.Diff.R0s.Count; i++)
            {
                var r0 = this.Diff.R0s[i];
                var r1 = this.Diff.R1s[i];
                if (r0.N1 - r0.N0 != r1.N1 - r1.N0)
                    return true;
                if (r0.N0 == r0.N1 && r1.N0 == r1.N1)
                {
                    if (r0.X1 - r0.X0 != r1.X1 - r1.X0)
                        return true;
                    if (r0.Y1 - r0.Y0 != r1.Y1 - r1.Y0)
                        return true;
                }
            }
            // The second pass compares content. A single-network range compares only its
            // rectangle, cell by cell at the same offset from each range's corner. A multi-network
            // range compares each spanned network whole.
            for (int i = 0; i < this.Diff.R0s.Count; i++)
            {
                var r0 = this.Diff.R0s[i];
                var r1 = this.Diff.R1s[i];
                if (r0.N0 == r0.N1 && r1.N0 == r1.N1)
                {
                    // A network missing on either side counts as a difference.
                    var n0 = this.Diff.Lad0[r0.N0];
                    var n1 = this.Diff.Lad1[r1.N0];
                    if (n0 == null)
                        return true;
                    if (n1 == null)
                        return true;
                    // The bounds are inclusive. X0 2 and X1 4 give width 2, and the loop visits
                    // old columns 2, 3 and 4 against the three new columns starting at r1.X0.
                    int width = r0.X1 - r0.X0;
                    int height = r0.Y1 - r0.Y0;
                    for (int j = 0; j <= height; j++)
                    {
                        for (int k = 0; k <= width; k++)
                        {
                            var _u0 = n0.GetU(r0.X0 + k, r0.Y0 + j);
                            var _u1 = n1.GetU(r1.X0 + k, r1.Y0 + j);
                            if (!this.IsSyntaxEqual(_u0, _u1))
                                return true;
                        }
                    }
                }
                else
                {
                    // N0 to N1 is inclusive too. Networks are paired by their offset from each
                    // side's N0, so old networks 5 and 6 pair with new networks 8 and 9 when r1.N0
                    // is 8.
                    for (int j = 0; j <= r0.N1 - r0.N0; j++)
                    {
                        var n0 = this.Diff.Lad0[r0.N0 + j];
                        var n1 = this.Diff.Lad1[r1.N0 + j];
                        if (n0 == null)
                            return true;
                        if (n1 == null)
                            return true;
                        // Whole networks must match in size. Every cell is then compared at the
                        // same position, not just the cells inside the range rectangle.
                        if (n0.Width != n1.Width)
                            return true;
                        if (n0.Height != n1.Height)
                            return true;
                        for (int k = 0; k < n0.Height; k++)
                        {
                            for (int k2 = 0; k2 < n0.Width; k2++)
                            {
                                var _u0 = n0.GetU(k2, k);
                                var _u1 = n1.GetU(k2, k);
                                if (!this.IsSyntaxEqual(_u0, _u1))
                                    return true;
                            }
                        }
                    }
                }
            }
            // Reaching here means every pair of compared cells was syntax-equal.
            return false;
        }
        /// <summary>
        /// The equivalence rules are tried in order and the first one that matches returns true.
        /// Only when none match does the strict check of type and operands at the end decide.
        /// </summary>
        public bool IsSyntaxEqual(Draverio.Common.Programs.Ladders.ILadUnit unit0, Draverio.Common.Programs.Ladders.ILadUnit unit1)
        {
            // Two empty cells are equal; an empty cell against a filled one is not.
            if (unit0 == null && unit1 == null)
                return true;
            if ((unit0 == null) != (unit1 == null))
                return false;
            bool isSteepEqual = false;
            // The loop runs once. Break leaves a case early, and the final break ends the loop
            // whether or not a case matched.
            while (true)
            {
                System.Nullable<Draverio.Common.Programs.Ladders.Enum_ILadUnitType> type0 = unit0.Type?.E;
                switch (type0)
                {
                    // Contacts and their immediate forms match the same way the coils below do.
                    // The other unit must be in the same pair, the first operands must be equal,
                    // and neither may be X or Y. LD on X against LDIM on X fails here and then
                    // fails the strict type check at the end.
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LD:
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LDIM:
                        {
                            System.Nullable<Draverio.Common.Programs.Ladders.Enum_ILadUnitType> type1 = unit1.Type?.E;
                            if ((type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LD && type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LDIM))
                                break;
                            var v0 = unit0[0];
                            var v1 = unit1[0];
                            if (v0 == null || v1 == null)
                                break;
                            if (this.CanImme(v0) || this.CanImme(v1))
                                break;
                            if (v0.CompareTo(v1) != 0)
                                break;
                            isSteepEqual = true;
                            break;
                        }
                    // LDI and LDIIM form a separate pair, so an LDI is never matched with an LD by
                    // this rule.
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LDI:
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LDIIM:
                        {
                            var type1 = unit1.Type?.E;
                            if ((type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LDI && type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LDIIM))
                                break;
                            var v0 = unit0[0];
                            var v1 = unit1[0];
                            if (v0 == null || v1 == null)
                                break;
                            if (this.CanImme(v0) || this.CanImme(v1))
                                break;
                            if (v0.CompareTo(v1) != 0)
                                break;
                            isSteepEqual = true;
                            break;
                        }
                }
                break;
            }
            if (isSteepEqual)
                return true;
            // A coil and its immediate form are interchangeable on a register that can't be
            // refreshed immediately. OUT/OUTIM compare the first operand only. SET/SETIM and
            // RST/RSTIM also need the second operands to match, though only the first operands
            // are tested for immediates.
            bool isupanddown0EdgeEqual = false;
            while (true)
            {
                System.Nullable<Draverio.Common.Programs.Ladders.Enum_ILadUnitType> type0 = unit0.Type?.E;
                switch (type0)
                {
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.OUT:
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.OUTIM:
                        {
                            System.Nullable<Draverio.Common.Programs.Ladders.Enum_ILadUnitType> type1 = unit1.Type?.E;
                            if ((type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.OUT && type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.OUTIM))
                                break;
                            var v0 = unit0[0];
                            var v1 = unit1[0];
                            if (v0 == null || v1 == null)
                                break;
                            if (this.CanImme(v0) || this.CanImme(v1))
                                break;
                            if (v0.CompareTo(v1) != 0)
                                break;
                            isupanddown0EdgeEqual = true;
                            break;
                        }
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.SET:
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.SETIM:
                        {
                            var type1 = unit1.Type?.E;
                            if ((type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.SET && type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.SETIM))
                                break;
                            var v0 = unit0[0];
                            var v2 = unit0[1];
                            var v1 = unit1[0];
                            var v3 = unit1[1];
                            // A missing second operand on either side skips the rule.
                            if (v0 == null || v2 == null || v1 == null || v3 == null)
                                break;
                            if (this.CanImme(v0) || this.CanImme(v1))
                                break;
                            if (v0.CompareTo(v1) != 0)
                                break;
                            if (v2.CompareTo(v3) != 0)
                                break;
                            isupanddown0EdgeEqual = true;
                            break;
                        }
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.RST:
                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.RSTIM:
                        {
                            var type1 = unit1.Type?.E;
                            if ((type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.RST && type1 != Draverio.Common.Programs.Ladders.Enum_ILadUnitType.RSTIM))
                                break;
                            var v0 = unit0[0];
                            var v2 = unit0[1];
                            var v1 = unit1[0];
                            var v3 = unit1[1];
                            if (v0 == null || v2 == null || v1 == null || v3 == null)
                                break;
                            if (this.CanImme(v0) || this.CanImme(v1))
                                break;
                            if (v0.CompareTo(v1) != 0)
                                break;
                            if (v2.CompareTo(v3) != 0)
                                break;
                            isupanddown0EdgeEqual = true;
                            break;
                        }
                }
                break;
            }
            if (isupanddown0EdgeEqual)
                return true;
            //item加减运算等于Inc、DInc、Dec运算。
            var incValue0 = this.GetIncValue(unit0);
            var incValue1 = this.GetIncValue(unit1);
            if (incValue0 != null && incValue1 != null)
            {
                if (incValue0.CompareTo(incValue1) == 0)
                    return true;
            }
            // The D forms make a separate family: INCD, DECD and DINCDSTOP are matched only with
            // each other, never with INC or DEC.
            incValue0 = this.GetDIncValue(unit0);
            incValue1 = this.GetDIncValue(unit1);
            if (incValue0 != null && incValue1 != null)
            {
                if (incValue0.CompareTo(incValue1) == 0)
                    return true;
            }
            // Decrements mirror the increments: INC with constant -1, DEC with constant 1 and
            // DECDSTOP match when their first operands are equal.
            var decValue0 = this.GetDecValue(unit0);
            var decValue1 = this.GetDecValue(unit1);
            if (decValue0 != null && decValue1 != null)
            {
                if (decValue0.CompareTo(decValue1) == 0)
                    return true;
            }
            decValue0 = this.GetDDecValue(unit0);
            decValue1 = this.GetDDecValue(unit1);
            if (decValue0 != null && decValue1 != null)
            {
                if (decValue0.CompareTo(decValue1) == 0)
                    return true;
            }
            {
                // Strict check: with no rule matched, the units must have the same type, the same
                // operand count and equal operands in order.
                System.Nullable<Draverio.Common.Programs.Ladders.Enum_ILadUnitType> type0 = unit0.Type?.E;
                System.Nullable<Draverio.Common.Programs.Ladders.Enum_ILadUnitType> type1 = unit1.Type?.E;
                if (type0 != type1)
                    return false;
            }
            if (unit0.Count != unit1.Count)
                return false;
            for (int i = 0; i < unit0.Count; i++)
            {
                var v0 = unit0[i];
                var v1 = unit1[i];
                // A null operand fails the check even when the other side's operand is null too.
                if (v0 == null)
                    return false;
                if (v1 == null)
                    return false;
                if (v0.CompareTo(v1) != 0)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Only X and Y (the device's inputs and outputs) can be refreshed immediately. A null value
        /// or a value without a store counts as not immediate.
        /// </summary>
        public bool CanImme(Draverio.Common.Programs.Ladders.ILadVal v)
        {
            var bas = v?.Store?.Bas?.E;
            if (bas == Draverio.Common.Programs.Values.Enum_IValBaseType.X || bas == Draverio.Common.Programs.Values.Enum_IValBaseType.Y)
                return true;
            return false;
        }
        /// <summary>
        /// 如果是item+x形式，则返回item属性，其他情况返回null。
        /// </summary>
        public Draverio.Common.Programs.Ladders.ILadVal GetIncValue(Draverio.Common.Programs.Ladders.ILadUnit unit)
        {
            // A null unit or a null type reaches no case and returns null.
            var type = unit?.Type?.E;
            switch (type)
            {
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.INC:
                    {
                        // INC counts only when its second operand is the constant 1. INC D0 1
                        // returns D0, while INC D0 2 or a non-constant step returns null.
                        var v0 = unit[0];
                        var v1 = unit[1];
                        if (v1 == null)
                            return null;
                        if (!v1.IsConst)
                            return null;
                        if (v1.GetInt() != 1)
                            return null;
                        return v0;
                    }
                // DEC with constant -1 is taken as the same one-step increase, so it also returns
                // its first operand.
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DEC:
                    {
                        var v0 = unit[0];
                        var v1 = unit[1];
                        if (v1 == null)
                            return null;
                        if (!v1.IsConst)
                            return null;
                        if (v1.GetInt() != -1)
                            return null;
                        return v0;
                    }
                // INCDSTOP is not checked for a step operand. Its first operand is returned as is,
                // and it may be null.
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.INCDSTOP:
                    return unit[0];
            }
            return null;
        }
        /// <summary>
        /// 如果是item+x形式，则返回item属性，其他情况返回null。
        /// </summary>
        public Draverio.Common.Programs.Ladders.ILadVal GetDIncValue(Draverio.Common.Programs.Ladders.ILadUnit unit)
        {
            var type = unit?.Type?.E;
            switch (type)
            {
                // Same rule as GetIncValue for the D family: INCD with constant 1, DECD with
                // constant -1, or DINCDSTOP.
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.INCD:
                    {
                        var v0 = unit[0];
                        var v1 = unit[1];
                        if (v1 == null)
                            return null;
                        if (!v1.IsConst)
                            return null;
                        if (v1.GetInt() != 1)
                            return null;
                        return v0;
                    }
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DECD:
                    {
                        var v0 = unit[0];
                        var v1 = unit[1];
                        if (v1 == null)
                            return null;
                        if (!v1.IsConst)
                            return null;
                        if (v1.GetInt() != -1)
                            return null;
                        return v0;
                    }
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DINCDSTOP:
                    return unit[0];
            }
            return null;
        }
        /// <summary>
        /// 如果是item-x形式，则返回item属性，其他情况返回null。
        /// </summary>
        public Draverio.Common.Programs.Ladders.ILadVal GetDecValue(Draverio.Common.Programs.Ladders.ILadUnit unit)
        {
            var type = unit?.Type?.E;
            switch (type)
            {
                // The signs are reversed from GetIncValue: INC with constant -1 and DEC with
                // constant 1 both count as a one-step decrease.
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.INC:
                    {
                        var v0 = unit[0];
                        var v1 = unit[1];
                        if (v1 == null)
                            return null;
                        if (!v1.IsConst)
                            return null;
                        if (v1.GetInt() != -1)
                            return null;
                        return v0;
                    }
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DEC:
                    {
                        var v0 = unit[0];
                        var v1 = unit[1];
                        if (v1 == null)
                            return null;
                        if (!v1.IsConst)
                            return null;
                        if (v1.GetInt() != 1)
                            return null;
                        return v0;
                    }
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DECDSTOP:
                    return unit[0];
            }
            return null;
        }
        /// <summary>
        /// 如果是item-x形式，则返回item属性，其他情况返回null。
        /// </summary>
        public Draverio.Common.Programs.Ladders.ILadVal GetDDecValue(Draverio.Common.Programs.Ladders.ILadUnit unit)
        {
            var type = unit?.Type?.E;
            switch (type)
            {
                // The D-family form of GetDecValue: INCD with constant -1, DECD with constant 1,
                // or DDECDSTOP.
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.INCD:
                    {
                        var v0 = unit[0];
                        var v1 = unit[1];
                        if (v1 == null)
                            return null;
                        if (!v1.IsConst)
                            return null;
                        if (v1.GetInt() != -1)
                            return null;
                        return v0;
                    }
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DECD:
                    {
                        var v0 = unit[0];
                        var v1 = unit[1];
                        if (v1 == null)
                            return null;
                        if (!v1.IsConst)
                            return null;
                        if (v1.GetInt() != 1)
                            return null;
                        return v0;
                    }
                case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.DDECDSTOP:
                    return unit[0];
            }
            return null;
        }
    }
}
