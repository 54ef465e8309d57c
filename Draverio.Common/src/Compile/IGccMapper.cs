/*
 * Holds name-to-address dictionaries and a list of string attributes that are loaded from and
 * saved to a map file. It answers address lookups by name or by IValStore and writes linker-script
 * files for sections and memory.
 */
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;

namespace Draverio.Common.Compile
{
    public interface IGccMapper : IDisposable
    {
        /// <summary>
        /// Addrs and Allocs are dictionaries keyed by name, so each name maps to one address; the
        /// properties are get-only but their contents can change.
        /// </summary>
        IDictionary<string, uint> Addrs { get; }
        IDictionary<string, uint> Allocs { get; }
        IList<string> SAttrs { get; }
        bool IsSupported { get; }
        bool KeepDownF { get; set; }

        void LoadMap(string mapfile);
        void SaveMap(string mapfile);
        uint GetAddress(string name);
        uint GetAddress(IValStore vs);
        void SaveAuxiliaries();
        void SaveSectionLd(string srcname, string ldfile, uint bssaddress);
        /// <summary>
        /// Adds a machineend address to the bssaddress that the shorter overload takes.
        /// </summary>
        void SaveSectionLd(string srcname, string ldfile, uint bssaddress, uint machineend);
        void SaveMemLd(string srcfile, string ldfile, Enum_MemLdFlag flag);
        void LatestProvideLd();
    }

    /// <summary>
    /// None is 0 and LimitedRAMInReservedForLadder is 1; the value is passed to SaveMemLd.
    /// </summary>
    public enum Enum_MemLdFlag
    {
        None,
        LimitedRAMInReservedForLadder,
    }
}
