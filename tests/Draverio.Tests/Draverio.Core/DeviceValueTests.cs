using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Devices;
using Draverio.Core.Programs.Values;
using Xunit;

namespace Draverio.Tests.Core
{
    public class DeviceRangeTests
    {
        /// <summary>
        /// The program builds each model from Xmls/Devices.xml and hands the project's model to
        /// ValBaseType.SetDevice; a register is then checked against that model's ranges. X is
        /// numbered in octal, X000..X177 on the base unit and X1000..X2777 on the expansions.
        /// </summary>
        [Fact]
        public void A_register_is_checked_against_the_ranges_of_a_shipped_model()
        {
            var xe = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Xmls", "Default", "Devices.xml"))
                .Root.Element("Catalog").Element("Device");
            var device = new Device(null, xe);
            ValBaseType.SetDevice(device);

            var xranges = device.Ranges.Where(r => r.Bas.E == Enum_IValBaseType.X).ToList();
            Assert.Equal(new[] { "000", "177", "1000", "2777" }, xranges.SelectMany(r => new[] { r.MininumOffset, r.MaxinumOffset }));
            Assert.Equal(Enum_IDeviceRegisterRangeItem.Extension, xranges[1].E);
            // Not a motion controller, and not an RT1061 model.
            Assert.DoesNotContain(device.Ranges, r => r.Bas.E == Enum_IValBaseType.R || r.Bas.E == Enum_IValBaseType.RT1LI);

            var x = ValBaseType.Get(Enum_IValBaseType.X);
            Assert.True(x.Contain(127));
            Assert.False(x.Contain(128));
            Assert.True(x.Contain(512));
            Assert.False(x.ContainEx(127));
            // A run of registers must end inside the range it starts in.
            Assert.False(x.Contain(126, 4));
        }

        /// <summary>
        /// The loaders build each model with its catalog's series, so a motion controller keeps
        /// the register types that only it has.
        /// </summary>
        [Fact]
        public void A_motion_controller_keeps_its_own_register_types()
        {
            var xe = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Xmls", "Default", "Devices.xml"))
                .Root.Elements("Catalog").Single(c => (string)c.Attribute("Name") == "MC").Element("Device");
            var device = new Device(null, xe, DeviceSeries.MC);

            Assert.Contains(device.Ranges, r => r.Bas.E == Enum_IValBaseType.R);
        }

        /// <summary>
        /// A model nested in another starts from its parent's holding ranges; its own
        /// HoldingCapability replaces the parent's range of that kind, which the project's
        /// holding parameters then read.
        /// </summary>
        [Fact]
        public void A_child_models_holding_range_replaces_its_parents()
        {
            var xe = XElement.Parse("<Device Name=\"P\" Code=\"1\"><HoldingCapability Name=\"D\" Mininum=\"0\" Maxinum=\"99\"/>"
                + "<Device Name=\"C\" Code=\"2\"><HoldingCapability Name=\"D\" Mininum=\"100\" Maxinum=\"199\"/></Device></Device>");
            var child = new Device(null, xe).Children.Single();

            var d = Assert.Single(child.Holding.Items, i => i.Core.E == Enum_IValBaseType.D);
            Assert.Equal(100, d.Start);
            Assert.Equal(199, d.End);
        }
    }

    public class ValueTableTests
    {
        /// <summary>
        /// How many registers one value takes, by which the initial value reads and the STL
        /// checker step through a table: a wide value over bits takes its bits, and the counters
        /// from CV200 on are 32 bits wide, so a double word there takes one register.
        /// </summary>
        [Fact]
        public void A_value_takes_registers_by_its_width_and_its_area()
        {
            var m = ValBaseType.Get(Enum_IValBaseType.M);
            var cv = ValBaseType.Get(Enum_IValBaseType.CV);

            Assert.Equal(1, ValDataType.Bool.GetOccupiedCount(m, 0));
            Assert.Equal(32, ValDataType.DWord.GetOccupiedCount(m, 0));
            Assert.Equal(2, ValDataType.DWord.GetOccupiedCount(cv, 199));
            Assert.Equal(1, ValDataType.DWord.GetOccupiedCount(cv, 200));
        }
    }
}
