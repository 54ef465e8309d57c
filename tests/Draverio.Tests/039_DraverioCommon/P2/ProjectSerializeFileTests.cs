using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using Draverio.Common;
using Draverio.Common.Files.Serializes;
using Xunit;

namespace Draverio.Tests.Common.Files
{
    public class ProjectSerializeFileTests
    {
        // Load takes its type binder from the running program's main core (App.MC), so the saved
        // file is read back here the way Load reads it, with the binder it hands over.
        [Fact]
        public void SavedFileDecryptsInflatesAndDeserializesToTheSavedVersion()
        {
            var file = Path.GetTempFileName();
            try
            {
                var saved = new ProjectSerializeFile(null) { Version = new Version(3, 1, 6) };
                saved.Save(file);

                var bytes = File.ReadAllBytes(file);
                Assert.NotEqual(bytes, ProjectSerializeFile.Decrypt(bytes));
                using (var stream = new DeflateStream(new MemoryStream(ProjectSerializeFile.Decrypt(bytes)), CompressionMode.Decompress))
                {
                    var formatter = new BinaryFormatter() { Binder = new BinderFromMitarixProIDE() };
                    var loaded = (ProjectSerializeFile)formatter.Deserialize(stream);
                    Assert.Equal(0, loaded.Version.CompareTo(new Version(3, 1, 6)));
                    Assert.Null(loaded.Project);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
