using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys;
using Xunit;

namespace Draverio.Tests.CodeSys
{
    /// <summary>
    /// FileFormat keeps the file being read in static state, so its tests run one at a time.
    /// Writing goes through App's version, whose class loads WPF, so the file is laid out here as
    /// FileFormat.SaveFile lays it out: file header, header table, then the headers.
    /// </summary>
    [Collection("FileFormat")]
    public class PouNetFileTests
    {
        private static byte[] Bytes(IFileHeader header)
        {
            var bytes = new byte[header.HeaderSize];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try { header.Save(handle.AddrOfPinnedObject()); }
            finally { handle.Free(); }
            return bytes;
        }

        private static string WriteFile(params IFileHeader[] headers)
        {
            var area = new MemoryStream();
            var table = new FileHeaderEnumerable { dwData = new int[headers.Length * 2] };
            table.HeaderSize = headers.Length * 8;
            for (int i = 0; i < headers.Length; i++)
            {
                table.dwData[i * 2] = (int)area.Length;
                table.dwData[i * 2 + 1] = headers[i].HeaderSize;
                area.Write(Bytes(headers[i]));
            }
            // FileFormat's magic number.
            var file = new FileHeader { dwMagic = 0x49495243, stFileVersion = new FileVersion(3, 21, 9), dwHeadersCount = headers.Length, dwHeadersSize = (int)area.Length };
            string filename = Path.GetTempFileName();
            File.WriteAllBytes(filename, Bytes(file).Concat(Bytes(table)).Concat(area.ToArray()).ToArray());
            return filename;
        }

        private static FileHeader_CodeSys_PouSequence Sequence(Enum_PouObj e, int count, int lp)
        {
            return new FileHeader_CodeSys_PouSequence { bValue0 = (byte)e, dwItemsCount = count, lpItems = lp };
        }

        private static string Shape(PouObj obj)
        {
            var items = (obj as PouSequ)?.Items ?? (obj as PouUnit)?.Items;
            return obj.GetType().Name + ":" + obj.E + (items == null ? "" : "(" + string.Join(",", items.Select(Shape)) + ")");
        }

        /// <summary>
        /// A LD network as a POU stores it (a rung of a unit and an empty serial group, beside a
        /// parallel branch) reads back with the same elements, in the same order and nesting,
        /// placed on the network that loaded them.
        /// </summary>
        [Fact]
        public void AStoredLdNetworkLoadsBackWithItsElements()
        {
            var hdnet = new FileHeader_CodeSys_PouNetwork();
            int ns = hdnet.MaxHeaderSize, ss = Sequence(Enum_PouObj.Sequ, 0, -1).MaxHeaderSize;
            hdnet.dwObjsCount = 2;
            hdnet.lpObjs = ns;
            string file = WriteFile(hdnet,
                Sequence(Enum_PouObj.Sequ, 2, ns + 2 * ss), Sequence(Enum_PouObj.Or, 0, -1),
                Sequence(Enum_PouObj.Unit, 0, -1), Sequence(Enum_PouObj.Sequ, 0, -1));
            var net = new PouNet(null, null);
            try
            {
                FileFormat.LoadReset(FileFormat.Flags.Default);
                Assert.True(FileFormat.LoadFile(ref file));
                net.Load((FileHeader_CodeSys_PouNetwork)FileFormat.GetHeader(0, FileHeaderTypes.CodeSys_PouNetwork));
            }
            finally
            {
                File.Delete(file);
            }

            Assert.Equal(new[] { "PouSequ:Sequ(PouUnit:Unit(),PouSequ:Sequ())", "PouSequ:Or()" }, net.Objs.Select(Shape));
            Assert.All(net.Objs, obj => Assert.Same(net, obj.Network));
            var rung = (PouSequ)net[0];
            Assert.All(rung.Items, item => Assert.Same(rung, item.Parent));
        }
    }
}
