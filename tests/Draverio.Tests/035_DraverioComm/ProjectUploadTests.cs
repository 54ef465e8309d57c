using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Draverio.Comm;
using Draverio.Comm.Commands.Uploads;
using Draverio.Comm.Core;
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

        /// <summary>An F0 F1 F2 reply: length, result byte, then the bytes given, CRC16.</summary>
        private static byte[] Reply(byte result, params byte[] body)
        {
            var frame = new byte[body.Length + 8];
            frame[0] = 0xF0; frame[1] = 0xF1; frame[2] = 0xF2;
            frame[3] = (byte)frame.Length; frame[4] = (byte)(frame.Length >> 8);
            frame[5] = result;
            body.CopyTo(frame, 6);
            CRC16.WriteCRC(frame, 0, frame.Length - 2, frame, frame.Length - 2);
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

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var requests = new List<byte[]>();
            var plc = new Thread(() =>
            {
                try
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            var request = ReadFrame(stream);
                            requests.Add(request);
                            if (request[5] == 0x40)
                                stream.Write(Reply(0, new byte[] { 0x40, request[6] }.Concat(BitConverter.GetBytes(block.Length)).ToArray()));
                            else if (request[5] == 0x41)
                                stream.Write(Reply(0, 0x41));
                            else
                            {
                                // A packet comes back under the data type's upload code, with
                                // its number and its bytes.
                                int start = BitConverter.ToInt16(request, 6) * 1024;
                                var bytes = block.Skip(start).Take(1024).ToArray();
                                stream.Write(Reply(request[5], new byte[] { request[6], request[7] }.Concat(bytes).ToArray()));
                            }
                        }
                        Thread.Sleep(200);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true };
            plc.Start();

            var com = new CommSystem();
            com.Ways.First(_way => _way.E == Enum_CommWay.TcpIp).Core = new NetCore();
            com.NetParams.IPAddress = 0x7F000001; // 127.0.0.1
            com.NetParams.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            com.UICore.Way = Enum_CommWay.TcpIp;
            com.UIApply();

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
