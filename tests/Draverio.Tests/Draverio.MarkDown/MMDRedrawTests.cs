/*
 * Checks that an MMDRedraw folder tree saved with SaveXml loads back with the saved order kept.
 * Folders created after the save are added at the end of their level.
 */
using System;
using System.IO;
using System.Linq;
using Draverio.MarkDown.ImageRedraws;
using Xunit;

namespace Draverio.Tests.MarkDown
{
    /// <summary>
    /// Folders only: an image file or a stamp makes MMDImageRedrawer load WPF, which can't run here.
    /// </summary>
    public class MMDRedrawTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "mmdredraw_" + Guid.NewGuid().ToString("N"));

        public MMDRedrawTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "b", "b1"));
            Directory.CreateDirectory(Path.Combine(root, "c"));
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void SavedFolderTreeComesBackWithNewFoldersAppended()
        {
            // Create scans the folders under root: b with its child b1, and c.
            MMDRedraw redraw = MMDRedraw.Create(root);
            string file = Path.Combine(root, "redraw.xml");
            redraw.SaveXml(file);
            Directory.CreateDirectory(Path.Combine(root, "a"));
            Directory.CreateDirectory(Path.Combine(root, "b", "b0"));

            // After LoadXml, a and b0, both made after the save, come after the saved names at
            // their level, and each Url is rebuilt under root.
            MMDRedraw loaded = MMDRedraw.LoadXml(root, file);

            Assert.Equal(redraw.Root.Children.Select(t => t.Name).Append("a"), loaded.Root.Children.Select(t => t.Name));
            MMDRedrawTree b = loaded.Root.Children.Single(t => t.Name == "b");
            Assert.Equal(Path.Combine(root, "b"), b.Url);
            Assert.Equal(new[] { "b1", "b0" }, b.Children.Select(t => t.Name));
            Assert.Equal(Path.Combine(root, "b", "b1"), b.Children[0].Url);
        }
    }
}
