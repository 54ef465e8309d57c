/*
 * Protocols the communication debugger can pick from; None is 0, the default.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_CommDebuggerProtocol : int
	{
		None = 0,
		ModbusSlave = 1,
		ModbusMaste = 2,
		FreePort = 3,
		MitarixFGsSlave = 4,
		Modbus_Rtu = 5,
		Modbus_Tcp = 6,
	}
}
