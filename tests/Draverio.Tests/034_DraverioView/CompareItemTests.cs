using System.Linq;
using Draverio.Common;
using Draverio.Common.Params;
using Draverio.Core.Compares;
using Draverio.Tests.CoreCompares;
using Draverio.View.Mains.Compares;
using Xunit;

namespace Draverio.Tests.View
{
    /// <summary>
    /// The compare window's function block rows (name and row columns), made as the window makes
    /// them from 019's comparer. The status column reads CompareWindow's statics (a WPF control),
    /// and a program row's name reads 030's Lad (App): both are left to the build.
    /// </summary>
    [Collection("Comparer")]
    public class CompareItemTests
    {
        [Fact]
        public void FuncBlockDifferenceRowShowsTheBlockAndItsOldLine()
        {
            var comparer = new ProjectComparer(
                Fake.Of<IProject>(("Para", Fake.Of<IProjectParams>())),
                Fake.Of<IProject>(("Para", Fake.Of<IProjectParams>())));
            comparer.Compare(
                new FakeFuncBlock { Name = "FB_Motor", Code = "a();\nb();\nc();\n" },
                new FakeFuncBlock { Name = "FB_Saved", Code = "a();\nB();\nc();\n" });

            var item = new CompareFuncBlockDifferenceItem(comparer.Fbks.Single().GetResults().Single());

            Assert.Equal(("FB_Motor", 1), (item.Name, item.Row));
        }
    }
}
