/*
 * Describes a range operand of a ladder unit by two operand positions: DI for the start operand
 * and NI for the count operand. NC is a settable fallback count. GetOccupiedCount reads both
 * operands from a given unit and scales the element count by how the start operand is stored.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.Programs.Ladders
{
    /// <summary>下标范围信息。</summary>
    public class LadValRangeInfo : ILadValRangeInfo
    {
        /// <summary>上级单元类型。</summary>
        private ILadUnitType parent;

        /// <summary>起点下标。</summary>
        private int di;

        /// <summary>终点下标。</summary>
        private int ni;

        /// <summary>数量。</summary>
        private int nc;

        /// <summary>构建初始状态。</summary>
        public LadValRangeInfo(ILadUnitType _parent, int _di, int _ni)
        {
            parent = _parent;
            di = _di;
            ni = _ni;
            nc = 0;
        }

        /// <summary>上级单元类型。</summary>
        public ILadUnitType Parent
        {
            get { return parent; }
        }

        /// <summary>起点下标。</summary>
        public int DI
        {
            get { return di; }
        }

        /// <summary>终点下标。</summary>
        public int NI
        {
            get { return ni; }
        }

        /// <summary>数量。</summary>
        public int NC
        {
            get { return nc; }
            set { nc = value; }
        }

        /// <summary>得到实体占用的数量。</summary>
        public int GetOccupiedCount(ILadUnit unit)
        {
            ILadVal vald = unit[DI];
            ILadVal valn = unit[NI];
            // NC is used unless the count operand is a constant, in which case the constant's
            // integer value replaces it.
            int xnc = NC;
            if (valn != null && valn.IsConst)
            {
                xnc = valn.GetInt();
            }
            // A start operand with no storage occupies nothing.
            if (vald?.Store == null)
            {
                return 0;
            }
            // 这里考虑到了位图上的处理!
            if (vald.Store.Bas.E != Enum_IValBaseType.CV ||
                vald.Store.Idx < 200)  // MB0.0的特殊判断!
            {
                // The bit offset in Arg is added to the count, then the sum is shifted right by 4.
                // Example: Arg 3 with count 20 gives 23 >> 4 = 1.
                if (vald.IsWordBit)  // 单个按位
                {
                    xnc += vald.Store.Arg;
                    xnc >>= 4;
                }
                else if (vald.IsBitWord)   // 成组按位
                {
                    // Example: Arg 8 with count 5 gives 40.
                    xnc *= vald.Store.Arg;
                }
                else if (vald.Store.Dat.SizeOf > 2)   // 成组存储
                {
                    // The count is scaled by SizeOf / 2. Example: SizeOf 4 with count 5 gives 10.
                    // Sizes of 2 or less keep the count unchanged.
                    xnc *= vald.Store.Dat.SizeOf / 2;
                }
            }
            // For a CV base with an index of 200 or more, none of the scaling above applies and
            // the raw count is returned.
            return xnc;
        }
    }
}
