/*
 * Round-trips an AppInteractionMessage through WriteData and ReadData with each kind of argument
 * it carries here (byte, short, int, string, AppInteractionInfo and ModbusReturnTable) and checks
 * that each comes back with its type and fields. It then cuts a written message short and expects
 * ReadData to refuse it.
 */
using System;
using Draverio.Common;
using Xunit;

namespace Draverio.Tests.Common
{
    public class AppInteractionMessageTests
    {
        [Fact]
        public void MessageReadsBackWhatItWrote()
        {
            var com = new AppInteractionInfo.COMInfo(2, AppInteractionInfo.COMInfo.Types.Simulate_Inner, AppInteractionInfo.COMInfo.Usages.Modbus_Slave, "COM3", 4, 1, 0, 2, 500);
            // COM485 is passed as null, and the asserts show it reads back as a COMInfo of type
            // Null; the accented path checks that non-ASCII text survives.
            var info = new AppInteractionInfo(7, new Draverio.Common.Version(3, 21, 9), "d:\\proj\u00e9.dvr", Enum_AppInterStatus.Monitor, com, null, new byte[] { 9 });
            var table = new ModbusReturnTable(5, new[] { new ModbusReturnItem(3, 100, 2, new byte[] { 0x12, 0x34 }) });
            // -70000 lies outside the short range, so it checks that the int argument keeps its
            // full width.
            var sent = new AppInteractionMessage(42, AppInteractionMessage.Types.SendAppInfo, (byte)1, (short)-2, -70000, "\u4E2D", info, table, null, 99);

            var data = new byte[1024];
            int len = 0;
            // WriteData writes from position len and moves len past what it wrote, leaving the
            // byte count in len.
            sent.WriteData(data, ref len);
            // ReadData is given the number of valid bytes through read; the truncated case below
            // passes the whole array length the same way.
            int read = len;
            AppInteractionMessage got = AppInteractionMessage.ReadData(data, ref read);

            Assert.Equal(42u, got.AppID);
            Assert.Equal(AppInteractionMessage.Types.SendAppInfo, got.Type);
            // A null argument ends the list, so 99 is not read.
            Assert.Equal(6, got.Args.Length);
            Assert.Equal((byte)1, got.Args[0]);
            Assert.Equal((short)-2, got.Args[1]);
            Assert.Equal(-70000, got.Args[2]);
            Assert.Equal("\u4E2D", got.Args[3]);
            var gotinfo = Assert.IsType<AppInteractionInfo>(got.Args[4]);
            Assert.Equal(7u, gotinfo.AppID);
            Assert.Equal("3.21.9", gotinfo.Version.ToString());
            Assert.Equal("d:\\proj\u00e9.dvr", gotinfo.ProjName);
            Assert.Equal(Enum_AppInterStatus.Monitor, gotinfo.LadderMode);
            Assert.Equal("COM3", gotinfo.COM232.SerialPortName);
            Assert.Equal(AppInteractionInfo.COMInfo.Usages.Modbus_Slave, gotinfo.COM232.Usage);
            Assert.Equal(500, gotinfo.COM232.Timeout);
            // The null COM485 argument comes back as a COMInfo whose type is Null, not as a null
            // reference.
            Assert.Equal(AppInteractionInfo.COMInfo.Types.Null, gotinfo.COM485.Type);
            var gottable = Assert.IsType<ModbusReturnTable>(got.Args[5]);
            Assert.Equal((byte)5, gottable.SlaveID);
            Assert.Equal(100, gottable.Items[0].MasterAddress);
            Assert.Equal(new byte[] { 0x12, 0x34 }, gottable.Items[0].Datas);

            // A string whose length runs past the received bytes is refused.
            var cut = new AppInteractionMessage(1, AppInteractionMessage.Types.SendOpeningFile, "a long file name");
            len = 0;
            cut.WriteData(data, ref len);
            // Dropping the last five bytes cuts into the string's characters.
            var shortdata = new byte[len - 5];
            Array.Copy(data, shortdata, shortdata.Length);
            int shortlen = shortdata.Length;
            Assert.Throws<ArgumentOutOfRangeException>(() => AppInteractionMessage.ReadData(shortdata, ref shortlen));
        }
    }
}
