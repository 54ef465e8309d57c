/*
 * An implementer yields its DARV32Inst items as a sequence through Subs.
 */
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.RISCV32.Assemblies
{
    public interface IDARV32InstList
    {
        IEnumerable<DARV32Inst> Subs();
    }
}
