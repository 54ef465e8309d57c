using System.Xml.Linq;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.STBs;
using Draverio.Core.Programs.Modbuses;
using Xunit;

namespace Draverio.Tests.Core.P1
{
    public class CommDebuggerTests
    {
        /// <summary>
        /// The debugger counts a serial frame as Modbus when its last two bytes are the RTU CRC of
        /// the others.
        /// </summary>
        [Fact]
        public void A_Modbus_RTU_frame_is_told_by_its_CRC()
        {
            // Read holding registers: slave 1, address 0, 10 registers; CRC 0xCDC5, low byte first.
            var frame = new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A, 0xC5, 0xCD };
            Assert.True(CommDebugger.IsModbusRtu(frame));
            frame[5] = 0x0B;
            Assert.False(CommDebugger.IsModbusRtu(frame));
            Assert.False(CommDebugger.IsModbusRtu(new byte[] { 0xC5, 0xCD }));
        }
    }

    [Collection("CodeTree")]
    public class STBTests
    {
        /// <summary>
        /// An ST block of a ladder unit keeps its text through the unit's XML and its copy; a new
        /// text marks it uncompiled and tells the editor how much changed.
        /// </summary>
        [Fact]
        public void An_ST_block_keeps_its_text_through_XML_and_copy()
        {
            var stb = new STB(null) { Code = "A := B + 1;" };
            var xe = new XElement("Ex");
            stb.Save(xe);

            var loaded = new STB(null) { IsCompiledValid = true };
            STBChangedEventArgs changed = null;
            loaded.CodeChanged += (sender, e) => changed = e;
            loaded.Load(xe);

            Assert.Equal("A := B + 1;", loaded.Code);
            Assert.False(loaded.IsCompiledValid);
            Assert.Equal(0, changed.Count);
            Assert.Equal(11, changed.Changed);
            Assert.Equal("A := B + 1;", ((STB)loaded.Clone(null)).Code);
        }
    }
}
