/*
 * Modbus operations as indices 0 to 7, reads first; IModbusCode.HandleCode keeps a separate byte
 * value.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_ModbusCode : int
	{
		ReadCoil = 0,
		ReadDisperse = 1,
		ReadHolding = 2,
		ReadInput = 3,
		WriteSingleCoil = 4,
		WriteSingleValue = 5,
		WriteMultipleCoil = 6,
		WriteMultipleValue = 7,
	}
}
