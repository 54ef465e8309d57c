using Draverio.Common.Programs.Converts.Logics;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;

namespace Draverio.Core.Programs.Converts.Logics
{
    /// <summary>
    /// 逻辑核心: the program whose nets are converted one LogicNet at a time. A net without a type
    /// of its own takes the program's type from here.
    /// </summary>
    public class LogicCore : ILogicCore
    {
        private ILad lad;
        private IStl stl;
        private IFbd fbd;

        public LogicCore(ILad _lad)
        {
            lad = _lad;
            stl = _lad?.Stl;
            fbd = _lad?.Fbd;
        }

        public void Dispose()
        {
            lad = null;
            stl = null;
            fbd = null;
        }

        public Enum_ProgramType ProgramType => lad.ProgType;

        public ILad Lad { get => lad; set => lad = value; }

        public IStl Stl { get => stl; set => stl = value; }

        public IFbd Fbd { get => fbd; set => fbd = value; }

        /// <summary>
        /// The first error left on one of the program's nets by its last conversion, or null.
        /// </summary>
        public ILogicError Error
        {
            get
            {
                for (int i = 0; lad != null && i < lad.Count; i++)
                {
                    if (lad[i]?.LogicError != null)
                        return lad[i].LogicError;
                }
                return null;
            }
        }
    }
}
