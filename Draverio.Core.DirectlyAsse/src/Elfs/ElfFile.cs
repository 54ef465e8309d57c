using System;
using System.Collections.Generic;
using System.IO;
using ELFSharp.ELF;
using ELFSharp.ELF.Sections;

namespace Draverio.Core.DirectlyAsse.Elfs
{
    /// <summary>
    /// An ELF32 executable (little-endian, as the compiler writes it for the controller) held in
    /// memory: its sections, found through ELFSharp, can be read and changed in place through
    /// streams, and Save writes the whole file back.
    /// </summary>
    public class ElfFile : IDisposable
    {
        private readonly string filename;
        private readonly byte[] data;
        private readonly Dictionary<string, KeyValuePair<int, int>> sections = new Dictionary<string, KeyValuePair<int, int>>();

        public ElfFile(string _filename)
        {
            filename = _filename;
            data = File.ReadAllBytes(_filename);
            ELF<uint> elf;
            if (!ELFReader.TryLoad<uint>(new MemoryStream(data, false), true, out elf) || elf.Endianess != ELFSharp.Endianess.LittleEndian)
                throw new InvalidDataException(string.Format("{0} is not a little-endian ELF32 file.", _filename));
            using (elf)
            {
                foreach (Section<uint> section in elf.Sections)
                {
                    // SHT_NOBITS sections (.bss) take no room in the file.
                    int size = section.Type == SectionType.NoBits ? 0 : (int)section.Size;
                    // A file without a section name table gives its sections no name.
                    string name = section.Name ?? string.Empty;
                    if (!sections.ContainsKey(name))
                        sections.Add(name, new KeyValuePair<int, int>((int)section.Offset, size));
                }
            }
        }

        /// <summary>
        /// The named section's bytes, or null when the file has no such section.
        /// </summary>
        public ElfStream GetStream(string section)
        {
            KeyValuePair<int, int> s;
            if (!sections.TryGetValue(section, out s))
                return null;
            return new ElfStream(data, s.Key, s.Value);
        }

        /// <summary>
        /// The whole file; positions are file offsets.
        /// </summary>
        public ElfStream GetStream()
        {
            return new ElfStream(data, 0, data.Length);
        }

        public void Save()
        {
            File.WriteAllBytes(filename, data);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A part of an ELF file's bytes; writes change the file's copy in memory. FileOffset is
    /// where the part starts in the file.
    /// </summary>
    public class ElfStream : MemoryStream
    {
        public ElfStream(byte[] data, int offset, int count) : base(data, offset, count, true)
        {
            FileOffset = offset;
        }

        public int FileOffset { get; private set; }
    }
}
