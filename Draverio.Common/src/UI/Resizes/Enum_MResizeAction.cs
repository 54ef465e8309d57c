/*
 * Steps of a resize or drag gesture: prepare or discard, then begin and end, with DragMaybe before
 * a drag starts, plus Maximize.
 */
namespace Draverio.Common.UI.Resizes
{
    public enum Enum_MResizeAction
    {
        ResizePrepare,
        ResizePrepareDiscard,
        ResizeBegin,
        ResizeEnd,
        DragPrepare,
        DragPrepareDiscard,
        DragMaybe,
        DragBegin,
        DragEnd,
        Maximize,
    }
}
