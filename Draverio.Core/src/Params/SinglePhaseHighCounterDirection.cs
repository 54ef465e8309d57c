/*
 * Wraps one counting-direction enum value so that it can be listed and shown. ToString returns the
 * localized text for RisingEdge, FallingEdge and BothEdge, and the default object text for any
 * other value. E exposes the wrapped value, which the counter compares when reading headers and
 * system words.
 */
using Draverio.Common.Params;

namespace Draverio.Core.Params
{
    // 計数方向
    public class SinglePhaseHighCounterDirection : ISinglePhaseHighCounterDirection
    {
        private Enum_SinglePhaseHighCounterDirection e;
        public SinglePhaseHighCounterDirection( Enum_SinglePhaseHighCounterDirection _e )
        {
            e = _e;
        }
        public override string ToString()
        {
            switch( e )
            {
            case Enum_SinglePhaseHighCounterDirection.RisingEdge: return Draverio.Common.Properties.Resources.CounterMode_RisingEdge;
            case Enum_SinglePhaseHighCounterDirection.FallingEdge: return Draverio.Common.Properties.Resources.CounterMode_FallingEdge;
            case Enum_SinglePhaseHighCounterDirection.BothEdge: return Draverio.Common.Properties.Resources.CounterMode_BothEdge;
            default: return base.ToString();
            }
        }
        public Enum_SinglePhaseHighCounterDirection E { get { return e; } }
    }
}
