/*
 * Holds an occupied ladder unit and optionally one of its values; when built from a value, the
 * unit is that value's Parent.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    public class DAGlobalOccupied
    {
        private ILadUnit unit;
        private ILadVal val;

        public DAGlobalOccupied(ILadUnit _unit)
        {
            unit = _unit;
            val = null;
        }
        public DAGlobalOccupied(ILadVal _val)
        {
            unit = _val?.Parent;
            val = _val;
        }

        public ILadUnit Unit => unit;
        public ILadVal Val => val;
    }
}
