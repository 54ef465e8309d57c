/*
 * Holds the horizontal scroll parts: the thumb, its track, and the less and more buttons, each
 * settable.
 */
namespace Draverio.Common.UI.Thumbs
{
    /// <summary>
    /// Has the same four members as IScrollListener but is a distinct type, so implementing one
    /// does not implement the other.
    /// </summary>
    public interface IHorizontalScrollListener
    {
        UI.Thumbs.ScrollThumb Thumb { get; set; }
        UI.Thumbs.ScrollThumbTrack ThumbTrack { get; set; }
        UI.Thumbs.ScrollThumbLessButton LessButton { get; set; }
        UI.Thumbs.ScrollThumbMoreButton MoreButton { get; set; }
    }
}
