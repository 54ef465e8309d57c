/*
 * Modbus item trigger modes: Loop is 0, the default, and Single is 1.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_ModbusTriggerMode : int
	{
		Loop = 0,
		Single = 1,
	}
}
