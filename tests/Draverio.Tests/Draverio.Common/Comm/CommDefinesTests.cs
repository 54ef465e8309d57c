/*
 * Checks the Modbus address map: the start of each register block maps to its base type, and any
 * address maps to a register name by its offset from the block it falls in.
 */
using Draverio.Common.Comm;
using Draverio.Common.Programs.Values;
using Xunit;

namespace Draverio.Tests.Common.Comm
{
    public class CommDefinesTests
    {
        [Theory]
        [InlineData(0x2710, Enum_IValBaseType.Y, "Y005")]
        [InlineData(0x9C40, Enum_IValBaseType.D, "D5")]
        [InlineData(0xED60, Enum_IValBaseType.T, "T5")]
        public void ModbusAddressOfEachBlockMapsBackToItsRegister(int address, Enum_IValBaseType bas, string register)
        {
            Assert.Equal(bas, CommDefines.GetPlsTableBaseType((ushort)address));
            // An offset of 5 from each base gives Y005, D5 and T5.
            Assert.Equal(register, CommDefines.GetRegisterFromModbusAddress((ushort)(address + 5)));
        }

        [Fact]
        public void AddressesInsideOrPastABlockAreNoBase()
        {
            // 0x2711 lies inside the Y block but is not its start, so it has no base type.
            Assert.Equal(Enum_IValBaseType.NULL, CommDefines.GetPlsTableBaseType(0x2711));
            // X and Y offsets are printed in octal with three digits: 8 gives Y010, and 15 in the
            // block at 0 gives X017; T is decimal, so 65535 − 60768 gives T4767.
            Assert.Equal("Y010", CommDefines.GetRegisterFromModbusAddress(0x2710 + 8));
            Assert.Equal("X017", CommDefines.GetRegisterFromModbusAddress(15));
            Assert.Equal("T4767", CommDefines.GetRegisterFromModbusAddress(ushort.MaxValue));
        }
    }
}
