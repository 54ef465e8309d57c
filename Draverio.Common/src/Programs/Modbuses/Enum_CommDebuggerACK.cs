/*
 * Whether the debugger filters ACK replies; filtering on is 0, the default.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_CommDebuggerACK : int
	{
		Enable_Ack_Filtering = 0,
		Disable_Ack_Filtering = 1,
	}
}
