/*
 * What a resizable element must expose: mouse capture and release, position and size, actual size,
 * resize border thickness and top line height, and a settable cursor.
 */
namespace Draverio.Common.UI.Resizes
{
    public interface IMResizeObject
    {
        bool CaptureMouse();
        void ReleaseMouseCapture();

        double X { get; set; }
        double Y { get; set; }
        double Width { get; set; }
        double Height { get; set; }

        /// <summary>
        /// ActualWidth and ActualHeight are read-only, unlike the settable Width and Height above
        /// them.
        /// </summary>
        double ActualWidth { get; }
        double ActualHeight { get; }

        double ResizeThickness { get; }
        double ToplineHeight { get; }

        System.Windows.Input.Cursor Cursor { get; set; }
    }
}
