/*
 * Immutable struct wrapping an Enum_LinkStatus value; ToString gives the enum member name, and a
 * default instance holds the enum's zero value.
 */
using Draverio.Common.MotionControls.Bus;

namespace Draverio.Core.MotionControls.Bus
{
    public struct LinkStatus : ILinkStatus
    {
        Enum_LinkStatus e;

        public LinkStatus(Enum_LinkStatus _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            return e.ToString();
        }

        public Enum_LinkStatus E { get { return e; } }
    }
}
