using System.IO;
using System.Runtime.InteropServices;
using Draverio.Common.Files;
using Xunit;

namespace Draverio.Tests.Common.Files
{
    public class FileHeaderInfoTests
    {
        [Fact]
        public void CreateExpectedHeaderPicksTheNewestReaderNotNewerThanTheFile()
        {
            var info = new FileHeaderInfo(FileHeaderTypes.Project);

            Assert.IsType<ProjectHeader_Version_2_2_50>(info.CreateExpectedHeader(new FileVersion(2, 2, 50)));
            Assert.IsType<ProjectHeader_V3_0_9>(info.CreateExpectedHeader(new FileVersion(3, 0, 11)));
            Assert.IsType<ProjectHeader>(info.CreateExpectedHeader(new FileVersion(1, 0, 0)));
            Assert.Equal(FileHeaderTypes.Project, info.HeaderType);
        }

        [Fact]
        public void FileOlderThanEveryReaderOrTypeWithoutReaderGetsNone()
        {
            Assert.Null(new FileHeaderInfo(FileHeaderTypes.Folder).CreateExpectedHeader(new FileVersion(2, 2, 45)));
            Assert.IsType<FolderHeader_Version_2_2_46>(new FileHeaderInfo(FileHeaderTypes.Folder).CreateExpectedHeader(new FileVersion(2, 2, 46)));
            Assert.Null(new FileHeaderInfo(FileHeaderTypes.QuickTreeViewInfo).CreateExpectedHeader(new FileVersion(3, 0, 0)));
            Assert.Equal(FileHeaderTypes.Null, new FileHeaderInfo(FileHeaderTypes.QuickTreeViewInfo).HeaderType);
        }
    }

    public class FileFormatTests
    {
        [Fact]
        public void SavedHeadersStringsAndFreeMemoryLoadBack()
        {
            var file = Path.GetTempFileName();
            try
            {
                FileFormat.SaveReset(FileFormat.Flags.Type_LibraryAssemblyBin);
                var located = FileFormat.AllocHeader(FileHeaderTypes.Library);
                FileFormat.FileHeader.lpProject = located.LPHeader;
                var library = (LibraryHeader)located.Header;
                FileFormat.AllocHeaderString(library, 0, "Motion");
                FileFormat.AllocHeaderString(library, 3, "运动.lib");
                var relies = new[] { FileFormat.AllocHeader(FileHeaderTypes.LibraryRely), FileFormat.AllocHeader(FileHeaderTypes.LibraryRely) };
                library.dwReliesCount = relies.Length;
                library.lpRelies = relies[0].LPHeader;
                FileFormat.AllocHeaderString(relies[0].Header, 0, "Base");
                FileFormat.AllocHeaderString(relies[1].Header, 0, "Axis");
                FileFormat.AllocFreeMemory(library, 0);
                FileFormat.FreeWriter.Write(new byte[] { 1, 2, 3 });
                library.dwMemorySize = 3;
                var suit = FileFormat.AllocHeader(FileHeaderTypes.PulseSuit, (1 + 3) * 4);
                ((PulseSuitHeader)suit.Header).dwData[3] = 42;
                // An STL unit without a ladder form is sized by Marshal.SizeOf of its header.
                var unit = FileFormat.AllocHeader(FileHeaderTypes.StlUnit_V3, Marshal.SizeOf(typeof(StlUnitHeader_V3)));
                ((StlUnitHeader_V3)unit.Header).wUnitType = 0xFFFE;
                FileFormat.SaveFile(file);

                FileFormat.LoadReset(FileFormat.Flags.GB18030);
                string name = file;
                Assert.True(FileFormat.LoadFile(ref name));
                Assert.True(FileFormat.IsCalnoRioIIFormattedFile);
                var loaded = (LibraryHeader)FileFormat.GetHeader(FileFormat.FileHeader.lpProject, FileHeaderTypes.LIBRARY);
                Assert.Equal("Motion", FileFormat.GetString(loaded.spName));
                Assert.Equal("运动.lib", FileFormat.GetString(loaded.spFilename));
                Assert.Equal(string.Empty, FileFormat.GetString(loaded.spComment));
                int lp = loaded.lpRelies;
                var rely = (LibraryRelyHeader)FileFormat.GetHeader(lp, FileHeaderTypes.LibraryRely);
                Assert.Equal("Base", FileFormat.GetString(rely.spName));
                rely = (LibraryRelyHeader)FileFormat.GetHeader(lp + rely.HeaderSize, FileHeaderTypes.LibraryRely);
                Assert.Equal("Axis", FileFormat.GetString(rely.spName));
                FileFormat.FreeReader.BaseStream.Position = loaded.lpMemory;
                Assert.Equal(new byte[] { 1, 2, 3 }, FileFormat.FreeReader.ReadBytes(loaded.dwMemorySize));
                var loadedsuit = (PulseSuitHeader)FileFormat.GetHeader(suit.LPHeader, FileHeaderTypes.PulseSuit);
                Assert.Equal(4, loadedsuit.dwData.Length);
                Assert.Equal(42, loadedsuit.dwData[3]);
                Assert.Equal(0xFFFE, ((StlUnitHeader_V3)FileFormat.GetHeader(unit.LPHeader, FileHeaderTypes.StlUnit_V3)).wUnitType);
                Assert.Null(FileFormat.GetHeader(lp + 1, FileHeaderTypes.LibraryRely));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FileThatIsNotFormattedIsReadButNotRecognised()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "not a project file at all, just some text");
                FileFormat.LoadReset(FileFormat.Flags.GB18030);
                Assert.True(FileFormat.LoadFile(ref file));
                Assert.False(FileFormat.IsCalnoRioIIFormattedFile);
                string missing = file + ".missing";
                Assert.False(FileFormat.LoadFile(ref missing));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
