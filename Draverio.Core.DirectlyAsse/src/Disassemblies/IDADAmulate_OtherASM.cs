/*
 * Defines an object that can be cloned, moved to an index within an entry, and asked for the
 * actions of count items from start. It can also build one result from those actions into a memory
 * stream for a net, reporting success as bool.
 */
using Draverio.Common.Compile.DirectlyAsse;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.Programs.Ladders;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Disassemblies
{
    public interface IDADAmulate_OtherASM
    {
        IDADAmulate_OtherASM Clone();
        void MoveTo(IDADEntry_OtherASM entry, int index);
        List<DADAmulateAction> Amulate(IDADEntry_OtherASM entry, int start, int count);
        bool BuildOne(DALadDisasmUnit dasm_unit, DADMemoryStream ms, IDADEntry_OtherASM entry, LadNet net, IList<DADAmulateAction> actions);
    }
}
