/*
 * Records which unique IOMapped models are assigned and answers whether a model is taken, either
 * directly or because an assigned model of a related port category already uses the same index.
 * ExchangeModel swaps one recorded model for another, IsAssigned reads the record, and Reset
 * empties it. Models of other types, or with IsUnique false, are never recorded and never reported
 * as assigned.
 */
using Draverio.Common.MotionControls.Hardwares;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.MotionControls.Hardwares
{
    public class IOMappedAssigned : IIOMappedAssigned
    {
        /// <summary>
        /// Holds only IOMapped models whose IsUnique was true when added, and the Contains check in
        /// ExchangeModel keeps duplicates out.
        /// </summary>
        private List<IOMapped> assigneds = new List<IOMapped>();

        /// <summary>
        /// Removes _old before adding _new, so passing the same model as both leaves it recorded.
        /// Either argument may be null or of another type, and is then skipped.
        /// </summary>
        public void ExchangeModel(IIOMapped _old, IIOMapped _new)
        {
            if (_old is IOMapped)
            {
                var m = (IOMapped)_old;
                if (m.IsUnique && assigneds.Contains(m))
                {
                    assigneds.Remove(m);
                }
            }
            if (_new is IOMapped)
            {
                var m = (IOMapped)_new;
                if (m.IsUnique && !assigneds.Contains(m))
                {
                    assigneds.Add(m);
                }
            }
        }

        public bool IsAssigned(IIOMapped _model)
        {
            if (!(_model is IOMapped)) return false;
            var m = (IOMapped)_model;

            if (!m.IsUnique) return false;

            if (assigneds.Contains(m)) return true;

            // The three P-port categories, when they have an Index2, clash with any assigned
            // BPortPerIndex whose Index1 equals that Index2. The BPortPerIndex branch below checks
            // the same pair from the other side.
            if (m.Category.E == Enum_SupportedCategory.PPortPerIndexValueSet
                || m.Category.E == Enum_SupportedCategory.PPortPerIndex0
                || m.Category.E == Enum_SupportedCategory.PPortBitSet)
            {
                if (m.Index2 != null)
                {
                    foreach (var c in assigneds.Where(_m => _m.Category.E == Enum_SupportedCategory.BPortPerIndex))
                    {
                        if (c.Index1 == m.Index2) return true;
                    }
                }
            }
            // PPortPerIndex0 shares Index1 values with CPortBytePerIndex, and PPortBitSet shares
            // them with CPortBitPerIndexByteAccess. Each pairing is checked from both sides.
            if (m.Category.E == Enum_SupportedCategory.PPortPerIndex0)
            {
                foreach (var c in assigneds.Where(_m => _m.Category.E == Enum_SupportedCategory.PPortPerIndex0
                                                     || _m.Category.E == Enum_SupportedCategory.CPortBytePerIndex))
                {
                    if (c.Index1 == m.Index1) return true;
                }
            }
            if (m.Category.E == Enum_SupportedCategory.PPortBitSet)
            {
                foreach (var c in assigneds.Where(_m => _m.Category.E == Enum_SupportedCategory.PPortBitSet
                                                     || _m.Category.E == Enum_SupportedCategory.CPortBitPerIndexByteAccess))
                {
                    if (c.Index1 == m.Index1) return true;
                }
            }
            if (m.Category.E == Enum_SupportedCategory.CPortBitPerIndexByteAccess)
            {
                foreach (var c in assigneds.Where(_m => _m.Category.E == Enum_SupportedCategory.PPortBitSet))
                {
                    if (c.Index1 == m.Index1) return true;
                }
            }
            if (m.Category.E == Enum_SupportedCategory.CPortBytePerIndex)
            {
                foreach (var c in assigneds.Where(_m => _m.Category.E == Enum_SupportedCategory.PPortPerIndex0))
                {
                    if (c.Index1 == m.Index1) return true;
                }
            }
            // For example, if a PPortBitSet model whose Index2 is 3 is recorded, a BPortPerIndex
            // model whose Index1 is 3 reports true.
            if (m.Category.E == Enum_SupportedCategory.BPortPerIndex)
            {
                foreach (var c in assigneds.Where(_m => (_m.Category.E == Enum_SupportedCategory.PPortPerIndex0
                                                      || _m.Category.E == Enum_SupportedCategory.PPortBitSet
                                                      || _m.Category.E == Enum_SupportedCategory.PPortPerIndexValueSet)
                                                     && _m.Index2 != null))
                {
                    if (c.Index2 == m.Index1) return true;
                }
            }

            return false;

        }

        public void Reset()
        {
            assigneds.Clear();
        }
    }
}
