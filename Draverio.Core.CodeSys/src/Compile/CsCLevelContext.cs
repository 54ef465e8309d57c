/*
 * Records which kind of block Enter opened, so Leave can close it with ");" or with "}".
 */
using Draverio.Common.Compile;

namespace Draverio.Core.CodeSys.Compile
{
    public class CsCLevelContext : ICLevelContext
    {
        public CsCLevelContext(Enum_ICLevelContext _e)
        {
            e = _e;
        }

        private Enum_ICLevelContext e;

        public Enum_ICLevelContext E
        {
            get { return e; }
        }
    }
}
