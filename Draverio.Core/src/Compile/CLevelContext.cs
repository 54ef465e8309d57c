/*
 * Wraps one Enum_ICLevelContext value, fixed at construction and exposed read-only through E.
 */
using Draverio.Common.Compile;

namespace Draverio.Core.Compile
{
    public class CLevelContext : ICLevelContext
    {
        private Enum_ICLevelContext e;
        public CLevelContext(Enum_ICLevelContext _e)
        {
            this.e = _e;
        }

        public Enum_ICLevelContext E { get { return this.e; } }
    }
}
