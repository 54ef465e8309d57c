using System.IO;
using Draverio.Common.Files;
using Draverio.Common.Programs.Authorizes;
using Draverio.Core.Progresses;
using Xunit;

namespace Draverio.Tests.Core
{
    /// <summary>
    /// Project.SaveAuthorize saves the project under its progress, whose code and authorisations
    /// Project.Save(ProjectHeader) writes into the file's project header and
    /// Project.Load(ProjectHeader) reads back. The Project itself needs App.MC (WPF), so the header
    /// is saved and loaded here the way the project does it, through FileFormat.
    /// </summary>
    [Collection("FileFormat")]
    public class AuthorizeFileTests
    {
        [Fact]
        public void The_authorisation_code_and_downloads_survive_a_save_and_load()
        {
            var saved = new SaveAuthorizeProgress { AuthorizeCode = "PC-1234" };
            saved.Authorizes.Add(new DownloadAuthorize { IsTimeLimit = true, Time = 3 });
            saved.Authorizes.Add(new DownloadAuthorize());
            var file = Path.GetTempFileName();
            try
            {
                FileFormat.SaveReset(FileFormat.Flags.Default);
                var located = FileFormat.AllocHeader(FileHeaderTypes.PROJECT);
                FileFormat.FileHeader.lpProject = located.LPHeader;
                saved.Save((ProjectHeader)located.Header);
                FileFormat.SaveFile(file);

                FileFormat.LoadReset(FileFormat.Flags.Default);
                Assert.True(FileFormat.LoadFile(ref file));
                var header = (ProjectHeader)FileFormat.GetHeader(FileFormat.FileHeader.lpProject, FileHeaderTypes.PROJECT);
                var loaded = new SaveAuthorizeProgress();
                Assert.True(loaded.Load(header));

                Assert.Equal("PC-1234", loaded.AuthorizeCode);
                Assert.Equal(2, loaded.Authorizes.Count);
                var first = Assert.IsType<DownloadAuthorize>(loaded.Authorizes[0]);
                Assert.True(first.IsTimeLimit);
                Assert.Equal(3, first.Time);
                Assert.False(((DownloadAuthorize)loaded.Authorizes[1]).IsTimeLimit);

                // A project file saved without an authorisation carries none.
                Assert.False(new SaveAuthorizeProgress().Load(new ProjectHeader_V3_21_9()));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
