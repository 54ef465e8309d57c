/*
 * Tests for the Delta and XD translators and their remap systems. The DVP tests build a masked
 * binary image in a temp file with WriteImage. They hand it to Translate, which runs
 * DeltaTranslator and deletes the file, and then compare each routine's unit text. The ISP test
 * writes a text program and reads back its device, routine and network. The remap tests feed
 * operands and units straight to the remappers and check the strings returned.
 */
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
        /// A 256-byte header, then the words and 16 bytes of 0xFF, masked with the key at offset
        /// 86 alone, or with the 4-byte key at 0x5E when one is given.
        /// </summary>
        private static string WriteImage(byte[] key4, params byte[] words)
        {
            byte key = 0x5A;
            // The 16 trailing 0xFF bytes close the body, so the 16 word bytes of each test make a
            // 32-byte body.
            byte[] body = words.Concat(Enumerable.Repeat((byte)0xFF, 16)).ToArray();
            byte[] bytes = new byte[256 + body.Length];
            // Byte 12 holds the body length in 4-byte units, so 32 bytes give 8.
            bytes[12] = (byte)(body.Length / 4);
            bytes[86] = key;
            if (key4 != null) key4.CopyTo(bytes, 0x5e);
            for (int i = 0; i < body.Length; i++)
                bytes[256 + i] = (byte)(body[i] ^ (key4 == null ? key : key4[i & 3]));
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, bytes);
            return path;
        }

        private static Draverio.Translators.Delta.DVPs.DeltaProject Translate(string path)
        {
            try
            {
                // The translator is disposed on return before the finally block deletes the file,
                // and the file is deleted even if translation throws.
                using (var trans = new DeltaTranslator(path))
                    return trans.Translate();
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DecodesContactCoilAndInstructionWithOperandsIntoTheMainRoutine()
        {
            var project = Translate(WriteImage(null,
                0x00, 0x24,             // LD X0
                0x0F, 0xC5,             // OUT Y17 (octal)
                0x28, 0x00,             // MOV
                0x0A, 0x80, 0x00, 0x80, // K10
                0x14, 0x86, 0x00, 0x86, // D10 (stored doubled)
                0x0F, 0x00));           // END
            var routine = Assert.Single(project.Routines);
            Assert.Equal(Enum_DeltaRoutine.Main, routine.E);
            var units = routine.Networks.Single().Units.Select(u => u.ToString()).ToArray();
            // X and Y operands come back as three digits, so Y17 reads Y017, and all three units
            // sit in the one network.
            Assert.Equal(new[] { "LD X000", "OUT Y017", "MOV K10 D10" }, units);
        }

        [Fact]
        public void AFloatAddWordIsNamedByItsInstructionTable()
        {
            // The operands are the same as in the MOV test, so only the instruction name comes
            // from the 0x01, 0x01 word.
            var project = Translate(WriteImage(null,
                0x00, 0x24,             // LD X0
                0x00, 0xC5,             // OUT Y0
                0x01, 0x01,             // DEADD
                0x0A, 0x80, 0x00, 0x80, // K10
                0x14, 0x86, 0x00, 0x86, // D10
                0x0F, 0x00));           // END
            var units = Assert.Single(project.Routines).Networks.Single().Units.Select(u => u.ToString());
            Assert.Equal(new[] { "LD X000", "OUT Y000", "DEADD K10 D10" }, units);
        }

        [Fact]
        public void FourByteKeyUnmasksAndAPLabelOpensASubroutineUpToSRET()
        {
            // FEND closes the main routine, P5 opens subroutine 5, and SRET closes that, so END
            // adds no third routine.
            var project = Translate(WriteImage(new byte[] { 0x01, 0x02, 0x03, 0x04 },
                0x00, 0x24, 0x00, 0xC5, // LD X0, OUT Y0
                0x1C, 0x00,             // FEND
                0x05, 0xB0,             // P5
                0x01, 0x28, 0x01, 0xC5, // LD M1, OUT Y1
                0x14, 0x00, 0x0F, 0x00)); // SRET, END
            Assert.Equal(2, project.Routines.Count);
            Assert.Equal(Enum_DeltaRoutine.Main, project.Routines[0].E);
            Assert.Equal(new[] { "LD X000", "OUT Y000" }, project.Routines[0].Networks[0].Units.Select(u => u.ToString()));
            Assert.Equal(Enum_DeltaRoutine.Sbr, project.Routines[1].E);
            Assert.Equal(5, project.Routines[1].ID);
            // M operands keep their bare number, while Y is padded to three digits.
            Assert.Equal(new[] { "LD M1", "OUT Y001" }, project.Routines[1].Networks[0].Units.Select(u => u.ToString()));
        }
    }

    public class DeltaIspTranslatorTests
    {
        [Fact]
        public void ReadsDeviceRoutineAndNetworkUnitsFromTheElementText()
        {
            string path = Path.GetTempFileName();
            // RECT_IN carries an instruction followed by its operands.
            File.WriteAllText(path, "DEVICE=DVP28SV\nPROGRAM_START\nP_Name=Main\nNETWORK_START\nLD=X0\nRECT_IN=MOV K1 D0\nOUT=Y0\nNETWORK_END\nPROGRAM_END\n");
            try
            {
                using (var trans = new Draverio.Translators.Delta.ISPs.DeltaTranslator(path))
                {
                    var project = trans.Translate();
                    Assert.Equal("DVP28SV", project.Device.Name);
                    var routine = Assert.Single(project.Routines);
                    Assert.Equal("Main", routine.Name);
                    var net = Assert.Single(routine.Networks);
                    // An LD line becomes one unit whose symbol joins key and operand, while the
                    // RECT_IN unit keeps MOV as its symbol and holds its operands apart.
                    Assert.Equal(new[] { "LD X0", "MOV" }, net.Inputs.Select(u => u.Symbol));
                    Assert.Equal(new[] { "K1", "D0" }, ((Draverio.Translators.Delta.ISPs.DeltaRect)net.Inputs[1]).Inputs);
                    Assert.Equal("Y0", Assert.Single(net.Outputs).DevName);
                }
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
            // Plain D stays as it is, an E index suffix becomes V, and TV5, the project's only
            // timer operand, maps to slot T0.
            Assert.Equal("D10", vr.Convert("D10"));
            Assert.Equal("D10V2", vr.Convert("D10E2"));
            Assert.Equal("T0", vr.Convert("TV5"));
            // As a DWORD the two words join with the second one high: 2 × 65536 + 1 = 131073.
            Assert.Equal("K131073", vr.Convert("K1", "K2", Draverio.Common.Programs.Values.Enum_IValDataType.DWORD));
        }

        [Fact]
        public void DeltaBonOutputsTheWordsBitNumberedByItsThirdOperand()
        {
            var vr = new DeltaValueRemapSystem(new Draverio.Translators.Delta.DVPs.DeltaProject());
            var bon = new DeltaUnit(0x68) { Name = "BON" };
            bon.Items.Add("D0");
            bon.Items.Add("M0");
            bon.Items.Add("K3");
            // BON with D0, M0 and K3 becomes an OUT from bit 3 of D0 to M0.
            Assert.Equal(new[] { "OUT", "D0.3", "M0" }, new DeltaUnitRemapBON().Convert(bon, vr));
        }

        [Fact]
        public void XDOperandsMapOntoThisProductsBases()
        {
            var vr = new XDValueRemapSystem(new XDProject());
            Assert.Equal("M10", vr.Convert("M10"));
            // SM0 maps to M8151 and SD10 to D8175, while M and K operands pass unchanged.
            Assert.Equal("M8151", vr.Convert("SM0"));
            Assert.Equal("D8175", vr.Convert("SD10"));
            Assert.Equal("K5", vr.Convert("K5"));
        }

        [Fact]
        public void XDTimerWithAnOddTimeBase_ScalesItsPresetOnce()
        {
            var vr = new XDValueRemapSystem(new XDProject());
            var tmr = new XDUnit("TMR", 0, 0);
            tmr.Args.Add("T0");
            tmr.Args.Add("K20");
            tmr.Args.Add("K50");
            // The args are timer, preset and time base; K10 equals 20 × 50 / 100, while the next
            // test's K100 base leaves the preset as it is.
            Assert.Equal("K10", new XDTMRRemap("TMR", "TMR").Convert(tmr, vr)[2]);
        }

        [Fact]
        public void XDTimerWithA100msTimeBase_KeepsItsPreset()
        {
            var vr = new XDValueRemapSystem(new XDProject());
            var tmr = new XDUnit("TMR", 0, 0);
            tmr.Args.Add("T0");
            tmr.Args.Add("K50");
            tmr.Args.Add("K100");
            Assert.Equal("K50", new XDTMRRemap("TMR", "TMR").Convert(tmr, vr)[2]);
        }
    }
}
