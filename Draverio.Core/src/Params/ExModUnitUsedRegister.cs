/*
 * Describes the block of registers an expansion module occupies, derived from the module's
 * position. The inputs are a base register type, a per-module stride (factor), a starting offset
 * and a block length; start and end indices and their text forms are computed on demand for the
 * unit passed in.
 */
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Params
{
    public class ExModUnitUsedRegister : IExModUnitUsedRegister
    {
        private IValBaseType bas;
        private int offset;
        private int factor;
        private int count;

        public ExModUnitUsedRegister(IValBaseType _bas, int _offset, int _factor, int _count)
        {
            this.bas = _bas;
            this.offset = _offset;
            this.factor = _factor;
            this.count = _count;
        }

        public IValBaseType Bas => bas;

        public int Offset => offset;

        public int Factor => factor;

        public int Count => count;

        /// <summary>
        /// The position is the unit ID, lowered by one when the unit's parent has mini IO, so
        /// unit.Parent must be set. Example: ID 3 with mini IO, factor 10, offset 100 and count 4
        /// gives index 2, start 120 and end 123.
        /// </summary>
        public int GetFactorIndex(IExModUnit unit) => unit.ID - (unit.Parent.HasMiniIO ? 1 : 0);

        public int GetStartIndex(IExModUnit unit) => GetFactorIndex(unit) * factor + offset;

        public int GetEndIndex(IExModUnit unit) => GetFactorIndex(unit) * factor + offset + count - 1;

        public string GetStartText(IExModUnit unit) => string.Format("{0}{1}", bas.E, bas.I2S(GetStartIndex(unit)));

        public string GetEndText(IExModUnit unit) => string.Format("{0}{1}", bas.E, bas.I2S(GetEndIndex(unit)));
    }
}
