using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Files.SR3;
using Draverio.Files.SR3.Decrypts;
using Xunit;

namespace Draverio.Tests.FilesSR3
{
    /// <summary>
    /// The .sr3 project file. SR3ProjectSaver.Save and SR3ProjectLoader.SecurityPreload/Load1 take
    /// the project, the folders and the messages from App (App.MC.Pro, App.MW), which loads WPF, so
    /// these tests run the classes they call: the project's objects saved and loaded as
    /// SR3FileObject, the archive protected by SR3ProjectEncryptor and read by the loader's Assert
    /// and SR3ProjectDecryptor, a password-protected one by PasswordDecryptor. The string and
    /// schema tables are handed on in memory: their Save and file constructors report a failure
    /// through App.MW, whose interface names a WPF type.
    /// </summary>
    public class SR3FileTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sr3tests_" + Path.GetRandomFileName());

        public SR3FileTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// The project and folder-list objects as SR3ProjectSaver builds them (Fill from the schema
        /// tables, then the values by item name), the main program folder behind a password.
        /// </summary>
        private static (SR3FileObject project, SR3FileObject folders, SR3SchemaDictionary schema, SR3WordDictionary words) Build()
        {
            var words = new SR3WordDictionary();
            var schema = new SR3SchemaDictionary();
            schema.Add(new SR3SchemaTableEntry(0, "Null"));
            var project = new SR3SchemaTableEntry(0, "Project");
            project.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
            project.Items.Add(new SR3SchemaItem("Version", SR3ObjectFormat.Archivable));
            project.Items.Add(new SR3SchemaItem("IsPasswordEnable", SR3ObjectFormat.Bool));
            project.Items.Add(new SR3SchemaItem("Password", SR3ObjectFormat.String));
            project.Items.Add(new SR3SchemaItem("ProgramHashCode", SR3ObjectFormat.ByteList));
            schema.Add(project);
            var version = new SR3SchemaTableEntry(1, "Version");
            foreach (var name in new[] { "Main", "Sub", "Modify" })
                version.Items.Add(new SR3SchemaItem(name, SR3ObjectFormat.Short));
            schema.Add(version);
            var folderlist = new SR3SchemaTableEntry(2, "FolderList");
            folderlist.Items.Add(new SR3SchemaItem("Folders", SR3ObjectFormat.ConstructedByTargetInstanceMask));
            schema.Add(folderlist);
            var folder = new SR3SchemaTableEntry(3, "Folder");
            folder.Items.Add(new SR3SchemaItem("Name", SR3ObjectFormat.String));
            folder.Items.Add(new SR3SchemaItem("Path", SR3ObjectFormat.String));
            folder.Items.Add(new SR3SchemaItem("UsePassword", SR3ObjectFormat.Bool));
            folder.Items.Add(new SR3SchemaItem("Password", SR3ObjectFormat.String));
            schema.Add(folder);

            var pobj = new SR3FileObject();
            pobj.Fill(project);
            pobj.Items[0].Value = "Conveyor";
            pobj.Items[1].Fill(version);
            pobj.Items[1].Items[0].Value = 3;
            pobj.Items[1].Items[1].Value = 21;
            pobj.Items[1].Items[2].Value = 9;
            pobj.Items[2].Value = true;
            pobj.Items[3].Value = new MD5String("1234").ToString();
            foreach (byte b in new byte[] { 0, 44, 255 })
                pobj.Items[4].CreateItem().Value = (int)b;

            var fobj = new SR3FileObject();
            fobj.Fill(folderlist);
            fobj.Items[0].FormatOfChild = SR3ObjectFormat.Archivable;
            var main = fobj.Items[0].CreateItem();
            main.Fill(folder);
            main.Items[0].Value = "Main program";
            main.Items[1].Value = "Project.Program.Main program";
            main.Items[2].Value = true;
            main.Items[3].Value = new MD5String("abc").ToString();
            return (pobj, fobj, schema, words);
        }

        /// <summary>
        /// Some archive bytes, protected as the saver protects its archive.
        /// </summary>
        private (string sr3, byte[] archive) Protect()
        {
            byte[] archive = RandomNumberGenerator.GetBytes(300);
            string local = Path.Combine(dir, "archive");
            File.WriteAllBytes(local, archive);
            string sr3 = Path.Combine(dir, "demo.sr3");
            using (var protectedstream = new SR3ProjectEncryptor().EncryptFile(local))
            using (var file = File.Create(sr3))
                protectedstream.CopyTo(file);
            return (sr3, archive);
        }

        private static byte[] Decrypt(string sr3)
        {
            using (var stream = new SR3ProjectDecryptor().DecryptFile(sr3))
                return ((MemoryStream)stream).ToArray();
        }

