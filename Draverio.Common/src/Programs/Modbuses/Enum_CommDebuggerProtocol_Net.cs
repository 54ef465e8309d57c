/*
 * Network protocol choices; None is 0, so an unset field holds None.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_CommDebuggerProtocol_Net : int
	{
		None = 0,
		ModbusTCP_Slave = 1,
		ModbusTCP_Master = 2,
		ARP = 3,
		ICMP = 4,
		UDP = 5,
		TCP = 6,
		RTU_TCP = 7,
		ASCII_TCP = 8,
	}
}
