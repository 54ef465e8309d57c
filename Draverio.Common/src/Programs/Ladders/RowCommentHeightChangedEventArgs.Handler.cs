/*
 * Delegate for events raised when a row comment's height changes.
 */
namespace Draverio.Common.Programs.Ladders
{
	public delegate void RowCommentHeightChangedEventHandler(object sender,RowCommentHeightChangedEventArgs e);
}
