/*
 * Fixes the ST block variable stack transfer to STR, passing the local offset through and leaving
 * size and condition at their defaults.
 */
using Draverio.Common.Programs.STs;
using System;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DASaveLocalST : DAOperLocalST
    {
        public DASaveLocalST(String _register, IStBlockVariable _local, Int32 _localoffset, Int32 _spi)
            : base(_register, _local, _localoffset, _spi, Enum_DAThumb.STR)
        {
        }
    }
}
