using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Draverio.Common.Files.Serializes;

namespace Draverio.Common.Files
{
    /// <summary>
    /// Reads and writes the formatted (binary) project and library files. A file holds a FileHeader,
    /// the table of its sections (FileHeaderEnumerable), the section headers, their strings and a
    /// free memory area. Saving: SaveReset, AllocHeader and fill each header, AllocHeaderString,
    /// FreeWriter, then SaveFile. Loading: LoadReset, LoadFile, then GetHeader from
    /// FileHeader.lpProject and GetString, FreeReader. The state is shared by all callers.
    /// </summary>
    public static class FileFormat
    {
        [Flags]
        public enum Flags
        {
            Default = 0,
            GB18030 = 1,
            NotGB18030 = 2,
            ONLY_HEADER = 4,
            Compact = 8,
            Other = 16,
            Variables = 32,
            Type_LibraryAssemblyBin = 64,
        }

        /// <summary>
        /// The first int of every formatted file.
        /// </summary>
        const int Magic = 0x49495243;

        static Flags flags;
        static FileHeader fileheader = new FileHeader();
        static FileVersion fileversion;
        static readonly List<LocatedFileHeader> savedheaders = new List<LocatedFileHeader>();
        static readonly Dictionary<int, int> headersizes = new Dictionary<int, int>();
        static int headerslength;
        static MemoryStream strings = new MemoryStream();
        static MemoryStream free = new MemoryStream();
        static byte[] headers = new byte[0];

        static FileFormat()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// The version the files are saved in: the application's.
        /// </summary>
        public static FileVersion GenerateVersion
        {
            get { return new FileVersion(App.Version_App.Ver_Main, App.Version_App.Ver_Sub, App.Version_App.Ver_Modify); }
        }

        /// <summary>
        /// The lowest version that reads an SR3 file saved now, and why.
        /// </summary>
        public static FileVersion MinorSupportVersionSR3 => GenerateVersion;
        public static string MinorSupportReasonSR3 => string.Empty;

        /// <summary>
        /// The version of the file loaded last, or GenerateVersion while saving.
        /// </summary>
        public static FileVersion FileVersion => fileversion ?? GenerateVersion;

        public static FileHeader FileHeader => fileheader;

        public static bool IsCalnoRioIIFormattedFile { get; private set; }

        public static BinaryWriter FreeWriter { get; private set; } = new BinaryWriter(free);
        public static BinaryReader FreeReader { get; private set; } = new BinaryReader(new MemoryStream());

        static Encoding StringEncoding
        {
            get { return (flags & Flags.NotGB18030) != 0 ? Encoding.Default : Encoding.GetEncoding("GB18030"); }
        }

        public static void SaveReset(Flags _flags)
        {
            flags = _flags;
            fileversion = GenerateVersion;
            fileheader = new FileHeader();
            savedheaders.Clear();
            headersizes.Clear();
            headerslength = 0;
            strings = new MemoryStream();
            free = new MemoryStream();
            FreeWriter = new BinaryWriter(free);
        }

        /// <summary>
        /// Allocates the newest header of the type. A size of -1 takes the header's own size; a
        /// header with an open-ended array gets the rest of the size for it.
        /// </summary>
        public static LocatedFileHeader AllocHeader(FileHeaderTypes type, int size = -1)
        {
            var header = new FileHeaderInfo(type).CreateExpectedHeader(GenerateVersion);
            if (header == null) return new LocatedFileHeader(null, -1);
            header.HeaderSize = size >= 0 ? size : header.MaxHeaderSize;
            var located = new LocatedFileHeader(header, headerslength);
            headerslength += header.HeaderSize;
            savedheaders.Add(located);
            return located;
        }

        /// <summary>
        /// Stores the text and hands its pointer to the header's string slot id.
        /// </summary>
        public static void AllocHeaderString(IFileHeader header, int id, string text)
        {
            var bytes = StringEncoding.GetBytes(text ?? string.Empty);
            int sp = (int)strings.Length;
            strings.Position = sp;
            strings.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            strings.Write(bytes, 0, bytes.Length);
            header.SetStrPtr(id, sp);
        }

        /// <summary>
        /// Hands the current position of FreeWriter to the header's free memory slot id.
        /// </summary>
        public static void AllocFreeMemory(IFileHeader header, int id)
        {
            header.SetFreePtr(id, (int)free.Position);
        }

