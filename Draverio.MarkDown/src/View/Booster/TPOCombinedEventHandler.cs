/*
 * Delegate signature for handlers receiving a sender and TPOCombinedEventArgs.
 */
namespace Draverio.MarkDown.View.Booster
{
	public delegate void TPOCombinedEventHandler(object sender,TPOCombinedEventArgs e);
}
