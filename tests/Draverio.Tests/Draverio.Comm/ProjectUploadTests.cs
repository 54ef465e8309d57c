using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Draverio.Comm;
using Draverio.Comm.Commands.Uploads;
using Draverio.Comm.Datas;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Core.Programs.Devices;
using Xunit;

namespace Draverio.Tests.Comm
{
    /// <summary>
    /// The upload of the project (UploadRunner, in the IDE, which loads WPF, queues these
    /// packages): the block is opened with its upload code on the PLC's model, its packets are
    /// read into the project data, and the data gives back the project file.
    /// </summary>
    public class ProjectUploadTests
    {
        [Fact]
        public void TheUploadedBlockGivesBackTheProjectFile()
        {
            var xe = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Xmls", "Default", "Devices.xml"))
                .Root.Element("Catalog").Element("Device");
            var device = new Device(null, xe);
            var project = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("<Project Name=\"uploaded\"/>", 60)));
            // The block as a download writes it (CommProjectData.LoadProject): length, the
            // encrypted file, two spare bytes, its CRC.
            var encrypted = (byte[])project.Clone();
            Encryptor.Encrypt(encrypted.Length, encrypted);
            var block = BitConverter.GetBytes(project.Length).Concat(encrypted).Concat(new byte[2]).Concat(CRC16.GetCRC(encrypted)).ToArray();

            var data = new CommProjectData() { Device = device };
            var begin = new UploadPackageBegin() { DataType = data.GetType(Enum_ICommProjectDataType.ProjectFile), Data = data, Dev = device };
            var request = new byte[16];
            begin.Write(request, 0, request.Length, out _);
            Assert.Equal((0x40, 0x82), (request[5], request[6]));
            Assert.Equal(device.IdentifyCode, BitConverter.ToInt16(request, 7));
            var opened = CommTests.Reply(0, new byte[] { 0x40, 0x82 }.Concat(BitConverter.GetBytes(block.Length)).ToArray());
            Assert.Null(begin.Read(opened, 0, opened.Length));
            Assert.Equal(block.Length, begin.Count);

            // UploadRunner asks packets of 1024 bytes by number; each is written at its start.
            for (int i = 0; i * 1024 < begin.Count; i++)
            {
                var port = new UploadPackagePort() { DataType = begin.DataType, Data = data, PackNum = i, Start = i * 1024, Count = Math.Min(1024, begin.Count - i * 1024) };
                port.Write(request, 0, request.Length, out _);
                Assert.Equal(0x82, request[5]);
                var packet = CommTests.Reply(0x82, request.Skip(6).Take(2).Concat(block.Skip(BitConverter.ToInt16(request, 6) * 1024).Take(1024)).ToArray());
                Assert.Null(port.Read(packet, 0, packet.Length));
            }

            Assert.Equal(project, data.GetProjectFile());
        }
    }
}