        /// <summary>
        /// Writes the file; with no file name it goes to a temporary file. Returns the file name.
        /// </summary>
        public static string SaveFile(string filename)
        {
            if (filename == null) filename = Path.GetTempFileName();
            var table = new FileHeaderEnumerable();
            table.HeaderSize = savedheaders.Count * 8;
            var area = new byte[headerslength];
            var handle = GCHandle.Alloc(area, GCHandleType.Pinned);
            try
            {
                for (int i = 0; i < savedheaders.Count; i++)
                {
                    var located = savedheaders[i];
                    located.Header.Save(handle.AddrOfPinnedObject() + located.LPHeader);
                    table.dwData[i * 2] = located.LPHeader;
                    table.dwData[i * 2 + 1] = located.Header.HeaderSize;
                }
            }
            finally
            {
                handle.Free();
            }
            fileheader.dwMagic = Magic;
            fileheader.stFileVersion = GenerateVersion;
            fileheader.dwFlags = (int)flags;
            fileheader.dwHeadersCount = savedheaders.Count;
            fileheader.dwHeadersSize = headerslength;
            fileheader.dwStringsSize = (int)strings.Length;
            fileheader.dwFreeSize = (int)free.Length;
            using (var stream = File.Create(filename))
            {
                stream.Write(ToBytes(fileheader), 0, fileheader.HeaderSize);
                stream.Write(ToBytes(table), 0, table.HeaderSize);
                stream.Write(area, 0, area.Length);
                strings.WriteTo(stream);
                free.WriteTo(stream);
            }
            return filename;
        }

        public static void LoadReset(Flags _flags)
        {
            flags = _flags;
            fileheader = new FileHeader();
            headersizes.Clear();
            headers = new byte[0];
            strings = new MemoryStream();
            FreeReader = new BinaryReader(new MemoryStream());
            IsCalnoRioIIFormattedFile = false;
        }

        /// <summary>
        /// Reads the file. False when it can't be read; IsCalnoRioIIFormattedFile tells whether it
        /// is a formatted file.
        /// </summary>
        public static bool LoadFile(ref string filename)
        {
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename)) return false;
            var data = File.ReadAllBytes(filename);
            var header = new FileHeader();
            IsCalnoRioIIFormattedFile = false;
            if (data.Length < header.MaxHeaderSize) return true;
            FromBytes(header, data, 0);
            if (header.dwMagic != Magic) return true;
            var table = new FileHeaderEnumerable();
            table.HeaderSize = header.dwHeadersCount * 8;
            int position = header.HeaderSize;
            if (header.dwHeadersCount < 0 || header.dwHeadersSize < 0 || header.dwStringsSize < 0 || header.dwFreeSize < 0
                || (long)position + table.HeaderSize + header.dwHeadersSize + header.dwStringsSize + header.dwFreeSize > data.Length)
                return true;
            FromBytes(table, data, position);
            position += table.HeaderSize;
            headersizes.Clear();
            for (int i = 0; i < header.dwHeadersCount; i++) headersizes[table.dwData[i * 2]] = table.dwData[i * 2 + 1];
            headers = new byte[header.dwHeadersSize];
            Array.Copy(data, position, headers, 0, headers.Length);
            position += headers.Length;
            strings = new MemoryStream(data, position, header.dwStringsSize, false);
            position += header.dwStringsSize;
            FreeReader = new BinaryReader(new MemoryStream(data, position, header.dwFreeSize, false));
            fileheader = header;
            fileversion = header.stFileVersion;
            IsCalnoRioIIFormattedFile = true;
            return true;
        }

        /// <summary>
        /// The header at lp, read by the reader of its type for the loaded file's version. Null when
        /// nothing was saved at lp or no reader supports the version.
        /// </summary>
        public static IFileHeader GetHeader(int lp, FileHeaderTypes type)
        {
            int size;
            if (!headersizes.TryGetValue(lp, out size) || lp < 0 || lp + size > headers.Length) return null;
            var header = new FileHeaderInfo(type).CreateExpectedHeader(FileVersion);
            if (header == null) return null;
            header.HeaderSize = size;
            var handle = GCHandle.Alloc(headers, GCHandleType.Pinned);
            try
            {
                header.Load(handle.AddrOfPinnedObject() + lp);
            }
            finally
            {
                handle.Free();
            }
            return header;
        }

        /// <summary>
        /// The text at sp, or an empty text when sp points to none.
        /// </summary>
        public static string GetString(int sp)
        {
            if (sp < 0 || sp + 4 > strings.Length) return string.Empty;
            var reader = new BinaryReader(strings);
            strings.Position = sp;
            int length = reader.ReadInt32();
            if (length < 0 || sp + 4 + length > strings.Length) return string.Empty;
            return StringEncoding.GetString(reader.ReadBytes(length));
        }

        public static byte[] Encrypt(byte[] data)
        {
            return ProjectSerializeFile.Encrypt(data);
        }

        public static byte[] Decrypt(byte[] data)
        {
            return ProjectSerializeFile.Decrypt(data);
        }

        static byte[] ToBytes(IFileHeader header)
        {
            var bytes = new byte[header.HeaderSize];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                header.Save(handle.AddrOfPinnedObject());
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }

        static void FromBytes(IFileHeader header, byte[] data, int position)
        {
            var handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            try
            {
                header.Load(handle.AddrOfPinnedObject() + position);
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
