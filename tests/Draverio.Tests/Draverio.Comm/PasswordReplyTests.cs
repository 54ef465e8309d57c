using System.Linq;
using Draverio.Comm.Commands.Downloads;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Xunit;

namespace Draverio.Tests.Comm
{
    /// <summary>
    /// The download password stage (DownloadRunner.IvPassword, in the IDE, which loads WPF): the
    /// password goes as its MD5 in a DownloadPasswordPackage, whose reply parser gives what the
    /// runner reads; a wrong password comes back as RC_ERR_INVALID_PARA.
    /// </summary>
    public class PasswordReplyTests
    {
        [Fact]
        public void ThePasswordGoesAsItsDigestAndAWrongOneIsReadAsBadPara()
        {
            var md5 = new MD5String("secret").Data;
            var package = new DownloadPasswordPackage() { Password = "secret", Password_MD5 = md5 };
            var request = new byte[64];
            Assert.Null(package.Write(request, 0, request.Length, out int nwrite));
            Assert.Equal(new byte[] { 0xF0, 0xF1, 0xF2, (byte)nwrite, 0, 0x06 }, request.Take(6));
            Assert.Equal(new[] { (byte)md5.Length }.Concat(md5), request.Skip(6).Take(1 + md5.Length));

            var refused = CommTests.Reply((byte)FGs_ERR_CODE.RC_ERR_INVALID_PARA);
            Assert.Equal(Enum_CommError.BadPara, package.Read(refused, 0, refused.Length).E);
            var accepted = CommTests.Reply((byte)FGs_ERR_CODE.RC_OK);
            Assert.Null(package.Read(accepted, 0, accepted.Length));
        }
    }
}
