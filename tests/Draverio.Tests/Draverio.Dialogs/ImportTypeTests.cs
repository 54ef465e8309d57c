using Draverio.Common.Dialogs.Imports;
using Draverio.Dialogs.Projects.Imports;
using Xunit;

namespace Draverio.Tests.Dialogs
{
    public class ImportTypeTests
    {
        /// <summary>
        /// The import dialog offers to create a function block (Project.ImportPrepare makes one
        /// under the entered name), but no project, which has no create or existing target.
        /// </summary>
        [Fact]
        public void Function_blocks_can_be_created_and_projects_cannot()
        {
            Assert.True(new ImportType(Enum_ImportType.FuncBlock).CanCreate);
            Assert.False(new ImportType(Enum_ImportType.Project).CanCreate);
            Assert.False(new ImportType(Enum_ImportType.Project).CanAddInExist);
        }
    }
}
