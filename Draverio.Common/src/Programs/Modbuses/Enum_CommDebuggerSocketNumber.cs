/*
 * Socket numbers 0 to 5; DEFAULT is an alias of Socket0, and both equal 0.
 */
namespace Draverio.Common.Programs.Modbuses
{
	public enum Enum_CommDebuggerSocketNumber : int
	{
		Socket0 = 0,
		Socket1 = 1,
		Socket2 = 2,
		Socket3 = 3,
		Socket4 = 4,
		Socket5 = 5,
		DEFAULT = Socket0,
	}
}
