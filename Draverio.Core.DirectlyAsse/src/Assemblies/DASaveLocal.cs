/*
 * Fixes the ladder local stack transfer to STR, keeping the default size and no condition.
 */
using Draverio.Common.Programs.Ladders;
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DASaveLocal : DAOperLocal
    {
        public DASaveLocal(String _register, ILadLocalVal _local, Int32 _spi)
            : base(_register, _local, _spi, Enum_DAThumb.STR)
        {
        }
    }
}
