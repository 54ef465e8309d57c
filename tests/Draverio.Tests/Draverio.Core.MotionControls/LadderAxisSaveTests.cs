/*
 * Saves a LadderAxisCollection and a PowerOffCollection with BinaryFormatter, reads them back, and
 * calls OnDeserialized on the copy. The tests check that axis settings, IDs, parent links and the
 * order of power-off ranges survive. RoundTrip serializes and deserializes through one in-memory
 * stream.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Draverio.Common.MotionControls.LadderAxis;
using Draverio.Core.MotionControls.LadderAxis;
using Draverio.Core.MotionControls.PowerOffs;
using Xunit;

namespace Draverio.Tests.MotionControls
{
    /// <summary>
    /// What ProjectMC.Save puts into the project file, through the formatter the project file uses
    /// (ProjectMC itself reaches the comm settings of App.MC when made, so its parts are saved alone).
    /// </summary>
    public class LadderAxisSaveTests
    {
        private static T RoundTrip<T>(T graph)
        {
            // Recent .NET runtimes reject BinaryFormatter unless this switch is on, and Serialize
            // would throw without it.
            AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
            var stream = new MemoryStream();
#pragma warning disable SYSLIB0011
            new BinaryFormatter().Serialize(stream, graph);
            // The stream is rewound so Deserialize reads from the start of what was just written.
            stream.Position = 0;
            return (T)new BinaryFormatter().Deserialize(stream);
#pragma warning restore SYSLIB0011
        }

        [Fact]
        public void AxisSettingsComeBackAfterSaving()
        {
            var lac = new LadderAxisCollection(null);
            // An unused first axis makes the named one the second, which is why ID 1 and index 1
            // are checked.
            lac.Create();
            var axis = (LadderAxis)lac.Create();
            axis.Name = "Feed";
            axis.IsAxisModeRotary = true;
            axis.IsEncoderModeAbs = true;
            axis.PulsePerCycle = 2500;
            axis.SoftPosLimitEnable = true;
            axis.PosLimit = 350.5;
            axis.IsUseOriginSig = true;
            axis.HomeDir = Pole.Get(Enum_Pole.pos);
            axis.HomeTimeout = 9000;

            var loaded = RoundTrip(lac);
            // The deserialized copy needs OnDeserialized before use. Parent is asserted to be the
            // loaded collection afterward.
            loaded.OnDeserialized();

            Assert.Equal(2, loaded.Count);
            var back = (LadderAxis)loaded[1];
            Assert.Same(loaded, back.Parent);
            Assert.Equal(1, back.ID);
            Assert.Equal("Feed", back.Name);
            Assert.True(back.IsAxisModeRotary);
            Assert.True(back.IsEncoderModeAbs);
            Assert.Equal(2500, back.PulsePerCycle);
            Assert.True(back.SoftPosLimitEnable);
            Assert.Equal(350.5, back.PosLimit);
            Assert.True(back.IsUseOriginSig);
            Assert.Equal(Enum_Pole.pos, back.HomeDir.E);
            Assert.Equal(9000, back.HomeTimeout);
            // No signal source was set, so it comes back null even though IsUseOriginSig is true.
            Assert.Null(back.OriginSigSrc);
        }

        [Fact]
        public void PowerOffRangesComeBackInOrder()
        {
            var poc = new PowerOffCollection(null);
            // Ranges are added as 200 then 100, but the loaded collection lists 100 first, in
            // order of Start.
            poc.Add(null, 200, 10);
            poc.Add(null, 100, 8);

            var loaded = RoundTrip(poc);
            loaded.OnDeserialized();

            Assert.Equal(2, loaded.Count);
            Assert.Equal(100, loaded[0].Start);
            Assert.Equal(8, loaded[0].Count);
            Assert.Equal(200, loaded[1].Start);
            Assert.Same(loaded, ((PowerOff)loaded[1]).Parent);
        }
    }
}
