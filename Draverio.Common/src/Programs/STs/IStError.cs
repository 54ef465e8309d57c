/*
 * Describes one check error, with a fixed owner and kind and a settable place, message and
 * position.
 */
namespace Draverio.Common.Programs.STs
{
	public interface IStError
	{
		IStCore Parent { get; }
		Enum_StError E { get; }
		Enum_StErrorPlace Place { get; set; }
		string Message { get; set; }
		int Index { get; set; }
		int Length { get; set; }
	}
}
