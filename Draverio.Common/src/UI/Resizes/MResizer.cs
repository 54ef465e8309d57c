/*
 * Moves and resizes an object on screen by following its mouse events; events are only wired when
 * the object is a FrameworkElement. When no button is held, the pointer position marks the object
 * as ready to resize (near an edge) or ready to drag (in the top band), and the cursor changes to
 * match. Pressing the button starts a resize straight away, but a drag waits until the pointer has
 * moved 4 units. Later moves change X, Y, Width and Height, within limits set by the main window's
 * size. Releasing the button ends the action. Subclasses receive each phase through IvAction and
 * can limit resizing through CanResize. Dispose removes every handler.
 */
namespace Draverio.Common.UI.Resizes
{
	using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

	public class MResizer : IDisposable
    {
        protected IMResizeObject obj;
        /// <summary>
        /// Edge flags found while hovering; a resize started later uses the last value set here.
        /// </summary>
        protected Enum_MResizeDirection dir;
        /// <summary>
        /// Hover-only states: the pointer is over a resize edge, or over the drag band, and no
        /// button is pressed yet.
        /// </summary>
        protected bool istoresize;
        protected bool istodrag;
        protected bool isresizing;
        protected bool isdragging;
        protected bool ismaximizing;
        /// <summary>
        /// The button was pressed in the drag band, but the pointer has not yet moved far enough to
        /// start a drag.
        /// </summary>
        protected Boolean isdragstart;
        /// <summary>
        /// Reference point, in the object's own coordinates, that each move's delta is measured
        /// from.
        /// </summary>
        protected Point sp;
        protected Point dragstartpoint;
        protected bool canmaximize;

        public MResizer(IMResizeObject _obj)
        {
            obj = _obj; 
            istoresize = false;
            istodrag = false;
            isdragstart = false;
            isresizing = false;
            isdragging = false;
            ismaximizing = false;
            canmaximize = false;
            sp = new Point();

            // If the object is not a FrameworkElement, no handler is attached, and only
            // ForceResize and ForceDrag can start anything.
            if (obj is FrameworkElement)
            {
                FrameworkElement element = (FrameworkElement)obj;
                element.Loaded += OnLoaded;
                element.Unloaded += OnUnloaded;
                element.MouseEnter += OnMouseEnter;
                element.MouseLeave += OnMouseLeave;
                element.MouseMove += OnMouseMove;
                element.MouseLeftButtonDown += OnMouseLeftButtonDown;
                element.MouseLeftButtonUp += OnMouseLeftButtonUp;
            }
        }

        /// <summary>
        /// After this, obj is null, so the IInputElement checks make ForceResize, ForceDrag and
        /// IvMouse return at once.
        /// </summary>
        public virtual void Dispose()
        {
            if (obj is FrameworkElement)
            {
                FrameworkElement element = (FrameworkElement)obj;
                element.Loaded -= OnLoaded;
                element.Unloaded -= OnUnloaded;
                element.MouseEnter -= OnMouseEnter;
                element.MouseLeave -= OnMouseLeave;
                element.MouseMove -= OnMouseMove;
                element.MouseLeftButtonDown -= OnMouseLeftButtonDown;
                element.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            }
            obj = null;
        }
        

        #region PublicFunctions

        public bool CanMaximize { get => canmaximize; set => canmaximize = value; }
        #endregion


        #region PrivateAndProtectedFunctions

        /// <summary>
        /// Starts a resize without a button press, using the current pointer position and the last
        /// hovered direction. If the element is not loaded yet, OnLoaded captures the mouse once it
        /// loads.
        /// </summary>
        public void ForceResize()
        {
            if (!(obj is IInputElement))
            {
                return;
            }
            istoresize = false;
            isresizing = true;
            sp = Mouse.PrimaryDevice.GetPosition((IInputElement)(object)obj);
            IvAction(Enum_MResizeAction.ResizeBegin);
            if (obj is FrameworkElement)
            {
                if (((FrameworkElement)(object)obj).IsLoaded)
                {
                    obj.CaptureMouse();
                }
            }
        }

