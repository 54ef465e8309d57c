using Draverio.Common.Comm;
using Draverio.Common.Programs.Values;
using Xunit;

namespace Draverio.Tests.Common.P6
{
    public class CommDefinesTests
    {
        [Theory]
        [InlineData(0x0000, Enum_IValBaseType.X, "X005")]
        [InlineData(0x2710, Enum_IValBaseType.Y, "Y005")]
        [InlineData(0x4E20, Enum_IValBaseType.AI, "AI5")]
        [InlineData(0x5020, Enum_IValBaseType.AO, "AO5")]
        [InlineData(0x7530, Enum_IValBaseType.M, "M5")]
        [InlineData(0x9C40, Enum_IValBaseType.D, "D5")]
        [InlineData(0xBC40, Enum_IValBaseType.V, "V5")]
        [InlineData(0xBC48, Enum_IValBaseType.Z, "Z5")]
        [InlineData(0xC350, Enum_IValBaseType.S, "S5")]
        [InlineData(0xEA60, Enum_IValBaseType.CV, "CV5")]
        [InlineData(0xEB60, Enum_IValBaseType.TV, "TV5")]
        [InlineData(0xEC60, Enum_IValBaseType.C, "C5")]
        [InlineData(0xED60, Enum_IValBaseType.T, "T5")]
        public void ModbusAddressOfEachBlockMapsBackToItsRegister(int address, Enum_IValBaseType bas, string register)
        {
            Assert.Equal(bas, CommDefines.GetPlsTableBaseType((ushort)address));
            Assert.Equal(register, CommDefines.GetRegisterFromModbusAddress((ushort)(address + 5)));
        }

        [Fact]
        public void AddressesInsideOrPastABlockAreNoBase()
        {
            Assert.Equal(Enum_IValBaseType.NULL, CommDefines.GetPlsTableBaseType(0x2711));
            Assert.Equal("Y010", CommDefines.GetRegisterFromModbusAddress(0x2710 + 8));
            Assert.Equal("X017", CommDefines.GetRegisterFromModbusAddress(15));
            Assert.Equal("T4767", CommDefines.GetRegisterFromModbusAddress(ushort.MaxValue));
        }
    }
}
