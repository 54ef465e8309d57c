/*
 * Wraps one Enum_ECAMUnit value, fixed at construction and exposed read-only through E.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    public partial class ECAMUnit
    {
        public ECAMUnit(Enum_ECAMUnit _e)
        {
            e = _e;
        }
    }

    public partial class ECAMUnit
    {
        private Enum_ECAMUnit e;
    }

    public partial class ECAMUnit
    {
        public Enum_ECAMUnit E { get { return e; } }
    }
}
