using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.Mains.ProjTrees;
using Draverio.Dialogs.Projects;
using Xunit;

namespace Draverio.Tests.Dialogs
{
    public class FolderModifyTests
    {
        /// <summary>
        /// ProtectFolder applies only the rows that were edited (MainCore.ModifyFolder): a new row
        /// is unmodified, its retyped password starting as the folder's own, and an edited name
        /// marks it and goes to the copy, not to the folder.
        /// </summary>
        [Fact]
        public void A_folder_row_is_modified_only_by_an_edit()
        {
            var folder = new Folder { Name = "Programs", MD5Password = new MD5String("1234") };
            var modify = new FolderModify(folder);

            Assert.False(modify.IsModified);
            Assert.True(modify.MD5NewPassword.Equals(modify.MD5NewPasswordRetry));

            modify.NewName = "Motion";

            Assert.True(modify.IsModified);
            Assert.Equal("Programs", folder.Name);
            Assert.Equal("Motion", modify.NewFolder.Name);
        }

        /// <summary>The folder the row is made from (the project tree's own needs WPF).</summary>
        private class Folder : IProjTreeFolder
        {
            public IProjTreeItem Parent => null;
            public string Name { get; set; }
            public bool UsePassword { get; set; }
            public MD5String MD5Password { get; set; }
            public bool CanRename => true;
            public bool IsAsserted { get; set; }
            public char? GetIllegalChar(string newname) => null;
            public IProjTreeFolder Clone(IProjTreeItem _parent) { var that = new Folder(); that.Load(this); return that; }
            public void Load(IProjTreeFolder that) { Name = that.Name; UsePassword = that.UsePassword; MD5Password = that.MD5Password; }
            public void Dispose() { }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
        }
    }
}
