/*
 * Checks how a header reader is matched to a file's version, and how FileFormat treats a file that
 * lacks its format. For each header type, CreateExpectedHeader picks the reader for the newest
 * version not newer than the file.
 */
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
            // Version 3.0.11 has no reader of its own, so the newest one below it, 3.0.9, is
            // picked.
            Assert.IsType<ProjectHeader_V3_0_9>(info.CreateExpectedHeader(new FileVersion(3, 0, 11)));
            // Below every versioned reader, the base ProjectHeader is used.
            Assert.IsType<ProjectHeader>(info.CreateExpectedHeader(new FileVersion(1, 0, 0)));
        }

        [Fact]
        public void FileOlderThanEveryReaderOrTypeWithoutReaderGetsNone()
        {
            // Folder has no base reader, so a version just below 2.2.46 gets null.
            Assert.Null(new FileHeaderInfo(FileHeaderTypes.Folder).CreateExpectedHeader(new FileVersion(2, 2, 45)));
            Assert.IsType<FolderHeader_Version_2_2_46>(new FileHeaderInfo(FileHeaderTypes.Folder).CreateExpectedHeader(new FileVersion(2, 2, 46)));
            Assert.Null(new FileHeaderInfo(FileHeaderTypes.QuickTreeViewInfo).CreateExpectedHeader(new FileVersion(3, 0, 0)));
        }
    }

    /// <summary>
    /// FileFormat holds static state, and xUnit runs the tests of one collection one after another.
    /// </summary>
    [Collection("FileFormat")]
    public class FileFormatTests
    {
        [Fact]
        public void FileThatIsNotFormattedIsReadButNotRecognised()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "not a project file at all, just some text");
                // LoadReset clears the loader's state before the load.
                FileFormat.LoadReset(FileFormat.Flags.GB18030);
                Assert.True(FileFormat.LoadFile(ref file));
                // An existing file loads even without the format, and the flag reports that it was
                // not recognised.
                Assert.False(FileFormat.IsCalnoRioIIFormattedFile);
                string missing = file + ".missing";
                // A path that does not exist makes LoadFile return false.
                Assert.False(FileFormat.LoadFile(ref missing));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