        /// <summary>
        /// Starts a drag at once, without the 4-unit threshold that a pressed drag has to pass.
        /// </summary>
        public void ForceDrag()
        {
            if (!(obj is IInputElement))
            {
                return;
            }
            istodrag = false;
            isdragging = true;
            sp = Mouse.PrimaryDevice.GetPosition((IInputElement)(object)obj);
            IvAction(Enum_MResizeAction.DragBegin);
            if (obj is FrameworkElement)
            {
                if (((FrameworkElement)(object)obj).IsLoaded)
                {
                    obj.CaptureMouse();
                }
            }
        }

        protected virtual bool CanDrag() { return true; }
        protected virtual bool CanResize(Enum_MResizeDirection dir) { return true; }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Takes mouse capture again for a resize or drag that was started while the element
            // was not loaded.
            if (isdragging || isresizing)
            {
                if (obj is FrameworkElement && !((FrameworkElement)(object)obj).IsMouseCaptured)
                {
                    obj.CaptureMouse();
                }
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
        }

        protected virtual void IvMouse(MouseEventArgs e)
        {
            if (!(obj is IInputElement)) { return; }

            Point p = e.GetPosition((IInputElement)(object)obj);
            // Delta since the reference point; resizing and dragging both build their new values
            // from it.
            Vector d = p - sp;

            if (isresizing)
            {
                if ((dir & Enum_MResizeDirection.Left) != 0)
                {
                    // A left-edge resize shifts X by the delta and shrinks Width by the same
                    // amount, so the right edge stays where it is.
                    double x = obj.X + d.X;
                    double w = obj.Width - d.X;
                    // The minimum width is four times the resize thickness (20 for a thickness of
                    // 5). Returning here also skips the vertical part of a corner resize for this
                    // move.
                    if (w < obj.ResizeThickness * 4)
                    {
                        return;
                    }
                    // The new left edge must stay between 0 and the main window's width; otherwise
                    // the move is ignored.
                    if(x < 0 || x>App.MW.ActualWidth)
                    {
                        return;
                    }
                    obj.X = x;
                    obj.Width = w;
                }
                else if ((dir & Enum_MResizeDirection.Right) != 0)
                {
                    double w = obj.Width + d.X;
                    if (w < obj.ResizeThickness * 4)
                    {
                        return;
                    }
                    obj.Width = w;
                    // The right edge moves with the pointer while the origin stays put, so the
                    // reference follows the pointer, and the next delta is counted only from this
                    // move.
                    sp.X = p.X;
                }
                if ((dir & Enum_MResizeDirection.Up) != 0)
                {
                    double y = obj.Y + d.Y;
                    double h = obj.Height - d.Y;
                    // The minimum height also includes the top band; with a thickness of 5 and a
                    // top band of 24, that is 20 + 24 = 44.
                    if (h < obj.ResizeThickness * 4 + obj.ToplineHeight)
                    {
                        return;
                    }
                    if (y < 0 || y > App.MW.ActualHeight)
                    {
                        return;
                    }
                    obj.Y = y;
                    obj.Height = h;
                    return;
                }
                else if ((dir & Enum_MResizeDirection.Down) != 0)
                {
                    double h = obj.Height + d.Y;
                    if (h < obj.ResizeThickness * 4 + obj.ToplineHeight)
                    {
                        return;
                    }
                    obj.Height = h;
                    sp.Y = p.Y;
                    return;
                }
            }
            else if (isdragstart)
            {
                var dp = p - dragstartpoint;
                // Example: a press at (100,10) followed by a move to (103,12) gives a length of
                // about 3.6, so the drag is still waiting; a move to (104,10) gives 4 and starts
                // it. Setting sp to the press point makes the first drag delta include that
                // movement.
                if (dp.Length >= 4.0)
                {
                    isdragstart = false;
                    isdragging = true;
                    sp = dragstartpoint;
                    IvAction(Enum_MResizeAction.DragBegin);
                    return;
                }
            }
            else if (isdragging)
            {
                double x = obj.X + d.X;
                double y = obj.Y + d.Y;
                // At least 20 units of the object must stay visible past the main window's left
                // edge, and its left side must stay more than two resize thicknesses inside the
                // right edge. The vertical limits use 60 and the top band.
                if (x >= -obj.ActualWidth + 20 && x + obj.ResizeThickness * 2 < App.MW.ActualWidth)
                {
                    obj.X = x;
                }
                if (y >= -obj.ActualHeight + 60 && y + obj.ResizeThickness * 2 + obj.ToplineHeight < App.MW.ActualHeight)
                {
                    obj.Y = y;
                    return;
                }
            }
            else
            {
                // Hover classification. Being near two edges gives a corner; for example, with a
                // thickness of 4, p = (2,2) gives Left|Up and the SizeNWSE cursor.
                dir = Enum_MResizeDirection.None;
                if (p.X <= obj.ResizeThickness) dir |= Enum_MResizeDirection.Left;
                if (p.X >= obj.Width - obj.ResizeThickness) dir |= Enum_MResizeDirection.Right;
                if (p.Y <= obj.ResizeThickness) dir |= Enum_MResizeDirection.Up;
                if (p.Y >= obj.Height - obj.ResizeThickness) dir |= Enum_MResizeDirection.Down;
                bool old_istoresize = this.istoresize;
                bool old_istodrag = this.istodrag;
                istoresize = dir != Enum_MResizeDirection.None
                    && CanResize(dir);
                // The drag band is the strip from the top down to the resize thickness plus the
                // top band height, and it counts only where resizing is not possible.
                istodrag = !istoresize
                    && p.Y <= obj.ResizeThickness + obj.ToplineHeight;
                // Prepare and discard actions fire only on a change of state, not on every move.
                if (!old_istoresize && istoresize) { IvAction(Enum_MResizeAction.ResizePrepare); }
                if (old_istoresize && !istoresize) { IvAction(Enum_MResizeAction.ResizePrepareDiscard); }
                if (!old_istodrag && istodrag) { IvAction(Enum_MResizeAction.DragPrepare); }
                if (old_istodrag && !istodrag) { IvAction(Enum_MResizeAction.DragPrepareDiscard); }
                if (obj == null) { return; }
                if (!CanResize(dir)) { obj.Cursor = null; return; }
                switch (dir)
                {
                    case Enum_MResizeDirection.Right: case Enum_MResizeDirection.Left: obj.Cursor = Cursors.SizeWE; break;
                    case Enum_MResizeDirection.Down: case Enum_MResizeDirection.Up: obj.Cursor = Cursors.SizeNS; break;
                    case Enum_MResizeDirection.Left | Enum_MResizeDirection.Up: case Enum_MResizeDirection.Right | Enum_MResizeDirection.Down: obj.Cursor = Cursors.SizeNWSE; break;
                    case Enum_MResizeDirection.Right | Enum_MResizeDirection.Up: case Enum_MResizeDirection.Left | Enum_MResizeDirection.Down: obj.Cursor = Cursors.SizeNESW; break;
                    // Also reached by Left|Right or Up|Down, which occur when the object is no
                    // larger than twice the resize thickness.
                    default: obj.Cursor = null; break;
                }
            }
        }