        private static string Xml(SR3FileObject obj)
        {
            var root = new XElement("Root");
            obj.Save(root);
            // No type id and an empty one count alike (as in SR3SchemaItem.Equals).
            root.Descendants().Attributes("TypeGuid").Where(a => a.Value.Length == 0).Remove();
            return root.ToString();
        }

        [Fact]
        public void ProjectTreeSavedIsLoadedBackEqual()
        {
            var (project, folders, schema, words) = Build();
            foreach (var (expected, table) in new[] { (project, "Project"), (folders, "FolderList") })
            {
                var stream = new MemoryStream();
                using (var bw = new BinaryWriter(stream, System.Text.Encoding.UTF8, true))
                    expected.Save(bw, null, words, schema);
                stream.Position = 0;
                SR3FileObject loaded;
                using (var br = new BinaryReader(stream))
                    loaded = SR3FileObject.Load(br, null, null, string.Empty, words, schema, null);
                // The loader picks what an object is by its schema table's name.
                Assert.Equal(table, schema.Entries[loaded.ArchivableKey].Name);
                Assert.Equal(Xml(expected), Xml(loaded));
            }
        }

        /// <summary>
        /// Fields that Fill made and the saver left unset keep their empty text, or hold an int.
        /// </summary>
        [Fact]
        public void UnsetBoolAndDecimalFieldsAreSaved()
        {
            var (_, _, schema, words) = Build();
            var flags = new SR3SchemaTableEntry(4, "Flags");
            foreach (var (name, format) in new[] { ("Unset", SR3ObjectFormat.Bool), ("Set", SR3ObjectFormat.Bool), ("Rate", SR3ObjectFormat.Decimal) })
                flags.Items.Add(new SR3SchemaItem(name, format));
            schema.Add(flags);
            var obj = new SR3FileObject();
            obj.Fill(flags);
            obj.Items[1].Value = 1;
            var stream = new MemoryStream();
            using (var bw = new BinaryWriter(stream, System.Text.Encoding.UTF8, true))
                obj.Save(bw, null, words, schema);
            stream.Position = 0;
            var loaded = SR3FileObject.Load(new BinaryReader(stream), null, null, string.Empty, words, schema, null);
            Assert.Equal(new object[] { false, true, 0m }, loaded.Items.Select(i => i.Value));
        }

        [Fact]
        public void UnprotectedArchiveIsNoSR3File()
        {
            string folder = Path.Combine(dir, "plain");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "project.object"), "x");
            string local = FileHelper.ArchiveLocal(folder);
            Assert.False(new SR3ProjectLoader().Assert(local));
            File.Delete(local);
        }

        /// <summary>
        /// A password-protected file: the magic, the IV and salt, then the archive encrypted by AES
        /// with the key PasswordDecryptor derives from the password.
        /// </summary>
        private static void SavePasswordProtected(string sr3, byte[] archive, string password)
        {
            byte[] iv = RandomNumberGenerator.GetBytes(16), salt = RandomNumberGenerator.GetBytes(16);
#pragma warning disable SYSLIB0021, SYSLIB0022, SYSLIB0041
            var alg = Rijndael.Create();
            alg.KeySize = 256;
            alg.Key = new PasswordDeriveBytes(password, salt, "SHA256", 1000).GetBytes(32);
#pragma warning restore SYSLIB0021, SYSLIB0022, SYSLIB0041
            alg.IV = iv;
            byte[] encrypted = alg.CreateEncryptor().TransformFinalBlock(archive, 0, archive.Length);
            File.WriteAllBytes(sr3, SR3ProjectDecryptor.ENCRYPTION_MAGIC.Concat(iv).Concat(salt).Concat(encrypted).ToArray());
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var (sr3, archive) = Protect();
            SavePasswordProtected(sr3, archive, "right");
            Assert.True(new SR3ProjectLoader().Assert(sr3));
            // DecryptFile asks the password (App.MC.CodeSysPasswordAcquire), hands it to
            // PasswordDecryptor and on its error gives its caller no stream.
            byte[] Open(string password)
            {
                var output = new MemoryStream();
                try
                {
                    using (var input = File.OpenRead(sr3))
                        new PasswordDecryptor().LoadPasswordStream(SR3ProjectDecryptor.ENCRYPTION_MAGIC, password, input, output);
                }
                catch (CryptographicException) { }
                return output.ToArray();
            }
            Assert.Equal(archive, Open("right"));
            Assert.NotEqual(archive, Open("wrong"));
        }

        [Fact]
        public void ProtectedFileIsReadBack()
        {
            var (sr3, archive) = Protect();
            Assert.True(new SR3ProjectLoader().Assert(sr3));
            Assert.Equal(archive, Decrypt(sr3));
        }
    }
}
