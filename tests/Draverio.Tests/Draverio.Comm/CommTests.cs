/*
 * Tests the comm layer's framing and settings. F0 F1 F2 frames and Modbus RTU and ASCII frames are
 * written into byte buffers and parsed back; a bad checksum, a busy result code and a cut-short
 * frame each map to their own error kind. Comm settings round-trip through XElements. Three tests
 * run a CommSystem against a fake PLC on a loopback TcpListener built by TcpPlc, then wait on its
 * Event for the outcome of a queued CommAction. Each of these stops the system and the listener in
 * a finally.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Draverio.Comm;
using Draverio.Comm.Commands;
using Draverio.Comm.Commands.Monitors.MotionControls.Modbus;
using Draverio.Comm.Commands.Monitors.MotionControls.Modbus.Reads;
using Draverio.Comm.Commands.Uploads.MotionControls;
using Draverio.Comm.Core;
using Draverio.Comm.Nets;
using Draverio.Comm.Ports;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Modbus;
using Xunit;

namespace Draverio.Tests.Comm
{
    public class CommTests
    {
        /// <summary>
        /// A reply to the comm test: F0 F1 F2, length 47, result code, echoed handle code 0x01,
        /// 38 payload bytes (status, application version 3.0.37, station 5 ...), CRC16.
        /// </summary>
        private static byte[] TestReply(FGs_ERR_CODE rc)
        {
            // Bytes 3 and 4 hold the frame length, low byte first. With 47 the high byte stays 0
            // from array initialisation, as do all payload bytes not set here.
            var frame = new byte[47];
            frame[0] = 0xF0; frame[1] = 0xF1; frame[2] = 0xF2;
            frame[3] = 47;
            frame[5] = (byte)rc;
            frame[6] = 0x01;
            frame[8] = 3; frame[12] = 37; frame[14] = 5;
            // The CRC covers bytes 0 through 44 and is stored in 45 and 46. Changing a covered
            // byte afterwards makes the parse fail, which the corrupt-frame check below relies on.
            CRC16.WriteCRC(frame, 0, 45, frame, 45);
            return frame;
        }

        /// <summary>An F0 F1 F2 reply: length, result byte, then the bytes given, CRC16.</summary>
        internal static byte[] Reply(byte result, params byte[] body)
        {
            // Eight bytes of framing: three header bytes, two length bytes, the result byte and
            // two CRC bytes. An empty body gives an eight-byte frame.
            var frame = new byte[body.Length + 8];
            frame[0] = 0xF0; frame[1] = 0xF1; frame[2] = 0xF2;
            // The length counts the whole frame, low byte first: a 1026-byte body gives 1034,
            // written as 0x0A then 0x04.
            frame[3] = (byte)frame.Length; frame[4] = (byte)(frame.Length >> 8);
            frame[5] = result;
            body.CopyTo(frame, 6);
            CRC16.WriteCRC(frame, 0, frame.Length - 2, frame, frame.Length - 2);
            return frame;
        }

        /// <summary>
        /// A PLC on 127.0.0.1: the listener (stopped by the caller) hands its first client's stream
        /// to plc on a thread of its own; the comm system returned talks to it over TCP.
        /// </summary>
        internal static CommSystem TcpPlc(Action<NetworkStream> plc, out TcpListener listener)
        {
            // Port 0 lets the system pick a free port, and the chosen one is read back from
            // LocalEndpoint below.
            var server = listener = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            new Thread(() =>
            {
                // Errors on the PLC thread, such as the listener being stopped, are swallowed so
                // they cannot end the test host. The test sees them only as a missing or wrong
                // outcome.
                try
                {
                    using (var client = server.AcceptTcpClient())
                    using (var stream = client.GetStream())
                        plc(stream);
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();

            var com = new CommSystem();
            com.Ways.First(_way => _way.E == Enum_CommWay.TcpIp).Core = new NetCore();
            com.NetParams.IPAddress = 0x7F000001; // 127.0.0.1
            com.NetParams.Port = ((IPEndPoint)server.LocalEndpoint).Port;
            com.UICore.Way = Enum_CommWay.TcpIp;
            // UIApply moves the way chosen in UICore onto the system, as CommWayTests also checks.
            com.UIApply();
            return com;
        }

        [Fact]
        public void F0F1F2FramesAreBuiltAndParsedWithTheirCrc()
        {
            // The buffer is larger than the request, and nwrite tells how many bytes it took. Here
            // that is eight: header, length 8, code 0x01 and two CRC bytes.
            var request = new byte[16];
            new CommTestPackage().Write(request, 0, request.Length, out int nwrite);
            Assert.Equal(new byte[] { 0xF0, 0xF1, 0xF2, 0x08, 0x00, 0x01, 0x1B, 0x84 }, request.Take(nwrite));

            var test = new CommTestPackage();
            var reply = TestReply(FGs_ERR_CODE.RC_OK);
            // Read returns null on success; otherwise it returns an error whose E names the kind.
            Assert.Null(test.Read(reply, 0, reply.Length));
            Assert.Equal(new Draverio.Common.Version(3, 0, 37), test.AppVersion);
            Assert.Equal(5, test.Station);

            // A frame not yet complete asks for more bytes rather than failing.
            Assert.Equal(Enum_CommError.NotFinish, new CommTestPackage().Read(reply, 0, 20).E);

            // Flipping a payload byte while keeping the old CRC makes the checksum mismatch.
            reply[10] ^= 0xFF;
            Assert.Equal(Enum_CommError.CommUncorrect, new CommTestPackage().Read(reply, 0, reply.Length).E);

            // A well-formed frame whose result code is RC_ERR_WORKING is read as DevBusy, not as a
            // checksum or framing error.
            var busy = TestReply(FGs_ERR_CODE.RC_ERR_WORKING);
            Assert.Equal(Enum_CommError.DevBusy, new CommTestPackage().Read(busy, 0, busy.Length).E);
        }

        [Fact]
        public void ModbusReadFramesCarryTheirCrcOrLrc()
        {
            var data = new byte[32];
            // The arguments 1, 0 and 2 appear as the station byte, the start 0x0000 and the count
            // 0x0002, after function 0x03 and before the Modbus CRC.
            var rtu = new MCReadHold(1, 0, 2);
            rtu.Write(data, 0, data.Length, out int nwrite);
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x02, 0xC4, 0x0B }, data.Take(nwrite));

            // Station, function, a byte count of 4, the registers 0x000A and 0x000B, then two zero
            // bytes that receive the CRC computed over the first seven.
            var reply = new byte[] { 0x01, 0x03, 0x04, 0x00, 0x0A, 0x00, 0x0B, 0, 0 };
            CRC16_Modbus.WriteCRC(reply, 0, 7, reply, 7);
            Assert.Null(rtu.Read(reply, 0, reply.Length));
            Assert.Equal(new byte[] { 0x00, 0x0A, 0x00, 0x0B }, rtu.ReadData);
            // Changing a data byte without recomputing the CRC is reported as ModbusChecksum.
            reply[4] = 0x0C;
            Assert.Equal(Enum_CommError.ModbusChecksum, rtu.Read(reply, 0, reply.Length).E);

            new MCReadHold(1, 0, 2, ModbusMode.ASCII).Write(data, 0, data.Length, out nwrite);
            // ASCII mode sends the same fields as hex text between ':' and CRLF, with an LRC
            // instead of the CRC. The bytes 01 03 00 00 00 02 sum to 6, whose one-byte two's
            // complement is FA.
            Assert.Equal(":010300000002FA\r\n", Encoding.ASCII.GetString(data, 0, nwrite));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(4)]
        public void AnAsciiReplyCutShortAsksForMoreBytes(int received)
        {
            // The whole reply would parse: 01 03 04 00 0A 00 0B sum to 0x1D, whose LRC is E3. Only
            // the first 1 or 4 characters are offered.
            var reply = Encoding.ASCII.GetBytes(":010304000A000BE3\r\n");
            Assert.Equal(Enum_CommError.NotFinish, new MCReadHold(1, 0, 2, ModbusMode.ASCII).Read(reply, 0, received).E);
        }

        [Fact]
        public void CommSettingsSurviveSaveAndLoad()
        {
            var port = new PortParams();
            port.PortName = "COM7";
            // Values are picked from each list rather than created, so the loaded values are
            // compared by their Value.
            port.BaudRate = port.BaudRateList.First(_v => _v.Value == 9600);
            port.Parity = port.ParityList.First(_v => _v.Value == System.IO.Ports.Parity.Even);
            port.DataBits = port.DataBitsList.First(_v => _v.Value == 7);
            var ui = new CommUserInterface { Way = Enum_CommWay.TcpIp, DownloadSelect = Enum_DownloadSelect.Program | Enum_DownloadSelect.Config };
            var net = new NetParams { IPAddress = 0x7F000001, Port = 502 };
            net.RemoteDownload = true;
            net.IPAddress_UserInput = 0x0A000002;
            // Each settings object saves into its own element, and the fresh objects below load
            // from those same elements.
            XElement xport = new XElement("PortsParams"), xui = new XElement("CommmuicationUserInterface"), xnet = new XElement("NetParams");
            port.Save(xport); ui.Save(xui); net.Save(xnet);

            var port2 = new PortParams();
            var ui2 = new CommUserInterface();
            var net2 = new NetParams();
            port2.Load(xport); ui2.Load(xui); net2.Load(xnet);
            Assert.Equal("COM7", port2.PortName);
            Assert.Equal(9600, port2.BaudRate.Value);
            Assert.Equal(System.IO.Ports.Parity.Even, port2.Parity.Value);
            Assert.Equal(7, port2.DataBits.Value);
            Assert.Equal(Enum_CommWay.TcpIp, ui2.Way);
            Assert.Equal(Enum_DownloadSelect.Program | Enum_DownloadSelect.Config, ui2.DownloadSelect);
            // Remote download talks to this machine and keeps the user's address apart.
            Assert.True(net2.RemoteDownload);
            Assert.Equal(0x7F000001, net2.IPAddress);
            Assert.Equal(0x0A000002, net2.IPAddress_UserInput);
            // With remote download off, IPAddress reads the user's address again.
            net2.RemoteDownload = false;
            Assert.Equal(0x0A000002, net2.IPAddress);
        }

        [Fact]
        public void CommSystemExchangesATestFrameOverTcp()
        {
            var received = new byte[8];
            var com = TcpPlc(stream =>
            {
                // Read may return fewer bytes than asked for, so the loop gathers exactly the
                // eight request bytes before replying.
                int n = 0;
                while (n < received.Length)
                    n += stream.Read(received, n, received.Length - n);
                var reply = TestReply(FGs_ERR_CODE.RC_OK);
                // Sent in two pieces, as a network may deliver it.
                stream.Write(reply, 0, 10);
                // The pause makes it likely that the client reads the first ten bytes on their
                // own, so the parser has to ask for more.
                Thread.Sleep(50);
                stream.Write(reply, 10, reply.Length - 10);
                // Keeps the connection open after the reply, because leaving the delegate disposes
                // the stream and the client.
                Thread.Sleep(200);
            }, out var listener);

            var test = new CommTestPackage();
            var done = new ManualResetEventSlim();
            Enum_CommActionEvent? outcome = null;
            com.Event += (sender, e) =>
            {
                // Only final outcomes are recorded: ActionSuc on success and ReTryTimeOut when
                // retries run out. Other events are ignored.
                if (e.E == Enum_CommActionEvent.ActionSuc || e.E == Enum_CommActionEvent.ReTryTimeOut)
                {
                    outcome = e.E;
                    done.Set();
                }
            };
            try
            {
                com.Start();
                Assert.True(com.IsConnected);
                com.Add(new CommAction(test));
                // The ten-second bound turns a hang into a failed assertion.
                Assert.True(done.Wait(10000));
            }
            finally
            {
                // Runs even when an assertion fails, releasing the connection and the listener's
                // port.
                com.Abort();
                listener.Stop();
            }
            Assert.Equal(Enum_CommActionEvent.ActionSuc, outcome);
            // The PLC received exactly the request checked in the first test.
            Assert.Equal(new byte[] { 0xF0, 0xF1, 0xF2, 0x08, 0x00, 0x01, 0x1B, 0x84 }, received);
            Assert.Equal(new Draverio.Common.Version(3, 0, 37), test.AppVersion);
        }

        [Fact]
        public void AnActionThatOnlyWritesSucceedsOnceItsFrameIsSent()
        {
            var com = TcpPlc(stream =>
            {
                var drop = new byte[64];
                // Reads and discards until the client closes, keeping the connection open without
                // ever replying.
                while (stream.Read(drop, 0, drop.Length) > 0) { }
            }, out var listener);

            var done = new ManualResetEventSlim();
            Enum_CommActionEvent? outcome = null;
            com.Event += (sender, e) =>
            {
                if (e.E == Enum_CommActionEvent.ActionSuc || e.E == Enum_CommActionEvent.RetryFail)
                {
                    outcome = e.E;
                    done.Set();
                }
            };
            try
            {
                com.Start();
                // Diagnostic 0x0004 expects no reply, so there is nothing to receive.
                com.Add(new CommAction(new MCDiagnostic(1, 0x0004)) { RecvRetry = 0 });
                Assert.True(done.Wait(10000));
            }
            finally
            {
                com.Abort();
                listener.Stop();
            }
            Assert.Equal(Enum_CommActionEvent.ActionSuc, outcome);
        }

        [Fact]
        public void ASynAddReturnsWhenAListenerCancelsTheAction()
        {
            var com = TcpPlc(stream =>
            {
                var drop = new byte[64];
                while (stream.Read(drop, 0, drop.Length) > 0) { }
            }, out var listener);
            com.Event += (sender, e) =>
            {
                // Setting Cancel on SendBefore stops the action before its frame is sent.
                if (e.E == Enum_CommActionEvent.SendBefore)
                    e.Handle = Enum_CommEventHandle.Cancel;
            };
            var added = new ManualResetEventSlim();
            try
            {
                com.Start();
                // The synchronous Add runs on a background thread. If it never returned, the wait
                // below would fail after ten seconds instead of blocking the test run.
                new Thread(() =>
                {
                    com.Add(new CommAction(new CommTestPackage()) { E = Enum_ICommAction.Syn });
                    added.Set();
                }) { IsBackground = true }.Start();
                Assert.True(added.Wait(10000));
            }
            finally
            {
                com.Abort();
                listener.Stop();
            }
        }

        [Fact]
        public void AFirmwareUploadStartsWithAnUploadHeader()
        {
            var frame = new byte[64];
            new MCUploadStart(Enum_MCUpload.Firmware, null).Write(frame, 0, frame.Length, out int nwrite);
            // The text starts after the frame's first eight bytes and ends before its last two.
            Assert.Equal("up_firmware", Encoding.ASCII.GetString(frame, 8, nwrite - 10));
        }
    }
}
