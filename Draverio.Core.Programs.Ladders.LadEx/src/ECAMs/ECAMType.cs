/*
 * Wraps one Enum_ECAMType value, fixed at construction and exposed read-only through E.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    public partial class ECAMType
    {
        public ECAMType(Enum_ECAMType _e)
        {
            e = _e;
        }
    }

    public partial class ECAMType
    {
        private Enum_ECAMType e;
    }

    public partial class ECAMType
    {
        public Enum_ECAMType E { get { return e; } }
    }
}
