/*
 * Send states of a debugger package; Aborted is 0, the default value.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_CommDebuggerPackageSendStat : int
	{
		Aborted = 0,
		Ready = 1,
		Sending = 2,
		SendOk = 3,
	}
}
