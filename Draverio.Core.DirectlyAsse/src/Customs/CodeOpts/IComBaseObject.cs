/*
 * Describes one item by its index, the registers and addresses it uses, a jump target and a jump
 * prepared size.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Customs.CodeOpts
{
    public interface IComBaseObject
    {
        int Index { get; }
        IEnumerable<String> UsedRegisters { get; }
        IEnumerable<uint> UsedAddresses { get; }
        IComBaseObject JumpTo { get; }
        int JumpPreparedSize { get; }
    }
}
