/*
 * Checks QConverters' conversions between text and numbers, and between text and bytes, in both
 * directions, and that Assert rejects text that doesn't parse or doesn't fit.
 */
using System;
using Draverio.Common.Converters.Objects;
using Xunit;

namespace Draverio.Tests.Common
{
    public class ConverterTests
    {
        [Fact]
        public void ValueConvertersRoundTripAndRefuseBadText()
        {
            Assert.Equal(255, QConverters.SH2.ToTarget("ff"));
            Assert.Equal("0A", QConverters.SH2.ToSource(10));
            // 10 is padded to two uppercase digits, and -1 is printed as its 32-bit two's
            // complement, eight digits long.
            Assert.Equal("FFFFFFFF", QConverters.SH2.ToSource(-1));
            Assert.Equal(-1234, QConverters.SI.ToTarget("-1234"));
            Assert.Equal("-2147483648", QConverters.SI.ToSource(int.MinValue));
            Assert.True(QConverters.SI.Assert("-2147483648"));
            // 2147483648 is one past int.MaxValue, so it is refused.
            Assert.False(QConverters.SI.Assert("2147483648"));
            Assert.False(QConverters.SH2.Assert("12G"));
            Assert.False(QConverters.SI.Assert("1-2"));
            Assert.False(QConverters.SI.Assert(""));

            // 1065353216 is 0x3F800000, the IEEE 754 bit pattern of 1.0f; IFP reinterprets the
            // bits, while IF converts the value.
            Assert.Equal(1.0f, QConverters.IFP.ToTarget(1065353216));
            Assert.Equal(1065353216, QConverters.IFP.ToSource(1.0f));
            Assert.Equal(3.0f, QConverters.IF.ToTarget(3));

            var bcd = new QConverter_BCD();
            // Each decimal digit of 1234 becomes one nibble, giving 0x1234; ToSource reverses
            // this.
            Assert.Equal((ushort)0x1234, bcd.ToTarget(1234));
            Assert.Equal((ushort)9876, bcd.ToSource(0x9876));

            // With these flags, output bytes are uppercase and separated by spaces, while parsing
            // also accepts lowercase.
            var hex = new QConverter_SHex_Bytes(false, true);
            Assert.Equal("0A FF 10", hex.ToSource(new byte[] { 0x0A, 0xFF, 0x10 }));
            Assert.Equal(new byte[] { 0x0A, 0xFF }, hex.ToTarget("0a ff"));
            Assert.Throws<FormatException>(() => hex.ToTarget("0a zz"));
            // The other flags read a 0x prefix with no spaces between the bytes.
            Assert.Equal(new byte[] { 0x0A, 0xFF }, new QConverter_SHex_Bytes(true, false).ToTarget("0x0AFF"));

            Assert.Equal("hello", QConverters.SB_UTF8.ToSource(QConverters.SB_UTF8.ToTarget("hello")));
        }

        [Fact]
        public void FloatTextKeepsSevenSignificantDigits()
        {
            var conv = new QConverter_F32_S();
            // 123.456f is not exact in binary, yet seven significant digits print it as 123.456,
            // and 1000000f prints with no exponent.
            Assert.Equal("123.456", conv.ToTarget(123.456f));
            Assert.Equal("1000000", conv.ToTarget(1000000f));
        }
    }
}
