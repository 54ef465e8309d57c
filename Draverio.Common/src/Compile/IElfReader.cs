/*
 * Reads the named memory addresses and a Version from an ELF file given by path.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.Compile
{
    public interface IElfReader
    {
        IList<IElfMemAddress> GetMemAddresses(string filename);
        Version GetVersion(string filename);
    }
}
