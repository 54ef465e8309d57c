/*
 * Paste helper entry holding a cell, an Add amount and indexed after-text.
 */
namespace Draverio.Common.Programs.Ladders
{
	public interface IPasteMoreItem
	{
		ILadVal Val { get; }
		int Add { get; }
		string GetAfter(int i);
	}
}
