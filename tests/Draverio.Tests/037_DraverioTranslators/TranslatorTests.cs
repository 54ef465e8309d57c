using System;
using System.IO;
using System.Linq;
using Draverio.Translators.Delta.DVPs;
using Draverio.Translators.Delta.Remap;
using Draverio.Translators.XD;
using Draverio.Translators.XD.Remap;
using Xunit;

namespace Draverio.Tests.Translators
{
    public class DeltaDvpTranslatorTests
    {
        /// <summary>
        /// A 256-byte header, then the words masked with the key at offset 86, then 16 bytes of
        /// 0xFF, so the single-key unmasking applies.
        /// </summary>
        private static string WriteImage(params byte[] words)
        {
            byte key = 0x5A;
            byte[] body = words.Concat(Enumerable.Repeat((byte)0xFF, 16)).ToArray();
            byte[] bytes = new byte[256 + body.Length];
            bytes[12] = (byte)(body.Length / 4);
            bytes[86] = key;
            for (int i = 0; i < body.Length; i++)
                bytes[256 + i] = (byte)(body[i] ^ key);
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void DecodesContactCoilAndInstructionWithOperandsIntoTheMainRoutine()
        {
            string path = WriteImage(
                0x00, 0x24,             // LD X0
                0x0F, 0xC5,             // OUT Y17 (octal)
                0x28, 0x00,             // MOV
                0x0A, 0x80, 0x00, 0x80, // K10
                0x14, 0x86, 0x00, 0x86, // D10 (stored doubled)
                0x0F, 0x00);            // END
            try
            {
                using (var trans = new DeltaTranslator(path))
                {
                    var project = trans.Translate();
                    var routine = Assert.Single(project.Routines);
                    Assert.Equal(Enum_DeltaRoutine.Main, routine.E);
                    var units = routine.Networks.Single().Units.Select(u => u.ToString()).ToArray();
                    Assert.Equal(new[] { "LD X000", "OUT Y017", "MOV K10 D10" }, units);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AnImageShorterThanItsHeaderIsRefused()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[10]);
            try
            {
                using (var trans = new DeltaTranslator(path))
                    Assert.Throws<IndexOutOfRangeException>(() => trans.Translate());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    public class RemapTests
    {
        [Fact]
        public void DeltaOperandsMapOntoTheDeviceRangesAndTimerSlots()
        {
            var project = new Draverio.Translators.Delta.DVPs.DeltaProject();
            var routine = new DeltaRoutine();
            var network = new DeltaNetwork();
            var tmr = new DeltaUnit(3) { Name = "TMR" };
            tmr.Items.Add("TV5");
            tmr.Items.Add("K10");
            network.Units.Add(tmr);
            routine.Networks.Add(network);
            project.Routines.Add(routine);
            var vr = new DeltaValueRemapSystem(project);
            Assert.Equal("D10", vr.Convert("D10"));
            Assert.Equal("D10V2", vr.Convert("D10E2"));
            Assert.Equal("T0", vr.Convert("TV5"));
            Assert.Equal("K131073", vr.Convert("K1", "K2", Draverio.Common.Programs.Values.Enum_IValDataType.DWORD));
        }

        [Fact]
        public void XDOperandsMapOntoThisProductsBases()
        {
            var vr = new XDValueRemapSystem(new XDProject());
            Assert.Equal("M10", vr.Convert("M10"));
            Assert.Equal("M8151", vr.Convert("SM0"));
            Assert.Equal("D8175", vr.Convert("SD10"));
            Assert.Equal("K5", vr.Convert("K5"));
        }
    }
}
