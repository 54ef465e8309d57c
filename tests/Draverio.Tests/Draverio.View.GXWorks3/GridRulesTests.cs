using System.Linq;
using Draverio.View.GXWorks3.Units;
using Xunit;

namespace Draverio.Tests.ViewGXWorks3
{
    /// <summary>
    /// The rules of the grid ladder editor that load neither WPF nor App: the unit selector's tree
    /// and grid lists. The grid model (GXW3LadCore) and its commands build on 030's ladder types,
    /// which read App (see the README).
    /// </summary>
    public class GridRulesTests
    {
        [Fact]
        public void SelectorListsShowExpandedCategoriesAndFillGridRows()
        {
            var contacts = new GXW3UnitCategory(Enum_GXW3UnitCategory.Contact) { IsExpanded = true };
            var outputs = new GXW3UnitCategory(Enum_GXW3UnitCategory.Output);
            var formats = new GXW3UnitFormat[7];
            for (int i = 0; i < formats.Length; i++) formats[i] = new GXW3UnitFormat(null) { NewName = "F" + i };
            for (int i = 0; i < 3; i++) contacts.Items.Add(formats[i]);
            for (int i = 3; i < 6; i++) outputs.Items.Add(formats[i]);
            var tree = new GXW3UnitTreeList();
            tree.Items.Add(contacts);
            tree.Items.Add(outputs);

            Assert.Equal(5, tree.Count);
            Assert.Same(formats[2], tree[3]);
            Assert.Same(outputs, tree[4]);
            Assert.Equal(-1, tree.IndexOf(formats[3]));
            Assert.Equal(new object[] { contacts, formats[0], formats[1], formats[2], outputs }, tree.Cast<object>());
            outputs.IsExpanded = true;
            Assert.Equal(8, tree.Count);
            Assert.Equal(7, tree.IndexOf(formats[5]));

            var grid = new GXW3UnitList3(3);
            grid.Items.AddRange(formats);
            Assert.Equal(3, grid.Count);
            Assert.Same(formats[6], grid[2][0]);
            Assert.Null(grid[2][1]);
        }
    }
}
