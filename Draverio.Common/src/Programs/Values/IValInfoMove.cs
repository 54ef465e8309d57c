/*
 * A move from a source value to a destination value with a count.
 */
namespace Draverio.Common.Programs.Values
{
	public interface IValInfoMove
	{
		IValInfo Src { get; }
		IValInfo Dst { get; }
		int Count { get; }
	}
}
