using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
    public class ProjectUploadTests
    {
        private static byte[] ReadFrame(NetworkStream stream)
        {
            var head = new byte[5];
            for (int n = 0; n < 5; ) n += stream.Read(head, n, 5 - n);
            var frame = new byte[head[3] + (head[4] << 8)];
            Array.Copy(head, frame, 5);
            for (int n = 5; n < frame.Length; ) n += stream.Read(frame, n, frame.Length - n);
            return frame;
        }

        // The upload runner's project stages (UploadRunner.OnComEvent): the project block opened
        // with its upload code on the PLC's model, read by packet of 1024 bytes, closed; the block,
        // as a download writes it (CommProjectData.LoadProject), gives back the project file.
        [Fact]
        public void AProjectUploadedByPacketGivesBackItsFile()
        {
            var xe = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Xmls", "Default", "Devices.xml"))
                .Root.Element("Catalog").Element("Device");
            var device = new Device(null, xe);
            var project = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("<Project Name=\"uploaded\"/>", 60)));
            var encrypted = (byte[])project.Clone();
            Encryptor.Encrypt(encrypted.Length, encrypted);
            var block = BitConverter.GetBytes(project.Length).Concat(encrypted).Concat(new byte[2]).Concat(CRC16.GetCRC(encrypted)).ToArray();

            var requests = new List<byte[]>();
            var com = CommTests.TcpPlc(stream =>
            {
                for (int i = 0; i < 4; i++)
                {
                    var request = ReadFrame(stream);
                    requests.Add(request);
                    if (request[5] == 0x40)
                        stream.Write(CommTests.Reply(0, new byte[] { 0x40, request[6] }.Concat(BitConverter.GetBytes(block.Length)).ToArray()));
                    else if (request[5] == 0x41)
                        stream.Write(CommTests.Reply(0, 0x41));
                    else
                    {
                        // A packet comes back under the data type's upload code, with
                        // its number and its bytes.
                        int start = BitConverter.ToInt16(request, 6) * 1024;
                        var bytes = block.Skip(start).Take(1024).ToArray();
                        stream.Write(CommTests.Reply(request[5], new byte[] { request[6], request[7] }.Concat(bytes).ToArray()));
                    }
                }
                Thread.Sleep(200);
            }, out var listener);

            var data = new CommProjectData() { Device = device };
            var begin = new UploadPackageBegin() { DataType = data.GetType(Enum_ICommProjectDataType.ProjectFile), Data = data, Dev = device };
            var ended = new ManualResetEventSlim();
            com.Event += (sender, e) =>
            {
                if (e.E == Enum_CommActionEvent.ReTryTimeOut)
                    ended.Set();
                if (e.E != Enum_CommActionEvent.ActionSuc)
                    return;
                if (e.Action.Package == begin)
                {
                    for (int i = 0; i * 1024 < begin.Count; i++)
                        com.Add(new CommAction(new UploadPackagePort() { DataType = begin.DataType, Data = data, PackNum = i, Start = i * 1024, Count = Math.Min(1024, begin.Count - i * 1024) }));
                    com.Add(new CommAction(new UploadPackageEnd() { DataType = begin.DataType, Data = data, Dev = device }));
                }
                else if (e.Action.Package is UploadPackageEnd)
                    ended.Set();
            };
            try
            {
                com.Start();
                com.Add(new CommAction(begin));
                Assert.True(ended.Wait(10000));
            }
            finally
            {
                com.Abort();
                listener.Stop();
            }
            Assert.Equal(new byte[] { 0x40, 0x82, 0x82, 0x41 }, requests.Select(_r => _r[5]));
            Assert.Equal(0x82, requests[0][6]);
            Assert.Equal(device.IdentifyCode, BitConverter.ToInt16(requests[0], 7));
            Assert.Equal(project, data.GetProjectFile());
        }
    }
}
