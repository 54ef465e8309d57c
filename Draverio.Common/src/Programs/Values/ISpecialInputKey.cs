/*
 * A special input key with read-only text and comment.
 */
using Draverio.Common.Programs.Ladders;
namespace Draverio.Common.Programs.Values
{
	public interface ISpecialInputKey
	{
		string Text { get; }
		string Comment { get; }
	}
}
