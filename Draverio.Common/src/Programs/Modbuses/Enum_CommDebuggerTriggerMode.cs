/*
 * Debugger trigger modes: Normal is 0, the default, and Single is 1.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_CommDebuggerTriggerMode : int
	{
		Normal = 0,
		Single = 1,
	}
}
