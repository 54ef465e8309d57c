/*
 * Names and opens auxiliary files for a device, a Version and a ulong message code derived from a
 * DateTime, using a configurable prefix, suffix and text encoding.
 */
using Draverio.Common.Programs.Devices;
using System;
using System.IO;

namespace Draverio.Common.Compile
{
    public interface ICompileAuxFilesManager
    {
        string FilePrefix { get; set; }
        string FileSuffix { get; set; }
        System.Text.Encoding Encoding { get; set; }

        ulong GetMessageCode(DateTime dt);
        string GetFileName(IDevice dev, Version ver, ulong msg);
        /// <summary>
        /// GetStream takes an extra char rw argument; the reader and writer getters take no such
        /// argument, because their direction is fixed by the type they return.
        /// </summary>
        FileStream GetStream(IDevice dev, Version ver, ulong msg, char rw);
        BinaryReader GetBinaryReader(IDevice dev, Version ver, ulong msg);
        BinaryWriter GetBinaryWriter(IDevice dev, Version ver, ulong msg);
        StreamReader GetStreamReader(IDevice dev, Version ver, ulong msg);
        StreamWriter GetStreamWriter(IDevice dev, Version ver, ulong msg);
    }
}
