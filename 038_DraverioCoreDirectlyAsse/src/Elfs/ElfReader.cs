using Draverio.Common.Compile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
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
        /// The symbols of the file's .symtab, each named from .strtab; empty when the file has no
        /// symbol table.
        /// </summary>
        public IList<IElfMemAddress> GetMemAddresses(string filename)
        {
            List<IElfMemAddress> list = new List<IElfMemAddress>();
            ElfFile elf = new ElfFile(filename);
            ElfStream symtab = elf.GetStream(".symtab");
            ElfStream strtab = elf.GetStream(".strtab");
            if (symtab == null || strtab == null) return list;
            byte[] strs = strtab.ToArray();
            BinaryReader reader = new BinaryReader(symtab);
            // Elf32_Sym: st_name, st_value, st_size (4 bytes each), st_info, st_other, st_shndx.
            while (symtab.Length - symtab.Position >= 16)
            {
                int name = (int)reader.ReadUInt32();
                uint value = reader.ReadUInt32();
                uint size = reader.ReadUInt32();
                reader.ReadUInt32();
                int end = name;
                while (end < strs.Length && strs[end] != 0) end++;
                string sname = name < strs.Length ? Encoding.ASCII.GetString(strs, name, end - name) : string.Empty;
                list.Add(new ElfMemAddress(sname, value, size));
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
