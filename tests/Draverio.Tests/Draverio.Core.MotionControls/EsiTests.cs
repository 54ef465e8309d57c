/*
 * Parses a small EtherCAT slave description and reads one device's sync managers and PDOs with the
 * parser's element loaders. Each PDO's Sm attribute is checked as an index into the list of sync
 * managers, "#x" values are checked as hexadecimal numbers, and a PDO's bit size as the sum of its
 * entries' bit sizes. A second test reads an object's name through ObjectType.Load.
 */
using System.Linq;
using System.Xml.Linq;
using Draverio.Core.MotionControls.Parser.ESI;
using Xunit;

namespace Draverio.Tests.MotionControls
{
    public class EsiTests
    {
        // One drive in the ESI layout: sync managers, an RxPDO and a TxPDO (their Sm as an attribute).
        private const string Esi =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
            "<EtherCATInfo>\n" +
            "  <Vendor><Id>#x00000B95</Id><Name>Test Vendor</Name></Vendor>\n" +
            "  <Descriptions>\n" +
            "    <Groups><Group><Type>Drives</Type><Name>Drives</Name></Group></Groups>\n" +
            "    <Devices>\n" +
            "      <Device>\n" +
            "        <Type ProductCode=\"#x00001234\" RevisionNo=\"#x00000002\">TestDrive</Type>\n" +
            "        <Name>Test servo drive</Name>\n" +
            "        <GroupType>Drives</GroupType>\n" +
            "        <Sm DefaultSize=\"128\" StartAddress=\"#x1000\" Enable=\"1\">MBoxOut</Sm>\n" +
            "        <Sm DefaultSize=\"128\" StartAddress=\"#x1080\" Enable=\"1\">MBoxIn</Sm>\n" +
            "        <Sm StartAddress=\"#x1100\" Enable=\"1\">Outputs</Sm>\n" +
            "        <Sm StartAddress=\"#x1400\" Enable=\"1\">Inputs</Sm>\n" +
            "        <RxPdo Fixed=\"1\" Mandatory=\"1\" Sm=\"2\"><Index>#x1600</Index><Name>Outputs</Name>\n" +
            "          <Entry><Index>#x6040</Index><SubIndex>0</SubIndex><BitSize>16</BitSize><Name>Controlword</Name><DataType>UINT</DataType></Entry>\n" +
            "          <Entry><Index>#x607A</Index><SubIndex>0</SubIndex><BitSize>32</BitSize><Name>Target position</Name><DataType>DINT</DataType></Entry>\n" +
            "        </RxPdo>\n" +
            "        <TxPdo Fixed=\"1\" Mandatory=\"1\" Sm=\"3\"><Index>#x1A00</Index><Name>Inputs</Name>\n" +
            "          <Entry><Index>#x6041</Index><SubIndex>0</SubIndex><BitSize>16</BitSize><Name>Statusword</Name><DataType>UINT</DataType></Entry>\n" +
            "        </TxPdo>\n" +
            "      </Device>\n" +
            "    </Devices>\n" +
            "  </Descriptions>\n" +
            "</EtherCATInfo>\n";

        // ESIFile, Device_ESI and the slave's wrappers (EtherCatSlave, PdoWrapper) hold or reach the
        // WPF icons (ImageSource), which cannot load here, so the device's sync managers and PDOs are
        // read by the parser's own element loaders, as Device_ESI.Load calls them.
        [Fact]
        public void EsiDevicePdosAreReadOntoTheirSyncManagers()
        {
            // The text holds exactly one Device, so Single also confirms that the document parsed
            // as laid out.
            XElement device = XDocument.Parse(Esi).Descendants("Device").Single();

            // The sync managers are kept in document order, because a PDO's Sm value is a
            // zero-based index into this list: Sm="2" picks Outputs and Sm="3" picks Inputs.
            var sms = device.Elements("Sm").Select(SM_Device.Load).ToList();
            var rx = PdoType.Load(device.Element("RxPdo"));
            var tx = PdoType.Load(device.Element("TxPdo"));

            Assert.Equal(new[] { "MBoxOut", "MBoxIn", "Outputs", "Inputs" }, sms.Select(sm => sm.Value));
            Assert.Equal(128u, sms[0].DefaultSize.Value.Value);
            Assert.Equal("Outputs", sms[rx.Sm.Value].Value);
            Assert.True(rx.Fixed);
            Assert.True(rx.Mandatory);
            Assert.Equal(0x1600u, rx.Index.Value);
            // 16 bits for Controlword plus 32 for Target position gives 48.
            Assert.Equal(48, rx.BitSize);
            Assert.Equal(new[] { "Controlword", "Target position" }, rx.Entries.Select(e => e.Name.Content));
            // "#x607A" is read as hexadecimal, so it becomes 0x607A and not a decimal number.
            Assert.Equal(0x607Au, rx.Entries[1].Index.Value);
            Assert.Equal("DINT", rx.Entries[1].DataType);
            Assert.Equal("Inputs", sms[tx.Sm.Value].Value);
            Assert.Equal(16, tx.BitSize);
            // The size follows the entry list after it has been read once.
            rx.Entries.RemoveAt(1);
            // With Target position removed, only Controlword's 16 bits remain.
            Assert.Equal(16, rx.BitSize);
        }

        [Fact]
        public void EsiObjectNamesAreRead()
        {
            var obj = ObjectType.Load(XElement.Parse(
                "<Object><Index>#x6040</Index><Name>Controlword</Name><Type>UINT</Type><BitSize>16</BitSize></Object>"));

            // Names is a collection. This Object has one Name element, whose text is its Content.
            Assert.Equal("Controlword", obj.Names.Single().Content);
        }
    }
}
