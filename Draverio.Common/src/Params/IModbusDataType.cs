/*
 * Wraps one Modbus data type value, listed by IPLCCommParams.ModbusDataTypeList.
 */
namespace Draverio.Common.Params
{
    public interface IModbusDataType
    {
        Enum_ModbusDataType E { get; }
    }
}