        protected virtual void IvAction(Enum_MResizeAction _e)
        {
        }

        protected virtual void OnMouseEnter(object sender, MouseEventArgs e)
        {
            IvMouse(e);
        }

        /// <summary>
        /// Leaving the object clears every resize and drag state and forgets the hovered direction.
        /// </summary>
        protected virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            istoresize = false;
            istodrag = false;
            isresizing = false;
            isdragging = false;
            isdragstart = false;
            dir = Enum_MResizeDirection.None;
        }

        protected virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            IvMouse(e);
        }

        protected virtual void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(!(obj is IInputElement)) { return; }

            var p = e.GetPosition((IInputElement)(object)obj);
            // A resize starts on the press itself, while a drag only becomes pending, and IvMouse
            // starts it once the pointer has moved far enough.
            if (istoresize)
            {
                istoresize = false;
                isresizing = true;
                sp = p;
                IvAction(Enum_MResizeAction.ResizeBegin);
                obj?.CaptureMouse();
            }
            else if (istodrag)
            {
                istodrag = false;
                isdragstart = true;
                dragstartpoint = p;
                IvAction(Enum_MResizeAction.DragMaybe);
                obj?.CaptureMouse();
            }
        }

        protected virtual void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // End actions fire only for an action that actually started; a pending drag released
            // before 4 units of movement ends without DragEnd.
            if (isresizing || isdragging)
            {
                if(isresizing)
                    IvAction(Enum_MResizeAction.ResizeEnd);
                if(isdragging)
                    IvAction(Enum_MResizeAction.DragEnd);
            }
            isresizing = false;
            isdragging = false;
            isdragstart = false;
            obj?.ReleaseMouseCapture();
        }

        #endregion
    }
}
