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
    /// these tests run the SR3 file objects they use, in their order: the object files in a
    /// folder, archived (FileHelper.ArchiveLocal) and protected (SR3ProjectEncryptor); then
    /// Assert, SR3ProjectDecryptor, FileHelper.UnarchiveLocal and the objects read back. The
    /// string and schema tables are handed on in memory: their Save and file constructors report
    /// a failure through App.MW, whose interface names a WPF type.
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
        /// Writes the objects and tables into a folder, archives and protects it into an .sr3 file.
        /// </summary>
        private string Save(SR3FileObject project, SR3FileObject folders, SR3SchemaDictionary schema, SR3WordDictionary words)
        {
            string unarch = Path.Combine(dir, "__Unarchive");
            Directory.CreateDirectory(unarch);
            foreach (var (name, obj) in new[] { ("project.object", project), ("folders.object", folders) })
                using (var bw = new BinaryWriter(File.Create(Path.Combine(unarch, name))))
                    obj.Save(bw, null, words, schema);
            string local = FileHelper.ArchiveLocal(unarch);
            Directory.Delete(unarch, true);
            string sr3 = Path.Combine(dir, "demo.sr3");
            using (var protectedstream = new SR3ProjectEncryptor().EncryptFile(local))
            using (var file = File.Create(sr3))
                protectedstream.CopyTo(file);
            File.Delete(local);
            return sr3;
        }

        private string Save()
        {
            var (project, folders, schema, words) = Build();
            return Save(project, folders, schema, words);
        }

        /// <summary>
        /// The archive bytes unpacked as SecurityPreload does: a folder that does not exist means
        /// the file is refused.
        /// </summary>
        private string Unpack(byte[] archive)
        {
            string zippath = Path.Combine(dir, "_Archive.7z");
            File.WriteAllBytes(zippath, archive);
            string unzipdir = FileHelper.UnarchiveLocal(zippath);
            File.Delete(zippath);
            return unzipdir;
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
            string sr3 = Save(project, folders, schema, words);
            Assert.True(new SR3ProjectLoader().Assert(sr3));

            string unzipdir = Unpack(Decrypt(sr3));
            Assert.True(Directory.Exists(unzipdir));
            foreach (var (name, expected, table) in new[] { ("project.object", project, "Project"), ("folders.object", folders, "FolderList") })
            {
                SR3FileObject loaded;
                using (var br = new BinaryReader(File.OpenRead(Path.Combine(unzipdir, name))))
                    loaded = SR3FileObject.Load(br, null, null, string.Empty, words, schema, null);
                // The loader picks what an object is by its schema table's name.
                Assert.Equal(table, schema.Entries[loaded.ArchivableKey].Name);
                Assert.Equal(Xml(expected), Xml(loaded));
            }
            Directory.Delete(unzipdir, true);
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
        private string SavePasswordProtected(string password)
        {
            string sr3 = Save();
            byte[] archive = Decrypt(sr3);
            byte[] iv = RandomNumberGenerator.GetBytes(16), salt = RandomNumberGenerator.GetBytes(16);
#pragma warning disable SYSLIB0021, SYSLIB0022, SYSLIB0041
            var alg = Rijndael.Create();
            alg.KeySize = 256;
            alg.Key = new PasswordDeriveBytes(password, salt, "SHA256", 1000).GetBytes(32);
#pragma warning restore SYSLIB0021, SYSLIB0022, SYSLIB0041
            alg.IV = iv;
            byte[] encrypted = alg.CreateEncryptor().TransformFinalBlock(archive, 0, archive.Length);
            File.WriteAllBytes(sr3, SR3ProjectDecryptor.ENCRYPTION_MAGIC.Concat(iv).Concat(salt).Concat(encrypted).ToArray());
            return sr3;
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            string sr3 = SavePasswordProtected("right");
            Assert.True(new SR3ProjectLoader().Assert(sr3));
            // DecryptFile asks the password (App.MC.CodeSysPasswordAcquire), hands it to
            // PasswordDecryptor and swallows what that throws.
            string Open(string password)
            {
                var output = new MemoryStream();
                using (var input = File.OpenRead(sr3))
                {
                    try { new PasswordDecryptor().LoadPasswordStream(SR3ProjectDecryptor.ENCRYPTION_MAGIC, password, input, output); }
                    catch (CryptographicException) { }
                }
                return Unpack(output.ToArray());
            }
            string right = Open("right");
            Assert.True(File.Exists(Path.Combine(right, "project.object")));
            Directory.Delete(right, true);
            Assert.False(Directory.Exists(Open("wrong")));
        }

        [Fact]
        public void TruncatedFileIsRefused()
        {
            string sr3 = Save();
            byte[] bytes = File.ReadAllBytes(sr3);
            File.WriteAllBytes(sr3, bytes.Take(bytes.Length - 7).ToArray());
            // The header still names a protected file; what it holds no longer unpacks, which
            // SecurityPreload reports as an invalid file.
            Assert.True(new SR3ProjectLoader().Assert(sr3));
            Assert.False(Directory.Exists(Unpack(Decrypt(sr3))));
        }
    }
}
