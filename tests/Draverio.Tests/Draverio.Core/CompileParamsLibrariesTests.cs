/*
 * Checks C code generation, saving and loading of parameter blocks, and library file loading. The
 * code builder tests write through a StreamWriter over a MemoryStream and compare the decoded
 * text. The parameter tests save an object into its header, pass that header through unmanaged
 * memory with RoundTrip, and load it into a fresh object, so only what survives the raw layout is
 * asserted. The library test writes a file to disk and reads it through FileFormat's static
 * loader, which is why its class sits in an xUnit collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Draverio.Common.Compile;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using Draverio.Core;
using Draverio.Core.Compile;
using Draverio.Core.Libraries.Values;
using Draverio.Core.Params;
using Draverio.Core.Programs.Values;
using Xunit;

namespace Draverio.Tests.Core
{
    public class CompileTests
    {
        [Fact]
        public void CodeBuilderWritesFunctionBlocksAndCalls()
        {
            var ms = new MemoryStream();
            // UTF8Encoding(false) writes no byte order mark, so the decoded text starts with the
            // generated code.
            var sw = new StreamWriter(ms, new UTF8Encoding(false));
            var cb = new CCodeBuilder(null, sw);
            // Three nested levels are opened: a function, an if block inside it, and a call inside
            // the if. Write then adds the call's arguments.
            cb.Enter(Enum_ICLevelContext.Func, "void RunLadder()");
            cb.Enter(Enum_ICLevelContext.If, "MBit[0]");
            cb.Enter(Enum_ICLevelContext.Call, "_bitset(");
            cb.Write("&YBit[0], 2");
            Assert.Equal(3, cb.Level);
            // Each Leave closes the most recent level: the call ends with ");" and the if and the
            // function each end with "}".
            cb.Leave();
            cb.Leave();
            cb.Leave();
            Assert.Equal(0, cb.Level);
            // StreamWriter buffers its output, so without Flush the MemoryStream would still be
            // empty.
            cb.Flush();
            // Tabs and carriage returns are stripped, so the comparison ignores indentation and
            // line endings.
            string c = Encoding.UTF8.GetString(ms.ToArray()).Replace("\r", "").Replace("\t", "");

            Assert.Equal("void RunLadder() {\nif (MBit[0]) {\n_bitset(\n&YBit[0], 2);\n}\n}\n", c);
        }

        class HeadBuilder : FbkCCodeBuilder
        {
            public HeadBuilder(StreamWriter sw) : base(null, sw) { }
            /// <summary>
            /// Passes one block covering code from 0 up to length to WritePrehead, reached here
            /// from a subclass.
            /// </summary>
            public void Prehead(string code, int length) => WritePrehead(code, new List<FbkCCodeBlock> { new FbkCCodeBlock(0, length) });
        }

        /// <summary>
        /// The head of the function block file declares a block's struct spans, whose members must
        /// use the type names downf.h defines, as the rest of the block does.
        /// </summary>
        [Fact]
        public void StructSpansInTheHeadUseTheTypeNamesOfDownfH()
        {
            var ms = new MemoryStream();
            var sw = new StreamWriter(ms, new UTF8Encoding(false));
            string code = "typedef struct { WORD w; FLOAT f; } PAIR;\nvoid f(PAIR p) { }";
            // The length is the index of the first newline, so the block spans only the typedef
            // line and the function after it is not written.
            new HeadBuilder(sw).Prehead(code, code.IndexOf('\n'));
            sw.Flush();

            // WORD and FLOAT are written as _WORD and _FLOAT. The terminating newline comes from
            // the builder.
            Assert.Equal("typedef struct { _WORD w; _FLOAT f; } PAIR;\n", Encoding.UTF8.GetString(ms.ToArray()));
        }

        [Fact]
        public void HpmRedirectsComeFromTheShippedAssemblyAndPullInTheirHelpers()
        {
            var redirects = Draverio.Core.Compile.HPM.HPM_SFuncRedirect.FuncRedirects;
            // The table holds exactly three redirects, keyed by the original function name.
            Assert.Equal(3, redirects.Count);
            var fixdfdi = redirects["__fixdfdi"];
            Assert.Equal("__redir_fixdfdi", fixdfdi.FuncName);
            Assert.Contains("__redir_fixdfdi:", fixdfdi.SCode);
            // The signed conversion calls the unsigned one, so that one is appended too.
            Assert.Contains("call\t__redir_fixunsdfdi", fixdfdi.SCode);
            // FuncName_Refs names the original function that the redirected code calls.
            Assert.Contains("__fixunsdfdi", fixdfdi.FuncName_Refs);
            Assert.Contains("__redir_fixunsdfdi:", redirects["__fixunsdfdi"].SCode);
            Assert.Contains("__redir_floatundidf:", redirects["__floatundidf"].SCode);
        }
    }

    public class ParamsTests
    {
        /// <summary>
        /// Allocates HeaderSize bytes of unmanaged memory, saves the header there and loads a new T
        /// from the same pointer. The finally block frees the memory even if Save or Load throws.
        /// </summary>
        static T RoundTrip<T>(T header) where T : FileHeaderBase, new()
        {
            IntPtr p = Marshal.AllocHGlobal(header.HeaderSize);
            try
            {
                header.Save(p);
                var back = new T();
                back.Load(p);
                return back;
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        [Fact]
        public void NetworkBlockSavesAndLoadsThroughItsFileHeader()
        {
            var net = new NetParams(null);
            net.Info = new Draverio.Core.Programs.Devices.DeviceNETInfo();
            // The literal is above int.MaxValue, so unchecked is needed for the cast to keep its
            // bits instead of failing to compile.
            net.IPSource = unchecked((int)0xc0a80a05);
            net.PortTarget = 502;
            net.DNS_Used = true;

            var h = new NetParamsHeader();
            net.Save(h);
            var loaded = new NetParams(null);
            loaded.Load(RoundTrip(h));

            // The IPSource value set above is read back as LocalIP text.
            Assert.Equal("192.168.10.5", loaded[Enum_NetArg.LocalIP].Text);
            Assert.Equal(502, loaded.PortTarget);
            Assert.True(loaded.DNS_Used);
            // SubNetMask is never set here, so the value read back comes from the save and load
            // path itself.
            Assert.Equal(unchecked((int)0xffffff00), loaded.SubNetMask);
        }

        [Fact]
        public void UsbTimeoutIsClampedWhenReadFromTheFile()
        {
            var usb = new UsbParams(null) { Timeout = 10, IsAutoRelink = false };
            var h = new USBParamsHeader();
            usb.Save(h);
            var loaded = new UsbParams(null);
            loaded.Load(RoundTrip(h));

            // A Timeout of 10 is saved, but loading raises it to 30.
            Assert.Equal(30, loaded.Timeout);
            Assert.False(loaded.IsAutoRelink);
        }
    }

    [Collection("FileFormat")]
    public class LibrariesTests
    {
        /// <summary>
        /// A library file as FileFormat.SaveFile lays it out (its writer loads WPF through App's
        /// version): file header, header table, the library header, then the free area, where
        /// Library.Save puts the function block objects right after the machine data.
        /// </summary>
        [Fact]
        public void ImportedLibraryKeepsMachineDataAndFunctionBlockData()
        {
            // Pins the array so Save can write through a raw pointer, and frees the handle even if
            // Save throws.
            static byte[] Bytes(IFileHeader h)
            {
                var bytes = new byte[h.HeaderSize];
                var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
                try { h.Save(handle.AddrOfPinnedObject()); } finally { handle.Free(); }
                return bytes;
            }
            // Machine data of 3 bytes at offset 0, followed by 2 bytes of function block objects,
            // 5 bytes in all.
            var hd = new LibraryHeader { lpMemory = 0, dwMemorySize = 3, dwFuncBlockOFileSize = 2 };
            // The table holds two ints, so its HeaderSize is 8.
            var table = new FileHeaderEnumerable { dwData = new[] { 0, hd.HeaderSize }, HeaderSize = 8 };
            // dwFreeSize is 5, which matches the 3 machine bytes plus the 2 function block bytes
            // appended at the end of the file.
            var file = new FileHeader { dwMagic = 0x49495243, stFileVersion = new FileVersion(3, 21, 9), lpProject = 0,
                dwHeadersCount = 1, dwHeadersSize = hd.HeaderSize, dwFreeSize = 5 };
            string filename = Path.GetTempFileName();
            var lib = new Library(null);
            try
            {
                // Lays out the file header, the table and the library header, then machine data 1,
                // 2, 3 and function block data 0xF0, 0xF1.
                File.WriteAllBytes(filename, [.. Bytes(file), .. Bytes(table), .. Bytes(hd), 1, 2, 3, 0xF0, 0xF1]);
                FileFormat.LoadReset(FileFormat.Flags.ONLY_HEADER);
                Assert.True(FileFormat.LoadFile(ref filename));
                // The library header is looked up by the project offset from the loaded file
                // header and by the LIBRARY type.
                lib.Load((LibraryHeader)FileFormat.GetHeader(FileFormat.FileHeader.lpProject, FileHeaderTypes.LIBRARY));
            }
            finally
            {
                File.Delete(filename);
            }
            // These assertions run after the file is deleted, so they rely on Load having kept the
            // bytes in memory.
            Assert.Equal(new byte[] { 1, 2, 3 }, lib.MachineData.ToArray());
            Assert.Equal(new byte[] { 0xF0, 0xF1 }, lib.FuncBlockData.ToArray());
        }

        [Fact]
        public void ValueRangeSavesAndLoadsThroughItsFileHeaderAndKeepsItsCountInRange()
        {
            var range = new LibValRange(null, ValBaseType.Get(Enum_IValBaseType.D), 0);
            range.Start = 100;
            range.Count = 50;
            range.SetPrivateMode();
            var h = new LibraryValueRangeHeader();
            range.Save(h);

            // The target starts as M block 1, so each matching field must have come from the
            // header.
            var loaded = new LibValRange(null, ValBaseType.Get(Enum_IValBaseType.M), 1);
            loaded.Load(h);
            Assert.Equal(Enum_IValBaseType.D, loaded.Bas.E);
            Assert.Equal(0, loaded.Block);
            Assert.Equal(100, loaded.Start);
            Assert.Equal(50, loaded.Count);
            Assert.Equal(range.ShareMode.E, loaded.ShareMode.E);

            // D block 0 ends at D7999, so a count past it is cut to what is left.
            loaded.Count = 9000;
            // Starting at 100, a count of 9000 would pass D7999, so it is cut to 8000 - 100 =
            // 7900.
            Assert.Equal(7900, loaded.Count);
        }
    }
}
