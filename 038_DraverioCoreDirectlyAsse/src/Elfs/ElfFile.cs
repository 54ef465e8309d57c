using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Draverio.Core.DirectlyAsse.Elfs
{
    /// <summary>
    /// An ELF32 executable (little-endian, as the compiler writes it for the controller) held in
    /// memory: its sections can be read and changed in place through streams, and Save writes the
    /// whole file back.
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
            if (data.Length < 0x34 || data[0] != 0x7f || data[1] != (byte)'E' || data[2] != (byte)'L' || data[3] != (byte)'F' || data[4] != 1 || data[5] != 1)
                throw new InvalidDataException(string.Format("{0} is not a little-endian ELF32 file.", _filename));

            int shoff = (int)BitConverter.ToUInt32(data, 0x20);
            int shentsize = BitConverter.ToUInt16(data, 0x2e);
            int shnum = BitConverter.ToUInt16(data, 0x30);
            int shstrndx = BitConverter.ToUInt16(data, 0x32);
            if (shoff == 0 || shnum == 0 || shstrndx >= shnum)
                return;
            int strtab = (int)BitConverter.ToUInt32(data, shoff + shstrndx * shentsize + 16);
            for (int i = 0; i < shnum; i++)
            {
                int sh = shoff + i * shentsize;
                int name = (int)BitConverter.ToUInt32(data, sh);
                int type = (int)BitConverter.ToUInt32(data, sh + 4);
                int offset = (int)BitConverter.ToUInt32(data, sh + 16);
                int size = (int)BitConverter.ToUInt32(data, sh + 20);
                // SHT_NOBITS sections (.bss) take no room in the file.
                if (type == 8)
                    size = 0;
                int end = strtab + name;
                while (end < data.Length && data[end] != 0)
                    end++;
                string sname = Encoding.ASCII.GetString(data, strtab + name, end - strtab - name);
                if (!sections.ContainsKey(sname))
                    sections.Add(sname, new KeyValuePair<int, int>(offset, size));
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
