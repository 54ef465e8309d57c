using System;
using System.Threading;
using Draverio.Comm;
using Draverio.Comm.Commands.Downloads;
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
            int frames = 0;
            var com = CommTests.TcpPlc(stream =>
            {
                var buffer = new byte[64];
                while (stream.Read(buffer, 0, buffer.Length) > 0)
                {
                    frames++;
                    var reply = CommTests.Reply((byte)FGs_ERR_CODE.RC_ERR_INVALID_PARA);
                    stream.Write(reply, 0, reply.Length);
                }
            }, out var listener);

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
