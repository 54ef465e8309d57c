using System;
using System.IO;
using System.Text;
using Draverio.Core.CodeSys.Files;
using Xunit;

namespace Draverio.Tests.CodeSys
{
    /// <summary>
    /// Reading a CoDeSys 2.x project container: the fixed sections, then the counted blocks.
    /// The container is made here, laid out as the readers expect it.
    /// </summary>
    public class CsProFileTests
    {
        private static void Separator(BinaryWriter bw)
        {
            bw.Write(CsProFile.Spliter_0200);
        }

        private static void SizedString(BinaryWriter bw, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            bw.Write(data.Length);
            bw.Write(data);
        }

        private const string GlobalCode = "VAR_GLOBAL\r\n\tCounter : INT;\r\nEND_VAR";

        /// <summary>
        /// A container with the five fixed sections and one global variables block.
        /// </summary>
        private static byte[] Container(string blockname = "Global_Variables")
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                // Bom: first byte, item count (the five fixed sections and one block), 49 bytes.
                bw.Write((byte)1);
                bw.Write(6);
                bw.Write(new byte[49]);
                SizedString(bw, @"C:\App");
                SizedString(bw, @"C:\Temp");
                // Map, then the three evaluation sections, each ended by the separator.
                bw.Write(new byte[] { 0x11, 0x22, 0x33 });
                Separator(bw);
                for (byte i = 0x41; i <= 0x43; i++)
                {
                    bw.Write(i);
                    Separator(bw);
                }
                // The block: name, type codes (global variables), predata, then the code.
                SizedString(bw, blockname);
                bw.Write(0);
                bw.Write(0x06090002);
                bw.Write(new byte[] { 0x01, 0x03 });
                Separator(bw);
                SizedString(bw, GlobalCode);
                bw.Write((byte)0x05);
                Separator(bw);
                bw.Flush();
                return ms.ToArray();
            }
        }

        private static CsProFile Read(byte[] bytes)
        {
            string filename = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(filename, bytes);
                return new CsProFile(filename);
            }
            finally
            {
                File.Delete(filename);
            }
        }

        [Fact]
        public void ReadsTheFixedSectionsAndTheGlobalVariables()
        {
            CsProFile pro = Read(Container());
            Assert.Equal(6, pro.Bom.ItemsCount);
            Assert.Equal(@"C:\App", pro.AppDir.Text);
            Assert.Equal(@"C:\Temp", pro.TempDir.Text);
            Assert.Equal(new byte[] { 0x41 }, pro.EvaConfig.Data0);
            Assert.Equal(new byte[] { 0x43 }, pro.EvaConfig.Data2);
            Variables globals = Assert.Single(pro.GlobalVariables);
            Assert.Equal(Enum_Variable.Global, globals.E);
            Assert.Equal("Global_Variables", globals.Name.Text);
            Assert.Equal(GlobalCode, globals.Code.Text);
        }

        [Fact]
        public void AFieldThatStartsWithTwoAfterASeparatorIsReadWhole()
        {
            // The two-letter name's length, 02 00 00 00, follows the separator that ends the
            // last evaluation section.
            CsProFile pro = Read(Container("GV"));
            Assert.Equal(new byte[] { 0x43 }, pro.EvaConfig.Data2);
            Variables globals = Assert.Single(pro.GlobalVariables);
            Assert.Equal("GV", globals.Name.Text);
            Assert.Equal(GlobalCode, globals.Code.Text);
        }

        [Fact]
        public void ATruncatedContainerKeepsWhatWasRead()
        {
            byte[] whole = Container();
            // Cut inside the temp directory: its length says more bytes than are left.
            int cut = 1 + 4 + 49 + 4 + @"C:\App".Length + 4 + 3;
            CsProFile pro = Read(whole.AsSpan(0, cut).ToArray());
            Assert.Equal(@"C:\App", pro.AppDir.Text);
            Assert.Equal(@"C:\", pro.TempDir.Text);
            Assert.Empty(pro.GlobalVariables);
            Assert.Empty(pro.Programs);
        }

        [Fact]
        public void AMissingFileThrows()
        {
            string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pro");
            Assert.Throws<FileNotFoundException>(() => new CsProFile(filename));
        }
    }
}
