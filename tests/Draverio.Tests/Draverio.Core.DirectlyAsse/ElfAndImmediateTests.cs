using System;
using System.IO;
using System.Linq;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Elfs;
using Draverio.Core.DirectlyAsse.Machines;
using Xunit;

namespace Draverio.Tests.DraverioCoreDirectlyAsse
{
    public class ElfAndImmediateTests
    {
        /// <summary>
        /// A small ELF32 image (little-endian, linked with its data at 0x20000000) whose symbol
        /// table holds counter (4 bytes) and limits (16 bytes, right after it).
        /// </summary>
        const string SmallImage = ""
            + "f0VMRgEBAQAAAAAAAAAAAAIAtwABAAAAAAAAADQAAADMAQAAAAAAADQAIAABACgABQAEAAEAAABUAAAAAAAAIAAAACAUAAAA"
            + "FAAAAAYAAAABAAAABQAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAQAAAAQAACAAAAAAAAABAAAAAAAAAAAg"
            + "AAAAAAMAAQAaAAAAFAAAIAAAAAAQAAEABAAAABQAACAAAAAAEAABABIAAAAEAAAgEAAAABEAAQAZAAAAFAAAIAAAAAAQAAEA"
            + "JQAAAAAAACAEAAAAEQABAC0AAAAUAAAgAAAAABAAAQA5AAAAFAAAIAAAAAAQAAEAQQAAABQAACAAAAAAEAABAEgAAAAUAAAg"
            + "AAAAABAAAQBNAAAAAAAIAAAAAAAQAAEAVAAAAAAAACAAAAAAEAABAAAkZABfX2Jzc19zdGFydF9fAGxpbWl0cwBfX2Jzc19l"
            + "bmRfXwBjb3VudGVyAF9fYnNzX3N0YXJ0AF9fZW5kX18AX2VkYXRhAF9lbmQAX3N0YWNrAF9fZGF0YV9zdGFydAAALnN5bXRh"
            + "YgAuc3RydGFiAC5zaHN0cnRhYgAuZGF0YQAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAbAAAA"
            + "AQAAAAMAAAAAAAAgVAAAABQAAAAAAAAAAAAAAAEAAAAAAAAAAQAAAAIAAAAAAAAAAAAAAGgAAADgAAAAAwAAAAMAAAAEAAAA"
            + "EAAAAAkAAAADAAAAAAAAAAAAAABIAQAAYQAAAAAAAAAAAAAAAQAAAAAAAAARAAAAAwAAAAAAAAAAAAAAqQEAACEAAAAAAAAA"
            + "AAAAAAEAAAAAAAAA";

        /// <summary>
        /// The compile system's address table reads an image's symbols through ElfReader: each
        /// symbol comes back with its name, address and size.
        /// </summary>
        [Fact]
        public void An_image_symbols_are_read_back_with_address_and_size()
        {
            string file = Path.Combine(Path.GetTempPath(), "draverio_small_" + Guid.NewGuid().ToString("N") + ".elf");
            File.WriteAllBytes(file, Convert.FromBase64String(SmallImage));
            try
            {
                var symbols = new ElfReader().GetMemAddresses(file);
                var counter = symbols.Single(s => s.Name == "counter");
                var limits = symbols.Single(s => s.Name == "limits");
                Assert.Equal(0x20000000u, counter.Address);
                Assert.Equal(4u, counter.Size);
                Assert.Equal(0x20000004u, limits.Address);
                Assert.Equal(16u, limits.Size);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A modified immediate whose top bit is bit 26 keeps all eight bits of its constant, the
        /// lowest (bit 19) included: AND r3, r4, #0x04080000 is F004 6381 (rotation 13, low bits 1).
        /// </summary>
        [Fact]
        public void An_immediate_rotated_by_thirteen_keeps_its_lowest_bit()
        {
            var thumb = new DAThumb(Enum_DAThumb.AND, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            thumb.Operands.Add("r3");
            thumb.Operands.Add("r4");
            thumb.Operands.Add("#67633152");
            var ms = new MemoryStream();
            new DAMachineCoder().Determine(thumb).Write(new BinaryWriter(ms));
            Assert.Equal(new byte[] { 0x04, 0xF0, 0x81, 0x63 }, ms.ToArray());
        }
    }
}
