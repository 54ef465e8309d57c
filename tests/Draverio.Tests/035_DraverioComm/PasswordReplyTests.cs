using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Draverio.Comm;
using Draverio.Comm.Commands.Downloads;
using Draverio.Comm.Core;
using Draverio.Common.Comm;
using Xunit;

namespace Draverio.Tests.Comm
{
    public class PasswordReplyTests
    {
        // A wrong download password: the PLC answers RC_ERR_INVALID_PARA, which the reply parser gives
        // as BadPara, the result DownloadRunner's password stage waits for; its NextRetry takes the
        // refusal without sending the password again.
        [Fact]
        public void AWrongPasswordReplyIsTakenOnce()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int frames = 0;
            var plc = new Thread(() =>
            {
                try
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        var buffer = new byte[64];
                        while (stream.Read(buffer, 0, buffer.Length) > 0)
                        {
                            frames++;
                            var reply = new byte[] { 0xF0, 0xF1, 0xF2, 8, 0, (byte)FGs_ERR_CODE.RC_ERR_INVALID_PARA, 0, 0 };
                            CRC16.WriteCRC(reply, 0, 6, reply, 6);
                            stream.Write(reply, 0, reply.Length);
                        }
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

            var refused = new ManualResetEventSlim();
            Enum_CommError? error = null;
            bool timedout = false;
            com.Event += (sender, e) =>
            {
                if (e.E == Enum_CommActionEvent.RecvAfter && e.Error?.E == Enum_CommError.BadPara)
                {
                    error = e.Error.E;
                    e.Handle = Enum_CommEventHandle.NextRetry;
                    refused.Set();
                }
                if (e.E == Enum_CommActionEvent.ReTryTimeOut)
                    timedout = true;
            };
            try
            {
                com.Start();
                com.Add(new CommAction(new DownloadPasswordPackage() { Password = "wrong" }));
                Assert.True(refused.Wait(10000));
                Thread.Sleep(300);
            }
            finally
            {
                com.Abort();
                listener.Stop();
            }
            Assert.Equal(Enum_CommError.BadPara, error);
            Assert.False(timedout);
            Assert.Equal(1, frames);
        }
    }
}
