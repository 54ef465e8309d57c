/*
 * Reads values through the ESI XML parser: a data type SubItem, numbers in hex or decimal text,
 * hex byte strings, and the access, category and PDO mapping flags. HexDecValue reads text that
 * starts with "#x" as hex and plain digits as decimal, and prints hex with a "0x" prefix.
 */
using System;
using System.Xml.Linq;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using Xunit;

namespace Draverio.Tests.Common.MotionControls
{
    public class EsiBaseValueTests
    {
        [Fact]
        public void SubItemOfAnEsiFileIsRead()
        {
            var ele = XElement.Parse(
                "<SubItem><SubIdx>#x0A</SubIdx><Name>Target position</Name><Type>DINT</Type>" +
                "<Comment LcId=\"1033\">in pulses</Comment><BitSize>32</BitSize><BitOffs>16</BitOffs>" +
                "<Flags><Access>rw</Access><Category>m</Category><PdoMapping>R</PdoMapping></Flags>" +
                "<Properties><Property><Name>Unit</Name><Value>inc</Value></Property></Properties></SubItem>");

            DataTypeSubItem item = DataTypeSubItem.Load(ele);

            // #x0A is hex, so the sub-index is 10.
            Assert.Equal(10u, item.SubIdx.Value.Value);
            Assert.Equal("Target position", item.Name);
            Assert.Equal(32, item.BitSize);
            Assert.Equal(16, item.BitOffs);
            Assert.Equal(1033, item.Comments[0].LcId);
            Assert.Equal("in pulses", item.Comments[0].Content);
            // The flag text here is lower case, and "rw", "m" and "R" map to RW, M and R.
            Assert.Equal(Access_Flag.RW, item.Access);
            Assert.Equal(Category_Flag.M, item.Category);
            Assert.Equal(PdoMapping_Flag.R, item.PdoMapping);
            Assert.Equal("inc", item.Properties[0].Value);
            // The property has no description element, so Desc stays null.
            Assert.Null(item.Properties[0].Desc);
        }

        [Fact]
        public void HexDecValueReadsHexDecimalAndNegativeText()
        {
            Assert.Equal(0x1A00u, HexDecValue.Parse("#x1A00").Value);
            Assert.Equal(16u, HexDecValue.Parse("16").Value);
            // Negative text reads as 0.
            Assert.Equal(0u, HexDecValue.Parse("-1").Value);
            Assert.Equal("0x1A00", HexDecValue.Parse("#x1A00").ToString());
            // ToString(4) pads the hex digits to four places, so 16, which is 0x10, prints as
            // "0010".
            Assert.Equal("0010", ((HexDecValue)16u).ToString(4));
            // The same value, 16, read from hex and from decimal text, compares equal.
            Assert.True(HexDecValue.Parse("#x10") == HexDecValue.Parse("16"));

            Assert.Throws<FormatException>(() => HexDecValue.Parse("#xZZ"));
            // Hex digits without the "#x" prefix are not valid decimal, so parsing fails.
            Assert.Throws<FormatException>(() => HexDecValue.Parse("1A00"));
        }

        [Fact]
        public void HexDataSkipsPairsThatAreNoHex()
        {
            HexData data = HexData.Parse("0x1A2B");
            Assert.Equal(new byte[] { 0x1A, 0x2B }, data.Data);
            Assert.Equal("1A2B", data.ToString());
            // ToString(true, true) adds the 0x prefix and puts a space between bytes.
            Assert.Equal("0x1A 2B", data.ToString(true, true));
            // The pair ZZ is skipped, and only 10 becomes a byte.
            Assert.Equal(new byte[] { 0x10 }, HexData.Parse("ZZ10").Data);
        }

        [Fact]
        public void FlagsOfAnEsiFileAreRead()
        {
            Assert.Equal(Access_Flag.ReadWrite, FlagHelper.ParseAccess("RW"));
            // Both "rt" and the empty string map to TR.
            Assert.Equal(PdoMapping_Flag.TR, FlagHelper.ParsePdoMap("rt"));
            Assert.Equal(PdoMapping_Flag.TR, FlagHelper.ParsePdoMap(""));

            Assert.Throws<ArgumentException>(() => FlagHelper.ParseAccess("xx"));
            // A whole word given as the category is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => FlagHelper.ParseCategory("required"));
        }
    }
}
