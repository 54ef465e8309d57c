using Draverio.Common.Collection;
using Xunit;

namespace Draverio.Tests.Common.UI
{
    /// <summary>
    /// MPasswordBox keeps only the MD5String of what is typed; the project saves its text form.
    /// </summary>
    public class PasswordHashTests
    {
        [Fact]
        public void PasswordHashKeepsTwelveBytesAndReadsBackFromItsText()
        {
            var hash = new MD5String("abc");
            Assert.Equal("3:90-01-50-98-3C-D2-4F-B0-D6-96-3F-7D", hash.ToString());
            var read = MD5String.Parse(hash.ToString());
            Assert.True(read.Equals(hash));
            Assert.Equal(3, read.OriginLength);
            Assert.False(new MD5String("abd").Equals(hash));
            Assert.Equal("0:", new MD5String("").ToString());

            // Text without a length part reads as no hash; an unreadable pair reads as 0.
            Assert.Empty(MD5String.Parse("90-01-50").Data);
            Assert.Equal(new byte[] { 0x90, 0x00 }, MD5String.Parse("2:90-ZZ").Data);
        }
    }
}
