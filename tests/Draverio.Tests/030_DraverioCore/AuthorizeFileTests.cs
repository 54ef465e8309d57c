using System;
using System.Runtime.InteropServices;
using Draverio.Common.Files;
using Draverio.Common.Programs.Authorizes;
using Draverio.Core.Progresses;
using Xunit;

namespace Draverio.Tests.Core
{
    /// <summary>
    /// Project.SaveAuthorize saves the project under its progress, whose code and authorisations
    /// Project.Save(ProjectHeader) writes into the file's project header and
    /// Project.Load(ProjectHeader) reads back. The Project itself, and a whole file's save, reach
    /// App (WPF), so the header is written, passed through its binary form and read here.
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
            FileFormat.LoadReset(FileFormat.Flags.Default);
            var header = new ProjectHeader_V3_21_9();
            saved.Save(header);
            var back = new ProjectHeader_V3_21_9();
            IntPtr p = Marshal.AllocHGlobal(header.HeaderSize);
            try
            {
                header.Save(p);
                back.Load(p);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }

            var loaded = new SaveAuthorizeProgress();
            Assert.True(loaded.Load(back));
            Assert.Equal("PC-1234", loaded.AuthorizeCode);
            Assert.Equal(2, loaded.Authorizes.Count);
            var first = Assert.IsType<DownloadAuthorize>(loaded.Authorizes[0]);
            Assert.True(first.IsTimeLimit);
            Assert.Equal(3, first.Time);
            Assert.False(((DownloadAuthorize)loaded.Authorizes[1]).IsTimeLimit);
            Assert.Equal(5, ((DownloadAuthorize)loaded.Authorizes[1]).Time);

            // A project file saved without an authorisation carries none.
            Assert.False(new SaveAuthorizeProgress().Load(new ProjectHeader_V3_21_9()));
        }
    }
}
