using System;
using System.IO;
using Draverio.Core.DirectlyAsse.DynPins;
using Xunit;

namespace Draverio.Tests.DraverioCoreDirectlyAsse
{
    /// <summary>
    /// The dynamic pins of a compiled program (DASystem.DynamicRelink): when the global area or
    /// the pulse index of the download image moves, the address words that point into the global
    /// area and the MOV immediates that hold the pulse index are rewritten in the ELF file.
    /// </summary>
    public class DynPinsTests : IDisposable
    {
        // An ELF32 header with no sections, an address literal at 0x40 and "movs r0, #5" at 0x44.
        const int LiteralOffset = 0x40, MovOffset = 0x44;
        readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".elf");

        public DynPinsTests()
        {
            var data = new byte[0x48];
            new byte[] { 0x7f, (byte)'E', (byte)'L', (byte)'F', 1, 1, 1 }.CopyTo(data, 0);
            data[0x14] = 1; // e_version: the current version, as every image holds
            BitConverter.GetBytes(0x20001000u).CopyTo(data, LiteralOffset);
            BitConverter.GetBytes((ushort)0x2005).CopyTo(data, MovOffset);
            File.WriteAllBytes(file, data);
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        static DADynPins Pins(uint globaladdress, int pulseindex)
        {
            var pins = new DADynPins(globaladdress, pulseindex);
            pins.GPins.Add(new DAGlobalPin(LiteralOffset));
            pins.PPins.Add(new DAPulseIndexPin(MovOffset));
            return pins;
        }

        [Fact]
        public void MovedGlobalsAndPulseIndexAreRewrittenInTheImage()
        {
            var pins = Pins(0x20001000, 5);
            pins.Move(0x20001100, 8);

            Assert.True(pins.Relink(null, file));

            var data = File.ReadAllBytes(file);
            Assert.Equal(0x20001100u, BitConverter.ToUInt32(data, LiteralOffset));
            Assert.Equal((ushort)0x2008, BitConverter.ToUInt16(data, MovOffset));
            Assert.Equal(0, pins.GlobalMoved);
            Assert.Equal(0, pins.PulseIndexMoved);
        }

        [Fact]
        public void APulseIndexTheMovCannotHoldIsRefusedAndNothingIsWritten()
        {
            var before = File.ReadAllBytes(file);
            var pins = Pins(0x20001000, 5);
            pins.Move(0x20001100, 5 + 300);

            Assert.False(pins.Relink(null, file));

            Assert.Equal(before, File.ReadAllBytes(file));
            Assert.Equal(0x100, pins.GlobalMoved);
            Assert.Equal(300, pins.PulseIndexMoved);
        }
    }
}
