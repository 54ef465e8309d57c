using System.IO;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Xunit;

namespace Draverio.Tests.Core
{
    /// <summary>
    /// The folder list of the project file. Project.Save(ProjectHeader) has the project tree write
    /// it (ProjTree.Save: the folder headers back to back, each with its path, its item names and
    /// its password) and Project.Load(ProjectHeader) reads it back (SecurityPreload: the main
    /// program folder's password; then the load task hands the header to ProjTree.Load). Project
    /// and ProjTree reach App (WPF), so the headers are written and read here in their order.
    /// </summary>
    [Collection("FileFormat")]
    public class ProjectFolderListTests
    {
        [Fact]
        public void Folders_saved_with_the_project_are_read_back_one_after_another()
        {
            var folders = new[]
            {
                (Path: "Project.Program.Sub program.Axes", UsePassword: false, Password: "", Items: new[] { "Home", "Jog" }),
                (Path: "Project.Program.Main program", UsePassword: true, Password: "abc", Items: new string[0]),
            };
            var file = Path.GetTempFileName();
            try
            {
                // As Project.SaveAsFormattedFile, Save(ProjectHeader) and ProjTree.Save write it.
                FileFormat.SaveReset(FileFormat.Flags.Default);
                var located = FileFormat.AllocHeader(FileHeaderTypes.PROJECT, -1);
                FileFormat.FileHeader.lpProject = located.LPHeader;
                var project = (ProjectHeader_Version_2_2_46)located.Header;
                var headers = folders.Select(_ => FileFormat.AllocHeader(FileHeaderTypes.FolderHeader_Version_2_2_46, -1)).ToArray();
                project.dwFolderCount = headers.Length;
                project.lpFolder = headers[0].LPHeader;
                for (int i = 0; i < headers.Length; i++)
                {
                    var f = (FolderHeader_V3_0_3)headers[i].Header;
                    FileFormat.AllocHeaderString(f, 0, folders[i].Path);
                    var items = folders[i].Items.Select(_ => FileFormat.AllocHeader(FileHeaderTypes.FolderItemHeader, -1)).ToArray();
                    f.dwItemsCount = items.Length;
                    f.lpItems = items.FirstOrDefault()?.LPHeader ?? -1;
                    for (int a = 0; a < items.Length; a++)
                        FileFormat.AllocHeaderString(items[a].Header, 0, folders[i].Items[a]);
                    FileFormat.AllocHeaderString(f, 1, string.Empty);
                    FileFormat.AllocHeaderString(f, 2, new MD5String(folders[i].Password).ToString());
                    f.dwPasswordEnable = folders[i].UsePassword ? 1 : 0;
                }
                FileFormat.SaveFile(file);

                // As LoadAsFormattedFile, SecurityPreload(ProjectHeader) and ProjTree.Load read it.
                FileFormat.LoadReset(FileFormat.Flags.GB18030);
                Assert.True(FileFormat.LoadFile(ref file));
                Assert.True(FileFormat.IsCalnoRioIIFormattedFile);
                var loaded = (ProjectHeader_Version_2_2_46)FileFormat.GetHeader(FileFormat.FileHeader.lpProject, FileHeaderTypes.PROJECT);
                Assert.Equal(folders.Length, loaded.dwFolderCount);
                int lp = loaded.lpFolder;
                foreach (var expected in folders)
                {
                    var f = (FolderHeader_V3_0_3)FileFormat.GetHeader(lp, FileHeaderTypes.FOLDER);
                    lp += f.HeaderSize;
                    Assert.Equal(expected.Path, FileFormat.GetString(f.spPath));
                    Assert.Equal(expected.UsePassword, f.dwPasswordEnable > 0);
                    Assert.Equal(new MD5String(expected.Password), MD5String.Parse(FileFormat.GetString(f.spMd5Password)));
                    int lpitem = f.lpItems;
                    var names = Enumerable.Range(0, f.dwItemsCount).Select(_ =>
                    {
                        var item = (FolderItemHeader)FileFormat.GetHeader(lpitem, FileHeaderTypes.FolderItemHeader);
                        lpitem += item.HeaderSize;
                        return FileFormat.GetString(item.spName);
                    }).ToArray();
                    Assert.Equal(expected.Items, names);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
