/*
 * Read is 1 and Write is 2; no member is 0, so default(Enum_ISDOModbusRW) names neither.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_ISDOModbusRW : int
	{
		Read = 1,
		Write = 2,
	}
}
