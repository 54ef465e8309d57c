/*
 * Tracks the pointer during drag-and-drop. Elements registered with ListenDragBegin update one
 * static target and point on drag enter and drag over. While a drag is over one of them,
 * GetPosition translates that point into the requested element; otherwise it falls back to
 * Mouse.GetPosition. All registered elements share this state, and ListenDragEnd detaches the same
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace System.Windows.Input
{
    public static class MouseExtension
    {
        static Point droppoint;
        static IInputElement droptarget;
        public static void ListenDragBegin(UIElement ue)
        {
            ue.DragEnter += OnDragEnter;
            ue.DragLeave += OnDragLeave;
            ue.DragOver += OnDragOver;
            ue.Drop += OnDrop;
        }

        public static void ListenDragEnd(UIElement ue)
        {
            ue.DragEnter -= OnDragEnter;
            ue.DragLeave -= OnDragLeave;
            ue.DragOver -= OnDragOver;
            ue.Drop -= OnDrop;
        }

        public static Point GetPosition(IInputElement ie)
        {
            // The drop point is translated only when both ie and the stored target are UIElements.
            // Leave and drop clear the target, which switches back to Mouse.GetPosition.
            if (ie is UIElement && droptarget is UIElement)
            {
                return ((UIElement)droptarget).TranslatePoint(droppoint, (UIElement)ie);
            }
            return Mouse.GetPosition(ie);
        }

        static void OnDragEnter(object sender, DragEventArgs e)
        {
            droptarget = sender is IInputElement ? (IInputElement)sender : null;
            droppoint = e.GetPosition(droptarget);
        }

        static void OnDragLeave(object sender, DragEventArgs e)
        {
            droptarget = null;
        }

        static void OnDragOver(object sender, DragEventArgs e)
        {
            droppoint = e.GetPosition(droptarget);
        }

        static void OnDrop(object sender, DragEventArgs e)
        {
            droptarget = null;
        }
    }
}
