/*
 * Holds the scroll parts: the thumb, its track, and the less and more buttons, each settable.
 */
namespace Draverio.Common.UI.Thumbs
{
    /// <summary>
    /// Its members match the horizontal and vertical listeners exactly, but those interfaces do not
    /// inherit from this one.
    /// </summary>
    public interface IScrollListener
    {
        UI.Thumbs.ScrollThumb Thumb { get; set; }
        UI.Thumbs.ScrollThumbTrack ThumbTrack { get; set; }
        UI.Thumbs.ScrollThumbLessButton LessButton { get; set; }
        UI.Thumbs.ScrollThumbMoreButton MoreButton { get; set; }
    }
}
