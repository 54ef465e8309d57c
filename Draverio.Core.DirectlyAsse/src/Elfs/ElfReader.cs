using Draverio.Common.Compile;
using System;
using System.Collections.Generic;
using System.IO;
using ELFSharp.ELF;
using ELFSharp.ELF.Sections;
using Version = Draverio.Common.Version;

namespace Draverio.Core.DirectlyAsse.Elfs
{
    /// <summary>
    /// Reads a controller image (ELF32, little-endian) for the compile system's address table
    /// (CompileSystem.ElfReader, which GccMapper.LoadElf uses).
    /// </summary>
    public class ElfReader : IElfReader
    {
        /// <summary>
        /// The symbols of the file's .symtab, read through ELFSharp; empty when the file has no
        /// symbol table.
        /// </summary>
        public IList<IElfMemAddress> GetMemAddresses(string filename)
        {
            List<IElfMemAddress> list = new List<IElfMemAddress>();
            using (ELF<uint> elf = ELFReader.Load<uint>(filename))
            {
                SymbolTable<uint> symtab;
                Section<uint> section;
                if (!elf.TryGetSection(".symtab", out section) || (symtab = section as SymbolTable<uint>) == null) return list;
                foreach (SymbolEntry<uint> entry in symtab.Entries)
                {
                    list.Add(new ElfMemAddress(entry.Name ?? string.Empty, entry.Value, entry.Size));
                }
            }
            return list;
        }

        /// <summary>
        /// The image holds no version field that the code names; the compiler library keeps each
        /// image as Compiler\plc\bin\&lt;version&gt;\&lt;device&gt;\execute.elf, so the version is
        /// that folder's name (0.0.0 when it is none).
        /// </summary>
        public Version GetVersion(string filename)
        {
            string folder = Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(filename))));
            try
            {
                return Version.Parse(folder);
            }
            catch (Exception)
            {
                return new Version();
            }
        }

        class ElfMemAddress : IElfMemAddress
        {
            public ElfMemAddress(string name, uint address, uint size)
            {
                Name = name;
                Address = address;
                Size = size;
            }

            public string Name { get; }
            public uint Address { get; }
            public uint Size { get; }
        }
    }
}
