/*
 * Receive states of a debugger package; Aborted is 0, the default value.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_CommDebuggerPackageReceiveStat : int
	{
		Aborted = 0,
		Ready = 1,
		Receiving = 2,
		ReceivedOk = 3,
	}
}
